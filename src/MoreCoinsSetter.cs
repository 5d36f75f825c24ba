/*
 * Runs a panel that sells coins in two ways: watching a rewarded ad from Adman, or trading
 * changePrice rings for changeAmount coins. SetSkin fills the labels and picks a good or bad
 * button sprite for each offer. It runs on enable and on every GameManager.OnChangeCoins. The
 * button listeners are added once in Start, while the event hooks follow enable and disable.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoreCoinsSetter : MonoBehaviour {

    [Header("Watch Setup")]
    public int watchAmount;
    [Header("Change Setup")]
    public int changeAmount;
    public int changePrice;
    [Header("UI References")]
    public Text watchAmountText;
    public Image watchButton;
    public Text changeAmountText;
    public Image changeButton;
    public Text changeButtonText;

    // -------------------------------------------------------------------
    // INITIALIZE

    void Start()
    {
        watchButton.GetComponent<Button>().onClick.AddListener(WatchButton);
        changeButton.GetComponent<Button>().onClick.AddListener(ChangeButton);
    }

    // -------------------------------------------------------------------

    void OnEnable()
    {
        SetSkin();
        GameManager.OnChangeCoins += SetSkin;
        Adman.OnGetReward += GetReward;
    }

    void OnDisable()
    {
        GameManager.OnChangeCoins -= SetSkin;
        Adman.OnGetReward -= GetReward;
    }

    // -------------------------------------------------------------------
    // GOLD COINS

    void SetSkin()
    {
        watchAmountText.text = watchAmount.ToString();
        // Sprites load from Resources under UIReferences, and the ad button shows ButtonGood only
        // while a rewarded ad is ready.
        watchButton.sprite = Resources.Load<Sprite>("UIReferences/" + (Adman.instance.CheckRewardedAdIsReady() ? "ButtonGood" : "ButtonBad"));
        changeAmountText.text = changeAmount.ToString();
        changeButton.sprite = Resources.Load<Sprite>("UIReferences/" + (GameManager.rings >= changePrice ? "ButtonGood" : "ButtonBad"));
        changeButtonText.text = changePrice.ToString();
    }

    void WatchButton()
    {
        if (!Adman.instance.CheckRewardedAdIsReady())
        {
            return;
        }

        Adman.instance.ShowRewardedAd();
    }

    /// <summary>
    /// Runs on each OnGetReward raised while this panel is enabled.
    /// </summary>
    void GetReward()
    {
        GameManager.coins += watchAmount;
        MsgManager.SendMsg("Congratulations, you have obtained " + watchAmount + " COINS.");
    }

    void ChangeButton()
    {
        // For example, with 30 rings, price 10 and amount 100, rings drop to 20 and coins rise by
        // 100. With 5 rings nothing changes.
        if (GameManager.rings < changePrice) { return; }
        GameManager.rings -= changePrice;
        GameManager.coins += changeAmount;
        MsgManager.SendMsg("Congratulations, you have obtained " + changeAmount + " COINS.");
    }

    // -------------------------------------------------------------------


}
