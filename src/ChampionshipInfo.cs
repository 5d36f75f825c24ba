using UnityEngine;

// Script que determina toda la información de un campeonato y su desbloqueo.
[CreateAssetMenuAttribute(fileName = "ChampionshipInfo", menuName = "CustomScriptables/ChampionshipInfo", order = 5)]
public class ChampionshipInfo : ScriptableObject
{
    // Nombre del campeonato.
    public string championshipName;

    // Costo para iniciar el campeonato.
    public int cost;

    // Mínimo de fans requeridos para desbloquear el campeonato.
    public int fansRequired;

    // Número de partidos que componen el campeonato.
    public int matchs;

    // Recompensa de monedas que otorga el haber ganado el campeonato.
    public int coinsReward;

    // Recompensa de anillos dorados que otorga el haber ganado el campeonato.
    public int ringsReward;

    // Recompensa de fans que otorga el haber ganado el campeonato.
    public int fansReward;

    // Booster garantizado de recompensa por haber ganado el campeonato.
    public BoosterInfo boosterReward;

    /// <summary>
    /// Fans taken away when a championship is lost. CalculateChampionshipPenalization negates this
    /// value, so it should be entered as a positive number.
    /// </summary>
    public int lostFans;

    // Retorna si el jugador tiene suficientes fans para acceder al campeonato.
    public bool IsUnlocked()
    {
        // The value is recomputed on every call, so losing fans can lock a championship again.
        return GameManager.fans >= fansRequired;
    }
}
