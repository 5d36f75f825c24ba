/*
 * Runs a panel that sells rings, which its messages call NOTES, in two ways: a rewarded ad grants
 * watchAmount rings, and changePrice coins buy changeAmount rings. SetSkin refreshes the labels
 * and button sprites on enable and on every GameManager.OnChangeRings. The exchange button's look
 * depends on the coin balance.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoreHardCoinsSetter : MonoBehaviour
{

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
        GameManager.OnChangeRings += SetSkin;
        Adman.OnGetReward += GetReward;
    }

    void OnDisable()
    {
        GameManager.OnChangeRings -= SetSkin;
        Adman.OnGetReward -= GetReward;
    }

    // -------------------------------------------------------------------

    void SetSkin()
    {
        watchAmountText.text = watchAmount.ToString();
        // Shows ButtonGood only while Adman reports a rewarded ad ready, and ButtonBad otherwise.
        watchButton.sprite = Resources.Load<Sprite>("UIReferences/" + (Adman.instance.CheckRewardedAdIsReady() ? "ButtonGood" : "ButtonBad"));
        changeAmountText.text = changeAmount.ToString();
        changeButton.sprite = Resources.Load<Sprite>("UIReferences/" + (GameManager.coins >= changePrice ? "ButtonGood" : "ButtonBad"));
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
    /// Adds rings on each OnGetReward raised while this panel is enabled, since the handler does
    /// not check which button started the ad.
    /// </summary>
    void GetReward()
    {
        GameManager.rings += watchAmount;
        MsgManager.SendMsg("Congratulations, you have obtained " + watchAmount + " NOTES.");
    }

    void ChangeButton()
    {
        // Refuses the trade when coins fall short. With 50 coins and price 60 nothing happens, and
        // with 60 coins the trade leaves 0.
        if (GameManager.coins < changePrice) { return; }
        GameManager.coins -= changePrice;
        GameManager.rings += changeAmount;
        MsgManager.SendMsg("Congratulations, you have obtained " + changeAmount + " NOTES.");
    }

    // -------------------------------------------------------------------


}
