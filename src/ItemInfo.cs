using UnityEngine;

// Padre que contiene los datos básicos de un ítem (desbloqueado, seleccionado).
public class ItemInfo : ScriptableObject
{
    // Identificador de ítem.
    public string id;

    // Nombre del ítem.
    public string itemName;

    // Índice que indica la poscición del item en la lista global.
    public int index;

    // Ícono del ítem.
    public Sprite icon;

    // True si el ítem se selecciona al comienzo del juego.
    public bool selectedAtStart;

    // True si el ítem se desbloquea al comienzo del juego.
    public bool unlockedAtStart;

    // Identificador de achievement en el máster.
    public string achievementId;

    // True si el ítem ya está desbloqueado.
    public bool unlocked
    {
        // The saved flag takes precedence. Without one, an item counts as unlocked if it starts
        // unlocked or starts selected, so a default selection is always usable.
        get
        {
            // Si el ítem se desbloquea al comienzo del juego, verificar si está el flag grabado. En caso de no estarlo, retorna true por defecto.
            return SerializationManager.ReadFileBool("unlocked_" + id, unlockedAtStart || selectedAtStart);
        }

        // The value is persisted immediately under "unlocked_" plus id, so ids must be unique
        // across cars, skins and trails.
        set
        {
            // Graba el flag de desbloqueado.
            SerializationManager.SaveFile("unlocked_" + id, value);
        }
    }

    // True si el ítem está seleccionado.
    public bool selected
    {
        // Falls back to selectedAtStart until a selection has been saved for this id.
        get
        {
            // Si el ítem se selecciona al comienzo del juego, verificar si está el flag grabado. En caso de no estarlo, retorna true por defecto.
            return SerializationManager.ReadFileBool("selected_" + id, selectedAtStart);
        }

        // The value is written straight to storage. Callers such as the select broadcasts write to
        // every item of a type on each change.
        set
        {
            // Graba el flag de seleccionado.
            SerializationManager.SaveFile("selected_" + id, value);
        }
    }

    // Eventos compartidos para todos los ítems que se puedan equipar.
    public delegate void EventHandlerId(string _id);
}
