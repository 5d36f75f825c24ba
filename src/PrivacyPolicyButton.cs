/*
 * Opens the privacy policy page in the browser when this object's Button is clicked; Awake
 * replaces any inspector-assigned button with that component.
 */
using UnityEngine;

using UnityEngine.UI;
public class PrivacyPolicyButton : MonoBehaviour
{
    public Button button;
  


    void Awake()
    {
        button = GetComponent<Button>();
        if (button != null)
            button.onClick.AddListener(PolicyPrivacy);
    }

    public void PolicyPrivacy()
    {
        Application.OpenURL("http://bralato.example/terms-and-privacy-policy/");
    }
}
