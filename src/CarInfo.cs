using UnityEngine;

// Script que determina toda la información de un auto y maneja el evento de notificación de cuando el auto seleccionado cambia.
[CreateAssetMenuAttribute(fileName = "CarInfo", menuName = "CustomScriptables/CarInfo", order = 1)]
public class CarInfo : ItemInfo
{
    // Evento utilizado para indicar cuando se selecciona un auto.
    public static event EventHandlerId OnSelectCar;

    // Notifica cuando se selecciona un auto.
    public static void NotifySelectCar(string _id)
    {
        // The event is static and shared by every CarInfo asset, so each subscribed asset
        // re-evaluates its own selection on every notify.
        if (OnSelectCar != null)
            OnSelectCar(_id);
    }

    /// <summary>
    /// ScriptableObject OnEnable runs when the asset is loaded, so only loaded car assets take part
    /// in the selection broadcast.
    /// </summary>
    private void OnEnable()
    {
        OnSelectCar += CheckSelectCar;
    }

    private void OnDisable()
    {
        OnSelectCar -= CheckSelectCar;
    }

    // Chequea si el ítem clickeado es éste.
    private void CheckSelectCar(string _id)
    {
        // This writes the saved flag for every car, keeping exactly one selected among the loaded
        // assets: the one whose id matches.
        selected = _id == id;
    }

    // Selecciona el ítem actual.
    public void SelectCar()
    {
        // The broadcast also reaches this asset, which then persists itself as selected.
        NotifySelectCar(id);

        // Envío de analítica.
        AnalyticsManager.instance.SendEvent("CarSelection", itemName, string.Empty, -1);
    }
}
