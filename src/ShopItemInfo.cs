using UnityEngine;

// Script que determina toda la información de un ítem de la tienda.
[CreateAssetMenuAttribute(fileName = "ShopItemInfo", menuName = "CustomScriptables/ChampionshipInfo", order = 6)]
public class ShopItemInfo : ScriptableObject
{
    // Nombre del item.
    [Header("Item Info")]
    public string itemName;

    // Ícono del item.
    public Sprite icon;

    // Booster a otorgar en el caso de haberlo.
    public BoosterInfo booster;

    // Monedas a otorgar en caso de haberlas.
    public int coins;

    // Anillos dorados a otorgar en caso de haberlos.
    public int rings;

    // True si se paga el ítem con anillos dorados, en caso contrario se utilizan monedas.
    [Header("Price Info")]
    public bool priceInRings;

    // Precio del ítem.
    public int price;

    // Compra el ítem descontando su precio y otorgando los items finales.
    public void BuyItem()
    {
        // Si no se puede comprar con las monedas del jugador detiene la operación.
        if (!priceInRings && price > GameManager.coins)
        {
            // The check runs before anything is deducted, so a refused purchase leaves both
            // currencies unchanged.
            MsgManager.SendMsg("Sorry but you do not have enough coins to buy this.");
            return;
        }

        // Si no se puede comprar con los anillos dorados del jugador detiene la operación.
        if (priceInRings && price > GameManager.rings)
        {
            // Rings are checked only when priceInRings is set. A price equal to the balance is
            // accepted and leaves zero.
            MsgManager.SendMsg("Sorry but you do not have enough rings to buy this.");
            return;
        }

        // Aplica descuento si corresponde.
        if (!priceInRings)
            GameManager.coins -= price;
        else
            GameManager.rings -= price;

        // Si corresponde a la recompensa por comprar el item abre un booster.
        if (booster != null)
            booster.OpenBooster();

        // Si corresponde a la recompensa por comprar el item otorga monedas.
        GameManager.coins += coins;

        // Si corresponde a la recompensa por comprar el item otorga anillos dorados.
        GameManager.rings += rings;

        // Envío de analítica.
        AnalyticsManager.instance.SendEvent("BuyItem", itemName, string.Empty, -1);
    }
}
