using UnityEngine;
using UnityEngine.UI;

// Setea y maneja el evento del botón de un ítem a mostrar en la GUI del garage (auto/skin/estela).
public class GarageItemButtonSetter : MonoBehaviour
{
    // Ítem a mostrar en la GUI.
    public ItemInfo item;

    /// <summary>
    /// The last child must be the locked overlay, since it is found by position.
    /// </summary>
    [Header("UI References")]
    // Ícono del ítem a mostrar.
    public Image icon;

    // Fondo del ítem.
    public Image backIcon;

    // Nombre del ítem.
    public Text nameText;

    // Borde que se muestra cuando el ítem se equipa en la escena.
    public GameObject selectBorder;

    // Botón que permitirá equipar el ítem.
    public Button button;

    // Panel que se muestra en el caso que el ítem esté bloqueado.
    private GameObject lockedPanel;

    /// <summary>
    /// Start runs after the first OnEnable, so ButtonSetter also looks the overlay up itself.
    /// </summary>
    private void Start()
    {
        // Agrega la acción que se ejecutará al clickear este ítem.
        button.onClick.AddListener(ButtonAction);

        // Busca la referencia de UI del panel de ítems bloqueados.
        lockedPanel = transform.GetChild(transform.childCount - 1).gameObject;
    }

    /// <summary>
    /// Redraws on every enable so selection and unlock state follow saved values.
    /// </summary>
    private void OnEnable()
    {
        ButtonSetter();
    }

    // Configura la imagen del botón.
    private void ButtonSetter()
    {
        icon.sprite = item.icon;
        nameText.text = item.itemName;
        selectBorder.SetActive(item.selected);

        // Setear fondo de la UI.Si el item es Skin, buscar imagen de la propiedad logo y setearla de fondo.Si es de otro tipo, es el fondo default.
        if (item.GetType() == typeof(SkinInfo))
        {
            SkinInfo skinInfo = (SkinInfo)item;
            backIcon.sprite = skinInfo.logo;
        }
        else
            backIcon.sprite = Resources.Load<Sprite>("UIReferences/icon");

        // Deactivating here stops further OnEnable calls until EnableAll reactivates the object.
        // The lines below still run this time.
        gameObject.SetActive(IsCurrentType() && IsForSelectedCar());

        if (lockedPanel == null)
        {
            lockedPanel = transform.GetChild(transform.childCount - 1).gameObject;
        }

        lockedPanel.SetActive(!item.unlocked);
    }

    // Retorna true si el ítem de la UI es del tipo de ítem de menú actual
    private bool IsCurrentType()
    {
        // Exact type comparisons decide the filter, so each item shows only under its own garage
        // tab.
        return ((item.GetType() == typeof(CarInfo) && GarageItemsManager.itemType == GarageItemsManager.itemTypes.Car)
            || (item.GetType() == typeof(SkinInfo) && GarageItemsManager.itemType == GarageItemsManager.itemTypes.Skin)
            || (item.GetType() == typeof(TrailInfo) && GarageItemsManager.itemType == GarageItemsManager.itemTypes.Trail));
    }

    // Retorna true si el ítem pertenece al auto seleccionado (los autos siempre retornan true).
    private bool IsForSelectedCar()
    {
        // Cars have no owner and always pass.
        bool forSelectedCar = true;

        if (item.GetType() == typeof(SkinInfo))
        {
            SkinInfo skin = (SkinInfo)item;
            // Requires skin.car to be set and some car to be selected.
            forSelectedCar = skin.car.id == GameManager.GetSelectedCar().id;
        }
        else if (item.GetType() == typeof(TrailInfo))
        {
            TrailInfo trail = (TrailInfo)item;
            forSelectedCar = trail.car.id == GameManager.GetSelectedCar().id;
        }

        return forSelectedCar;
    }

    // Acción que se ejecutará tras el input del usuario.
    private void ButtonAction()
    {
        // Locked items ignore clicks entirely.
        if (!item.unlocked)
            return;

        // Verifica si el ítem es de tipo auto.
        if (item.GetType() == typeof(CarInfo))
        {
            CarInfo carInfo = (CarInfo)item;

            // Cars are selected before the skin and trail are cleared, since those belong to the
            // previous car.
            carInfo.SelectCar();

            // Verifica si hay skin/estela seleccionadas. Si sí, quita la selección.
            if (GameManager.GetSelectedSkin() != null)
                GameManager.GetSelectedSkin().selected = false;
            // Both are cleared because they may belong to the previous car.
            if (GameManager.GetSelectedTrail() != null)
                GameManager.GetSelectedTrail().selected = false;
        }

        // Verifica si el ítem es de tipo skin.
        else if (item.GetType() == typeof(SkinInfo))
        {
            SkinInfo skinInfo = (SkinInfo)item;

            skinInfo.SelectSkin();
        }

        // Verifica si el ítem es de tipo estela.
        else if (item.GetType() == typeof(TrailInfo))
        {
            TrailInfo trailInfo = (TrailInfo)item;
            trailInfo.SelectTrail();
        }

        // Actualiza el estado activo de todos para ocultar/mostrar los ítems dependientes del equipado.
        GarageItemsManager.instance.EnableAll();
    }
}
