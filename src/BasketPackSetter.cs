using UnityEngine.UI;
using UnityEngine;
using System.Collections;

/// <summary>
/// Shows the goal-pack area in one of three states, bar, countdown or open button, driven by
/// GoalRewardManager.
/// </summary>
public class BasketPackSetter : MonoBehaviour
{
    [Header("UI References")]
    // Representa la cantidad de goles acumulados/requeridos para abrir el booster.
    public Text amountGoals;

    // Representa la misma cantidad de goles anterior pero en forma de barra de progreso.
    public Image barGoals;

    // Tiempo de espera restante para el nuevo contenido.
    public Text time;

    // Boton para abrir el pack.
    public Button button;

    // Sección de espera del contenido.
    public GameObject barState;

    // Sección de la espera antes de mostrar los packs.
    public GameObject nextState;

    // Sección del boton para abrir el pack.
    public GameObject openState;

    // Referencia al script que posee el timer de espera del contenido.
    private ClockManager clock;

    /// <summary>
    /// clock must be set here, before OnEnable subscribes to its events.
    /// </summary>
    private void Awake()
    {
        // Obtiene la referencia al script que maneja el timer.
        clock = GetComponent<ClockManager>();
    }

    private void Start()
    {
        StartCoroutine(WaitForGoalRewardManager());

        //Cuando se presiona el boton de abrir el pack se ejecuta la accion de abrirlo.
        button.onClick.AddListener(OpenPack);
    }

    /// <summary>
    /// SetBasketPack here needs GoalRewardManager.instance. If the instance does not exist yet on
    /// first enable, drawing is skipped and the coroutine started in Start draws once it appears.
    /// </summary>
    private void OnEnable()
    {
        if (GoalRewardManager.instance != null)
            SetBasketPack();

        // Suscripción a abertura de booster por goles acumulados.
        clock.OnFinishWait += DelaySetSkin;
        // All three events route through the delayed refresh instead of calling SetBasketPack
        // directly.
        GoalRewardManager.OnOpen += DelaySetSkin;
        clock.OnRestart += DelaySetSkin;
    }

    /// <summary>
    /// Polls each frame until the singleton exists, then draws once.
    /// </summary>
    private IEnumerator WaitForGoalRewardManager()
    {
        while (GoalRewardManager.instance == null)
        {
            yield return new WaitForEndOfFrame();
        }

        SetBasketPack();

        yield return new WaitForEndOfFrame();
    }

    private void OnDisable()
    {
        // Desuscripción a abertura de booster por goles acumulados.
        clock.OnFinishWait -= DelaySetSkin;
        GoalRewardManager.OnOpen -= DelaySetSkin;
        clock.OnRestart -= DelaySetSkin;
    }

    // Pinta la sección de la pack basket según su estado.
    private void SetBasketPack()
    {
        // Si no se puede abrir pero esta disponible mostrar la barra de progreso.
        barState.SetActive(!GoalRewardManager.instance.CanOpen() && GoalRewardManager.instance.IsAvailable());

        // Si no se puede abrir y no esta disponible mostrar la cuenta regresiva.
        nextState.SetActive(!GoalRewardManager.instance.CanOpen() && !GoalRewardManager.instance.IsAvailable());

        // Si esta disponible y se puede abrir mostrar el boton de abrir.
        openState.SetActive(GoalRewardManager.instance.CanOpen());

        // This shows the raw goals, for example "3/5". If goalsRequired is 0 the fill below
        // divides by zero, so it should stay positive.
        amountGoals.text = GoalRewardManager.instance.goals + "/" + GoalRewardManager.instance.goalsRequired;
        barGoals.fillAmount = (float)GoalRewardManager.instance.goals / (float)GoalRewardManager.instance.goalsRequired;
    }

    /// <summary>
    /// The countdown text is refreshed every frame only while the pack is unavailable. Otherwise it
    /// keeps its last value.
    /// </summary>
    void Update()
    {
        if (!GoalRewardManager.instance.IsAvailable())
        {
            time.text = clock.GetCurrentTime(true);
        }
    }

    // Abre el pack si el GoalRewardManager lo permite.
    private void OpenPack()
    {
        // This check repeats the open state, so a click landing after the state changed does
        // nothing.
        if (!GoalRewardManager.instance.CanOpen())
            return;

        GoalRewardManager.instance.Open();
    }

    // Evento de delay para actualizar el estado de los boosters.
    private void DelaySetSkin()
    {
        StartCoroutine(WaitSet());
    }

    private IEnumerator WaitSet()
    {
        // The half-second wait gives GoalRewardManager and the clock time to settle their state
        // before it is read.
        yield return new WaitForSeconds(0.5f);

        SetBasketPack();
    }
}
