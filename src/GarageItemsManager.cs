using UnityEngine;

/// <summary>
/// Garage item list: keeps the tab being shown (cars, skins or trails) and redraws the item
/// buttons under it, each of which shows itself only for the current tab and selected car.
/// </summary>
public class GarageItemsManager : MonoBehaviour
{
    public enum itemTypes { Car, Skin, Trail }

    public static GarageItemsManager instance;

    public static itemTypes itemType;

    private void Awake()
    {
        instance = this;
    }

    // Tabs: 0 cars, 1 skins, 2 trails (an int so a Button can call it from the inspector).
    public void SetItemType(int type)
    {
        itemType = (itemTypes)type;
        EnableAll();
    }

    /// <summary>
    /// Turns every item button off and on again, so each one redraws and hides itself if it does
    /// not belong to the current tab or car.
    /// </summary>
    public void EnableAll()
    {
        foreach (GarageItemButtonSetter itemButton in GetComponentsInChildren<GarageItemButtonSetter>(true))
        {
            itemButton.gameObject.SetActive(false);
            itemButton.gameObject.SetActive(true);
        }
    }
}
