using UnityEngine;

// Script que determina toda la información de una estela y maneja el evento de notificación de cuando la estela seleccionada cambia.
[CreateAssetMenuAttribute(fileName = "TrailInfo", menuName = "CustomScriptables/TrailInfo", order = 3)]
public class TrailInfo : ItemInfo
{
    // Auto al que pertenece la estela.
    public CarInfo car;

    // Evento utilizado para indicar cuando se selecciona una estela.
    public static event EventHandlerId OnSelectTrail;

    // Notifica cuando se selecciona una estela.
    public static void NotifySelectTrail(string _id)
    {
        // Every loaded trail rewrites its selected flag when any trail is chosen.
        if (OnSelectTrail != null)
            OnSelectTrail(_id);
    }

    /// <summary>
    /// Subscribing on asset load means trails not yet loaded never see earlier selections.
    /// </summary>
    private void OnEnable()
    {
        OnSelectTrail += CheckSelectTrail;
    }

    private void OnDisable()
    {
        OnSelectTrail -= CheckSelectTrail;
    }

    // Chequea si la estela clickeada es ésta.
    private void CheckSelectTrail(string _id)
    {
        // Only the matching id stays selected, and the rest are persisted as unselected.
        selected = _id == id;
    }

    // Selecciona la estela actual.
    public void SelectTrail()
    {
        // Unlike cars and skins, no analytics event is sent here.
        NotifySelectTrail(id);
    }
}
