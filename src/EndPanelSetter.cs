using UnityEngine;
using UnityEngine.UI;

// Script que maneja el layout del panel de cierre link.
public class EndPanelSetter : MonoBehaviour
{
    // Panel de cierre link.
    [Header("UI References")]
    public GameObject endPanel;

    // Título.
    public Text titleText;

    // Fans obtenidos.
    public Text fansText;

    // Monedas obtenidas.
    public Text coinsText;

    // Booster obtenido.
    public Image packImage;

    // Simbolo de las fans obtenidas.
    public Image fansSymbol;

    // Goles obtenidos.
    public Text goalsText;

    // Logo del equipo P1.
    public Image p1Logo;

    // Logo del equipo P2.
    public Image p2Logo;

    // Goles de P1.
    public Text p1Result;

    // Goles de P2.
    public Text p2Result;

    // Logo por defecto en caso de no tener contenido.
    public Sprite defaultLogo;

    /// <summary>
    /// Rewards and the end of the game arrive as separate events, and each fills its own part of
    /// the panel.
    /// </summary>
    private void OnEnable()
    {
        // Suscribe al evento de recompensas.
        RewardManager.OnGetReward += SetReward;

        // Suscribe al evento de termino de partida.
        GameManager.OnEndGame += SetEndPanel;
    }

    private void OnDisable()
    {
        // Desuscribe al evento de recompensas.
        RewardManager.OnGetReward -= SetReward;

        // Desuscribe al evento de termino de partida.
        GameManager.OnEndGame -= SetEndPanel;
    }

    // Setea las recompensas obtenidas en el panel de cierre.
    private void SetReward(RewardManager.RewardData rewardData)
    {
        fansText.text = rewardData.fans.ToString();
        // Loads the sprite named "-" for negative fans and "+" otherwise. Zero shows "+".
        fansSymbol.sprite = Resources.Load<Sprite>("UIReferences/" + (rewardData.fans < 0 ? "-" : "+"));
        coinsText.text = rewardData.coins.ToString();
        // The pack is shown only for game type 0. The else branch below also hides it when there
        // is no booster.
        packImage.transform.parent.gameObject.SetActive(rewardData.booster != null && GameManagerSoccer.instance.gameType == 0);

        if (rewardData.booster != null)
            packImage.sprite = rewardData.booster.icon;
        else
            packImage.transform.parent.gameObject.SetActive(false);
    }

    // Setea el panel de cierre.
    private void SetEndPanel(int p1Goals, int p2Goals)
    {
        endPanel.SetActive(true);

        // Game type 1 has no opponent, so the second result and logo are hidden.
        if(GameManagerSoccer.instance.gameType != 1)
        {
            // Equal goals give "Draw", regardless of value.
            titleText.text = (p1Goals > p2Goals ? "You Win!!!" : (p1Goals == p2Goals ? "Draw" : "You Lose"));

            p1Result.text = p1Goals.ToString();
            p2Result.text = p2Goals.ToString();

            // Without a selected skin, this falls back to the skin index saved under
            // FirstTeamSelected, default 0.
            p1Logo.sprite = (GameManager.GetSelectedSkin() == null ? GameManager.skins[PlayerPrefs.GetInt("FirstTeamSelected", 0)].logo : GameManager.GetSelectedSkin().logo);
            p2Logo.sprite = GameManager.currentIASkin.logo;
        }
        else
        {
            titleText.text = "You cannot win, neither lose...";

            p1Result.text = p1Goals.ToString();
            // Hidden components are never re-enabled here, so a later non-type-1 match on the same
            // panel stays hidden.
            p2Result.enabled = false;

            p1Logo.sprite = (GameManager.GetSelectedSkin() == null ? defaultLogo : GameManager.GetSelectedSkin().logo);
            p2Logo.enabled = false;
        }

        // Goals count toward the pack only while it is available and not yet openable. Otherwise 0
        // is shown.
        if (GoalRewardManager.instance.IsAvailable() && !GoalRewardManager.instance.CanOpen())
            goalsText.text = p1Goals.ToString();
        else
            goalsText.text = 0.ToString();
    }
}
