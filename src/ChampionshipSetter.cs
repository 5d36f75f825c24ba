using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

// Script que configura todos los campos de un campeonato y controla el Play del mismo.
public class ChampionshipSetter : MonoBehaviour
{
    /// <summary>
    /// Shows the championship at GameManager.currentChampionship and starts or continues it.
    /// </summary>
    [Header("UI References")]
    public Text championshipName;

    public Text rewardFans;
    public Text rewardCoins;
    public Image rewardPack;
    public Text requireFans;
    public Button button;
    public Text buttonText;
    public GameObject buttonIcon;
    public List<GameObject> cups;

    /// <summary>
    /// The listener is added once in Awake, so re-enabling the object does not duplicate it.
    /// </summary>
    private void Awake()
    {
        // Configuración de evento de botón Play.
        button.onClick.AddListener(ButtonAction);
    }

    /// <summary>
    /// Draws immediately and then follows championship changes while enabled.
    /// </summary>
    private void OnEnable()
    {
        SetChampionship();

        // Suscripción al evento de cambio de campeonato.
        GameManager.OnChangeCurrentChampionship += SetChampionship;
    }

    private void OnDisable()
    {
        // Desuscripción al evento de cambio de campeonato.
        GameManager.OnChangeCurrentChampionship -= SetChampionship;
    }

    private void SetChampionship()
    {
        // Configura el campeonato según los datos del Game Manager.
        championshipName.text = GameManager.championships[GameManager.currentChampionship].championshipName;
        rewardFans.text = "+" + GameManager.championships[GameManager.currentChampionship].fansReward;
        rewardCoins.text = "+" + GameManager.championships[GameManager.currentChampionship].coinsReward;
        // boosterReward must be assigned for every championship, or reading its icon fails.
        rewardPack.sprite = GameManager.championships[GameManager.currentChampionship].boosterReward.icon;
        requireFans.text = GameManager.championships[GameManager.currentChampionship].fansRequired.ToString();
        // The cost icon appears only before the championship is started. Afterwards the button
        // shows progress, for example "2/5" from championshipStep and matchs.
        buttonIcon.SetActive(!GameManager.championshipInited);
        buttonText.text = !GameManager.championshipInited ? GameManager.championships[GameManager.currentChampionship].cost.ToString() : (GameManager.championshipStep + "/" + GameManager.championships[GameManager.currentChampionship].matchs);

        // Configura el trofeo/copa del campeonato que se va a jugar.
        SetCup();
    }

    // Muestra el trofeo/copa del campeonato que se va a jugar.
    private void SetCup()
    {
        // The cups list is indexed like GameManager.championships, and only the current one is
        // shown.
        for(int i = 0; i < cups.Count; i++)
        {
            cups[i].SetActive(GameManager.currentChampionship == i);
        }
    }

    // Si no se inicio el campeonato en este momento pues lo inicio. Comienza el campeonato.
    public void ButtonAction()
    {
        // The entry cost is charged only on first start. Continuing is free.
        if (!GameManager.championshipInited) // Inicia campeonato.
        {
            // A cost equal to the coin balance is accepted and leaves zero.
            if (GameManager.championships[GameManager.currentChampionship].cost <= GameManager.coins)
            {
                // Coins are deducted before loading, so the charge holds even if loading does not
                // go ahead.
                GameManager.coins -= GameManager.championships[GameManager.currentChampionship].cost;
                GameManager.championshipInited = true;
                LoadChampionship();
            }
            else
                MsgManager.SendMsg("You don´t have enought coins!");
        }
        else // Continua un campeonato ya iniciado.
        {
            // No charge or check here; an inited championship always resumes.
            LoadChampionship();
        }
    }

    // Prepara el tipo de juego del campeonato actual y envía la analítica.
    public void LoadChampionship()
    {
        // This sets gameTypeNumber 0, sends analytics and loads the match scene.
        Debug.Log("Load championship");
        GameGlobalsSoccer.gameTypeNumber = 0;

        // Envío de analítica.
        AnalyticsManager.instance.SendEvent("Championship", GameManager.championships[GameManager.currentChampionship].championshipName, string.Empty, -1);
        UnityEngine.SceneManagement.SceneManager.LoadScene("Game");
    }
}
