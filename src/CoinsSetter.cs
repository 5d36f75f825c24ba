using UnityEngine;
using UnityEngine.UI;

// Script que configura el GUI de monedas a mostrar.
public class CoinsSetter : MonoBehaviour
{
    /// <summary>
    /// Mirrors GameManager.coins and refreshes only through OnChangeCoins.
    /// </summary>
    private Text myText;

    private void Awake()
    {
        // Obtiene la referencia de texto.
        myText = GetComponent<Text>();
    }

    /// <summary>
    /// Draws immediately so the text is correct even if coins changed while the object was
    /// disabled.
    /// </summary>
    private void OnEnable()
    {
        SetCoins();

        // Suscripción a actualización de estado de monedas.
        GameManager.OnChangeCoins += SetCoins;
    }

    /// <summary>
    /// Unsubscribing is needed because the event is static and would otherwise keep calling a
    /// disabled text.
    /// </summary>
    private void OnDisable()
    {
        // Desuscripción a actualización de estado de monedas.
        GameManager.OnChangeCoins -= SetCoins;
    }

    // Setea el GUI de monedas a mostrar.
    private void SetCoins()
    {
        myText.text = GameManager.coins.ToString();
    }
}
