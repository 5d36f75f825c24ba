using System.Collections.Generic;
using UnityEngine;

// Script que determina toda la información de un booster.
[CreateAssetMenu(fileName = "BoosterInfo", menuName = "CustomScriptables/BoosterInfo", order = 4)]
public class BoosterInfo : ScriptableObject
{
    // Identificador.
    public string id;

    // Icono.
    public Sprite icon;

    // Horas para desbloquear el booster.
    public int hours;

    // Mínimo de monedas otorgada.
    public int minCoins;

    // Máximo de monedas otorgada.
    public int maxCoins;

    // Mínimo de anillos dorados otorgados.
    public int minRings;

    // Máximo de anillos dorados otorgados.
    public int maxRings;

    // Rolls para elegir autos/skins/estelas.
    public int rolls;

    // Índice de probabilidades de ganar autos.
    public int carRate;

    // Índice de probabilidades de ganar skins.
    public int skinRate;

    // Índice de probabilidades de ganar estelas.
    public int trailRate;

    // Valor en monedas.
    public int valueInCoins;

    // Costo adquisición mediante anillos dorados.
    public int costInRings;

    // Evento utilizado para notificar la abertura de un booster, con todo su contenido a recibir.
    public static event EventHandlerContent OnOpenBooster;
    /// <summary>
    /// The delegate receives the full rolled content, before any unlocks or repeat payouts are
    /// applied.
    /// </summary>
    public delegate void EventHandlerContent(ContentInfo content);

    // Notifica la abertura de un booster, con todo su contenido a retornar.
    private static void NotifyOpenBooster(ContentInfo content)
    {
        // Si existe algún suscriptor...
        if (OnOpenBooster != null)
            OnOpenBooster(content);
    }

    // Abre un booster y genera todo su contenido a retornar.
    public void OpenBooster()
    {
        // Se determina la cantidad de monedas a retornar.
        int coins = Random.Range(minCoins, maxCoins + 1);

        // Se determina la cantidad de anillos dorados a retornar.
        int rings = Random.Range(minRings, maxRings + 1);

        // Se genera un listado con los items a recibir del booster.
        List<ItemInfo> items = new List<ItemInfo>();

        // Each roll adds at most one item, so the list holds between 0 and rolls entries. With
        // cumulative rates carRate 50 and skinRate 80, a draw of 1-50 gives a car, 51-80 a skin
        // and 81-100 a trail. The integer Random.Range excludes its upper bound, so the draw runs
        // 1 to 100, and the coins and rings above take max + 1 to include their maximum. Any
        // cars, skins or trails list that is empty makes the item lookup fail.
        for (int i = 0; i < rolls; i++)
        {
            // Se selecciona un número aleatorio para determinar que ítem será otorgado.
            int rate = Random.Range(1, 101);

            // Si la probabilidad se encuentra en [1, carRate], el ítem es un carro.
            if (rate > 0 && rate <= carRate)
                items.Add(GameManager.cars[Random.Range(0, GameManager.cars.Count)]);

            // Si la probabilidad se encuentra en [carRate + 1, skinRate], el ítem es una skin.
            else if (rate > carRate && rate <= skinRate)
                items.Add(GameManager.skins[Random.Range(0, GameManager.skins.Count)]);

            // Si la probabilidad se encuentra en [skinRate + 1, 100], el ítem es una estela.
            else if (rate > skinRate && rate <= 100)
                items.Add(GameManager.trails[Random.Range(0, GameManager.trails.Count)]);
        }

        // Crea el objeto de información a retornar.
        ContentInfo content = new ContentInfo(coins, rings, items);

        // Notifica todo el contenido a retornar.
        NotifyOpenBooster(content);

        // Envío de analítica.
        AnalyticsManager.instance.SendEvent("OpenPack", id, string.Empty, -1);
    }

    // Retorna el contenido de un booster
    public class ContentInfo
    {
        // Monedas a retornar.
        public int coins;

        // Anillos dorados a retornar.
        public int rings;

        // Ítems a retornar.
        public List<ItemInfo> items;

        /// <summary>
        /// The list is stored as given, so PackSetter works on the same list that was rolled.
        /// </summary>
        public ContentInfo(int _coins, int _rings, List<ItemInfo> _items)
        {
            coins = _coins;
            rings = _rings;
            items = _items;
        }
    }
}
