using UnityEngine;
using UnityEngine.UI;

// Este script configura una carta por su tipo de item: carro/skin/estela.
public class CardSetter : MonoBehaviour
{
    /// <summary>
    /// The pack cards reuse this layout for items, coins and rings.
    /// </summary>
    [Header("UI References")]
    // Texto que indica la categoría del título.
    public Text typeText;

    // Texto que indica el título a mostrar.
    public Text infoText;

    // Fondo de la carta
    public Image backIcon;

    // Imagen a mostrar de la carta.
    public Image icon;

    // GameObject que indicaría que la carta de la que se habla es repetida
    public GameObject repeated;
    /// <summary>
    /// Shows the coins paid for a repeated item. It is set only by SetItem.
    /// </summary>
    public Text repeatedText;

    // Boton de siguiente carta.
    public Button button;

    // Setea la carta según su tipo.
    public void SetItem(ItemInfo item, bool isRepeated = false, int coins = 0)
    {
        // A null item leaves the card showing its previous content.
        if (item == null)
            return;

        // Tipo de ítem para la carta.
        if (item.GetType() == typeof(CarInfo))
            typeText.text = "CAR";
        else if (item.GetType() == typeof(SkinInfo))
            typeText.text = "SKIN";
        else if (item.GetType() == typeof(TrailInfo))
            typeText.text = "CHEMTRAIL";

        // Titulo de la carta.
        infoText.text = item.itemName;

        // Logo de la carta.
        icon.sprite = item.icon;

        // Si corresponde, carga el logo de la skin en el fondo.
        if (item.GetType() == typeof(SkinInfo))
        {
            // An exact type check is used, so subclasses of SkinInfo would get the default
            // background.
            SkinInfo skinInfo = (SkinInfo)item;
            backIcon.sprite = skinInfo.logo;
        }
        else
            backIcon.sprite = Resources.Load<Sprite>("UIReferences/icon");

        // The coin text is written even when the marker is hidden. SetCoins and SetRings only hide
        // the marker and do not clear the text.
        repeated.SetActive(isRepeated);
        repeatedText.text = coins.ToString();
    }

    // Setea la carta con el contenido de monedas.
    public void SetCoins(int coins)
    {
        // No repeated text is set here, since the marker is hidden.
        typeText.text = "COINS";
        infoText.text = "x" + coins;
        backIcon.sprite = Resources.Load<Sprite>("UIReferences/icon");
        icon.sprite = Resources.Load<Sprite>("UIReferences/monedaCard");
        repeated.SetActive(false);
    }

    // Setea la carta con el contenido de anillos dorados.
    public void SetRings(int rings)
    {
        // The icon is loaded from Resources on every call. Its path must exist under a Resources
        // folder.
        typeText.text = "GOLD RINGS";
        infoText.text = "x" + rings;
        backIcon.sprite = Resources.Load<Sprite>("UIReferences/icon");
        icon.sprite = Resources.Load<Sprite>("UIReferences/anilloCard");
        repeated.SetActive(false);
    }
}
