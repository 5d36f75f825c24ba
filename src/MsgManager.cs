using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows short messages to the player on the scene's message panel.
/// </summary>
public class MsgManager : MonoBehaviour
{
    public static MsgManager instance;

    [Header("UI References")]
    public GameObject msgPanel;
    public Text msgText;

    private void Awake()
    {
        instance = this;
    }

    // Without a panel in the scene the message only goes to the log.
    public static void SendMsg(string msg)
    {
        Debug.Log(msg);

        if (instance == null)
            return;

        instance.msgText.text = msg;
        instance.msgPanel.SetActive(true);
    }
}
