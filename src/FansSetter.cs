using UnityEngine;
using UnityEngine.UI;

// Setea los fans en el GUI.
public class FansSetter : MonoBehaviour
{
    /// <summary>
    /// Mirrors GameManager.fans, which can be negative after penalties.
    /// </summary>
    private Text myText;

    private void Awake()
    {
        // Obtiene la referencia de texto.
        myText = GetComponent<Text>();
    }

    /// <summary>
    /// Draws immediately, then listens for changes while enabled.
    /// </summary>
    private void OnEnable()
    {
        SetFans();

        // Suscribe a la actualización de fans.
        GameManager.OnChangeFans += SetFans;
    }

    /// <summary>
    /// The static event would otherwise keep a reference to this component.
    /// </summary>
    private void OnDisable()
    {
        // Desuscribe a la actualización de fans.
        GameManager.OnChangeFans -= SetFans;
    }

    // Setea los fans en el GUI.
    private void SetFans()
    {
        myText.text = GameManager.fans.ToString();
    }
}
