using UnityEngine;

// Gestiona el envio de eventos cuando se termina de calcular todas las recompensas obtenidas durante una partida o una escena para ser usado por el resto de objetos. Este delegado es usado por todos los objetos que
// necesitan saber que el jugador obtiene recompensas y por lo tanto debe ser actualizado el estado del juego.
public class RewardManager : MonoBehaviour
{
    /// <summary>
    /// Subscribers receive the same RewardData that GetReward has already applied to the totals,
    /// with boosterSaved settled.
    /// </summary>
    public delegate void EventHandlerRD(RewardData rewardData);

    public static event EventHandlerRD OnGetReward;

    // Notifica cuando se termina de calcular todas las recompensas obtenidas durante una partida o una escena.
    public static void NotifyGetReward(RewardData rewardData)
    {
        // The null check skips the call when no handler is subscribed, since raising an event with
        // no handlers would throw.
        if (OnGetReward != null)
            OnGetReward(rewardData);
    }

    // Contiene la información de las recompensas a obtener por el jugador.
    [System.Serializable]
    public class RewardData
    {
        // Monedas a recibir.
        public int coins;

        // Anillos dorados a recibir.
        public int rings;

        // Fans a recibir.
        public int fans;

        // Referencia al booster <BoosterInfo> otorgado.
        public BoosterInfo booster;

        // True si el booster fue recibido o convertido a monedas. Esto es usado cuando el jugador debe abrir un booster y ya tiene el máximo de slots para cobrar por lo que se pierde la recompensa.
        public bool boosterSaved;

        /// <summary>
        /// boosterSaved defaults to true, but GetReward always overwrites it before the event is
        /// raised.
        /// </summary>
        public RewardData(int _coins, int _rings, int _fans, BoosterInfo _booster, bool _boosterSaved = true)
        {
            coins = _coins;
            rings = _rings;
            fans = _fans;
            booster = _booster;
            boosterSaved = _boosterSaved;
        }
    }

    // Boosters según su escasez.
    [Header("Boosters")]
    // Booster común.
    public BoosterInfo commonBooster;

    // Booster raro.
    public BoosterInfo rareBooster;
    
    // Booster épico.
    public BoosterInfo epicBooster;

    // Índice que determina en qué rango de probabilidades se encuentra la posibilidad de conseguir un booster común.
    [Header("Rates")]
    public int commonRate;

    // Índice que determina en qué rango de probabilidades se encuentra la posibilidad de conseguir un booster raro.
    public int rareRate;

    // Índice que determina en qué rango de probabilidades se encuentra la posibilidad de conseguir un booster eṕico.
    public int epicRate;

    // Multiplicador a utilizar a la hora de otorgar las monedas de recompensa.
    [Header("Factors")]
    public int coinsFactor;

    // Multiplicador a utilizar a la hora de otorgar los anillos de recompensa.
    public int ringsFactor;

    // Multiplicador a utilizar a la hora de otorgar los fans de recompensa.
    public int fansFactor;

    // Singleton del RewadManager con el fin de añadir recompensas desde otros scripts.
    public static RewardManager instance;

    /// <summary>
    /// The most recent Awake wins, so with two managers in a scene the later one becomes the
    /// instance.
    /// </summary>
    private void Awake()
    {
        // Other scripts reach the reward methods through this field, so it is null until some
        // RewardManager has run Awake.
        instance = this;
    }

    // Calcula todas las recompensas obtenidas tras terminar una partida.
    public void CalculateReward(int goals)
    {
        // Calcula las monedas.
        int coins = coinsFactor * (goals >= 0 ? goals : 0);

        // Calcula los anillos dorados.
        int rings = ringsFactor * (goals >= 0 ? goals : 0);

        // Calcula los fans.
        int fans = (goals >= 0 ? fansFactor : (int)(fansFactor * 0.5f)) * goals;

        // Se determina si el jugador obtuvo algún booster.
        BoosterInfo booster = null;

        // Si el jugador obtuvo goles obtiene la posibilidad a ganar un booster.
        if(goals > 0)
        {
            // Se selecciona un número aleatorio para determinar que booster obtiene el jugador.
            int rate = Random.Range(1, 101);

            // Si la probabilidad se encuentra en [1, commonRate], el booster es <commonBooster>.
            if (rate > 0 && rate <= commonRate)
                booster = commonBooster;

            // Si la probabilidad se encuentra en [commonRate + 1, rareRate], el booster es <rareBooster>.
            else if (rate > commonRate && rate <= rareRate)
                booster = rareBooster;

            // Si la probabilidad se encuentra en [rareRate + 1, 100], el booster es <epicBooster>.
            else if (rate > rareRate && rate <= 100)
                booster = epicBooster;
        }

        // Crea el objeto con la información de todas las recompensas calculadas.
        RewardManager.RewardData rewardData = new RewardManager.RewardData(coins, rings, fans, booster);

        // Propaga todas las recompensas calculadas.
        GetReward(rewardData);
    }

