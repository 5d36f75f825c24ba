/*
 * Fills a shop entry's UI from its ShopItemInfo once at Start and wires the button to the item's
 * BuyItem.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Runtime.Serialization.Formatters.Binary;

public class ShopItemSetter : MonoBehaviour {

    public ShopItemInfo item;

    [Header("UI References")]
    public Text nameText;
    public Text amountText;
    public Image iconImage;
    public Button button;
    public Text buttonText;
    public Image buttonIcon;

    private void Start()
    {
        SetItem();
    }

    private void SetItem()
    {
        nameText.text = item.itemName;
        // Shows "1" for a booster item, otherwise the ring count if above zero, else the coin
        // count; e.g. rings 0 and coins 500 shows "500".
        amountText.text = item.booster != null ? "1" : item.rings > 0 ? item.rings.ToString() : item.coins.ToString();
        iconImage.sprite = item.icon;
        buttonText.text = item.price.ToString();
        buttonIcon.sprite = item.priceInRings ? Resources.Load<Sprite>("UIReferences/anillo") : Resources.Load<Sprite>("UIReferences/moneda");
        button.onClick.AddListener(item.BuyItem);
    }
}
