using UnityEngine;

// Script que determina toda la información de una skin y maneja el evento de notificación de cuando la skin seleccionada cambia.
[CreateAssetMenuAttribute(fileName = "SkinInfo", menuName = "CustomScriptables/SkinInfo", order = 2)]
public class SkinInfo : ItemInfo
{
    // Auto al que pertenece la skin.
    public CarInfo car;

    // Logo de la skin.
    public Sprite logo;

    // Evento utilizado para indicar cuando se selecciona una skin.
    public static event EventHandlerId OnSelectSkin;

    // Notifica cuando se selecciona una skin.
    public static void NotifySelectSkin(string _id)
    {
        // Same static broadcast as for cars. Every loaded skin rewrites its selected flag on each
        // notify.
        if (OnSelectSkin != null)
            OnSelectSkin(_id);
    }

    /// <summary>
    /// The subscription lives for as long as the asset is loaded, not the lifetime of any scene
    /// object.
    /// </summary>
    private void OnEnable()
    {
        OnSelectSkin += CheckSelectSkin;
    }

    private void OnDisable()
    {
        OnSelectSkin -= CheckSelectSkin;
    }

    // Chequea si la skin clickeada es ésta.
    private void CheckSelectSkin(string _id)
    {
        // This selects this skin and clears all others, including skins that belong to other cars.
        selected = _id == id;
    }

    // Selecciona la skin actual.
    public void SelectSkin()
    {
        // The broadcast reaches this asset too, which is how its own flag becomes true.
        NotifySelectSkin(id);

        // Envío de analítica.
        AnalyticsManager.instance.SendEvent("SkinSelection", itemName, string.Empty, -1);
    }
}
