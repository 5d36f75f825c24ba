using System.Collections.Generic;
using UnityEngine;

// Script que maneja la inicialización y la lógica de funcionamiento de un pack (booster).
public class PackSetter : MonoBehaviour
{
    // Contenedor de Cartas.
    public List<CardSetter> cards;

    /// <summary>
    /// These panels are hidden while a pack is shown and one is restored afterwards.
    /// </summary>
    [Header("Panels to hide")]
    // Referencia al GO del panel de juego.
    public GameObject gamePanel;

    // Referencia al GO del panel de tienda.
    public GameObject packPanel;

    // Referencia al GO del panel de garaje.
    public GameObject garagePanel;

    // Referencia al GO del panel de top.
    public GameObject topPanel;

    // Referencia al GO del panel de apertura de pack.
    public GameObject openPackPanel;

    // Contiene la referencia de cuál panel se encontraba activo previo a que se habilitara la apertura de pack.
    private GameObject lastActivePanel;

    // Cantidad de cartas actuales.
    private int currentCards;

    // Ganancia en caso de que la carta este repetida.
    public int repeatedReward = 250;

    /// <summary>
    /// Every card shares one handler, which advances the sequence whichever card is clicked.
    /// </summary>
    private void Awake()
    {
        // Configuración de eventos de botones de cartas.
        foreach (CardSetter card in cards)
            card.button.onClick.AddListener(ButtonAction);
    }

    /// <summary>
    /// Only an enabled PackSetter shows packs, so boosters opened while it is disabled are granted
    /// by no one here.
    /// </summary>
    private void OnEnable()
    {
        // Suscribción al evento de abertura de boosters.
        BoosterInfo.OnOpenBooster += SetCards;
    }

    private void OnDisable()
    {
        // Desuscripción al evento de abertura de boosters.
        BoosterInfo.OnOpenBooster -= SetCards;
    }

    // Establece el contenido de configuración de todas las cartas.
    private void SetCards(BoosterInfo.ContentInfo content)
    {
        // The previous panel is the game panel, else the garage, else the shop.
        currentCards = 0;
        lastActivePanel = gamePanel.activeSelf ? gamePanel : (garagePanel.activeSelf ? garagePanel : packPanel);
        gamePanel.SetActive(false);
        packPanel.SetActive(false);
        garagePanel.SetActive(false);
        topPanel.SetActive(false);

        // Every card is hidden first, so cards left over from a larger pack do not appear.
        foreach (CardSetter card in cards)
            card.gameObject.SetActive(false);

        openPackPanel.SetActive(true);

        // Configura las cartas de todos los ítems a recibir.
        for (int i = 0; i < content.items.Count; i++)
        {
            // An item already unlocked counts as repeated and pays repeatedReward coins, for
            // example 250, instead of unlocking again. A duplicate within the same pack pays once
            // it has been unlocked by an earlier card.
            bool isRepeated = content.items[i].unlocked;

            cards[i].SetItem(content.items[i], isRepeated, isRepeated ? repeatedReward : 0);

            // Si el ítem no se encuentra repetido se desbloquea y en caso de estar repetido se otorga la recompensa correspondiente.
            if (isRepeated)
                GameManager.coins += repeatedReward;
            else
                content.items[i].unlocked = true;
        }

        // Cards are laid out as items first, then coins, then rings. The cards list needs rolls +
        // 2 entries.
        currentCards = content.items.Count;

        // Setea la carta de monedas en caso de haberlas.
        if(content.coins > 0)
        {
            GameManager.coins += content.coins;
            // The coin card follows the items directly.
            cards[content.items.Count].SetCoins(content.coins);
            currentCards++;
        }

        // Setea la carta de anillos dorados en caso de haberlos.
        if (content.rings > 0)
        {
            GameManager.rings += content.rings;
            // The rings card follows the coin card, or the items when there are no coins.
            cards[currentCards].SetRings(content.rings);
            currentCards++;
        }

        // Activa la primera carta.
        cards[0].gameObject.SetActive(true);
    }

    // Acción a efectuar al mostrar el listado de cartas del booster.
    public void ButtonAction()
    {
        // Si no hay cartas para mostrar desactiva el panel de aperta de pack y se regresa a la pantalla anterior.
        if(currentCards <= 0)
        {
            // The close happens on the click after the last card, once the overview has been
            // shown.
            openPackPanel.SetActive(false);
            lastActivePanel.SetActive(true);
            topPanel.SetActive(true);
            return;
        }

        // Encuentra la carta activa y muestra la próxima disponible.
        bool activeCardFound = false;

        // Only one card is visible at a time. Clicking hides it and shows the next one.
        for (int i = 0; i < currentCards; i++)
        {
            if(!activeCardFound && cards[i].gameObject.activeSelf)
            {
                activeCardFound = true;

                cards[i].gameObject.SetActive(false);

                // Activa la carta siguiente disponible.
                if (i + 1 < currentCards)
                {
                    cards[i + 1].gameObject.SetActive(true);
                    break;
                }
                // Si se llegó a la última carta vuelve a mostrar el contenido del pack.
                else
                {
                    // After the last card, all cards are shown together and currentCards is set to
                    // 0, so the next click closes the panel.
                    for (int j = 0; j < currentCards; j++)
                        cards[j].gameObject.SetActive(true);

                    // Se indica que ya no hay cartas disponibles para forzar a regresar a la pantalla anterior.
                    currentCards = 0;
                    break;
                }
            }
        }
    }
}
