/*
 * Places a native +1 button over a UI anchor and reports its first click ever through a static
 * event. Awake builds the button and positions it from referencePos. OnEnable, which Unity runs
 * after Awake, refreshes the button and attaches the click handler that OnDisable removes.
 */
using UnityEngine;
using UnityEngine.UI;

public class GPlusButton : MonoBehaviour
{

    public delegate void EventHandler();
    public static event EventHandler OnClickButton;

    /// <summary>
    /// Este evento puede llamarse una vez y es suficiente
    /// </summary>
    void NotifyClickButton()
    {
        // A PlayerPrefs flag makes the event fire at most once per device, across sessions; later
        // clicks return here.
        if(PlayerPrefs.GetInt("GPlusClicked", 0) != 0)
        {
            return;
        }

        PlayerPrefs.SetInt("GPlusClicked", 1);

        if (OnClickButton != null)
        {
            OnClickButton();
        }
        
    }

    /// <summary>
    /// Configurar aqui para que funcione tanto el boton como su posicionamiento.
    /// </summary>
    private AN_PlusButton plusButton;
    public RectTransform referencePos;
    public string plusUrl = "https://bralato.example/";

    void OnEnable()
    {
        Refresh();
        plusButton.ButtonClicked += NotifyClickButton;
    }

    void OnDisable()
    {
        plusButton.ButtonClicked -= NotifyClickButton;
    }

    void Awake()
    {
        // plusUrl and referencePos are read here, so their inspector values must be set before the
        // object wakes.
        plusButton = new AN_PlusButton(plusUrl, AN_PlusBtnSize.SIZE_STANDARD, AN_PlusBtnAnnotation.ANNOTATION_BUBBLE);
        plusButton.SetGravity(TextAnchor.MiddleCenter);

        if(referencePos != null)
        {
            Rect newPos = RectTransformToScreenSpace(referencePos);
            // figure the screen-relative screen position here
            plusButton.SetPosition((int)newPos.x, (int)newPos.y);
        }
    }

    public void Show()
    {
        if (!plusButton.IsShowed)
        {
            plusButton.Show();
        }
    }

    public void Hide()
    {
        if (plusButton.IsShowed)
        {
            plusButton.Hide();
        }
    }

    public void Refresh()
    {
        plusButton.Refresh();
    }

    /// <summary>
    /// Flips y so it is measured from the top of the screen: with a screen height of 1920 and a
    /// position.y of 300, y becomes 1620. Size is the rect scaled by lossyScale, and Awake uses
    /// only x and y.
    /// </summary>
    public static Rect RectTransformToScreenSpace(RectTransform rt)
    {
        Vector2 size = Vector2.Scale(rt.rect.size, rt.lossyScale);
        Vector2 pivotPos = new Vector2(rt.position.x, Screen.height - rt.position.y);
        return new Rect(pivotPos, size);
    }
}