    // Calcula las recompensas obtenidas tras ganar un campeonato incluyendo recompensas de monedas, anillos dorados, fans y un booster.
    public void CalculateChampionshipReward(ChampionshipInfo championshipInfo)
    {
        // Crea el objeto con la información de todas las recompensas calculadas.
        RewardManager.RewardData rewardData = new RewardManager.RewardData(championshipInfo.coinsReward, championshipInfo.ringsReward, championshipInfo.fansReward, championshipInfo.boosterReward);

        // Propaga todas las recompensas calculadas.
        GetReward(rewardData);
    }

    // Calcula la penalizacion obtenida tras perder un campeonato
    public void CalculateChampionshipPenalization(ChampionshipInfo championshipInfo)
    {
        // Crea el objeto con la información de todas las recompensas calculadas.
        RewardManager.RewardData rewardData = new RewardManager.RewardData(0, 0, -championshipInfo.lostFans, null);

        // Propaga todas las recompensas calculadas.
        GetReward(rewardData);
    }

    /// <summary>
    /// This grants nothing, but it still raises OnGetReward so listeners such as the end panel
    /// refresh. The passed false is replaced by GetReward, which sets it to false because there is
    /// no booster.
    /// </summary>
    public void CalculateFreeKickReward()
    {
        // Crea el objeto con la información de todas las recompensas calculadas.
        RewardManager.RewardData rewardData = new RewardManager.RewardData(0, 0, 0, null, false);

        // Propaga todas las recompensas calculadas.
        GetReward(rewardData);
    }

    // Otorga todas las reocmpensas obtenidas en la escena y propaga el evento con toda su información.
    private void GetReward(RewardData rewardData)
    {
        // Se determina el contenido de los boosters, las monedas recibidas en caso que no exista un slot disponible para ese booster.
        int boosterCoins = 0;

        // Si se obtuvo booster...
        if (rewardData.booster != null)
        {
            // El contenido de las monedas recibidas es el valor puesto en la creación.
            boosterCoins = rewardData.booster.valueInCoins;
            
            // Se busca el primer slot libre y se llena con el valor del booster.
            // Outside the menu there are no slots, so the booster is paid in coins.
            foreach(SlotManager slot in SlotManager.slotList ?? new System.Collections.Generic.List<SlotManager>())
            {
                // Si el slot está vacio, las monedas del booster pasan a cero y se llena el slot.
                if(slot.slotState == SlotManager.slotStates.Empty)
                {
                    // Clearing the fallback coins here is what marks the booster as stored. Only
                    // the first empty slot is filled, and the break stops a second slot from
                    // getting a copy.
                    boosterCoins = 0;
                    slot.FillSlot(rewardData.booster);
                    break;
                }
            }

            // Si boosterCoins es 0 es porque se ingresó el booster a un slot.
            rewardData.boosterSaved = boosterCoins == 0;
        }
        else
        {
            // Sin booster no se considera guardado.
            rewardData.boosterSaved = false;
        }

        // Otorga monedas a recibir sumandole las monedas provenientes del booster por falta de sltos.
        GameManager.coins += (rewardData.coins + boosterCoins);

        // Otorga fans a recibir.
        GameManager.fans += rewardData.fans;

        // Otorga anillos dorados a recibir.
        GameManager.rings += rewardData.rings;

        // Propaga el evento de obtener recompensas.
        NotifyGetReward(rewardData);
    }
}
