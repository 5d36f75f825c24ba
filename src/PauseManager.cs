using UnityEngine;

// Función de este script es para pausar el juego.
public class PauseManager : MonoBehaviour
{
    /// <summary>
    /// Backing field for instance. The getter fills it from the scene when it is null.
    /// </summary>
    public static PauseManager instanceR; // Instancia de Singleton de este script.
     
    /// <summary>
    /// Shown on pause and hidden on resume.
    /// </summary>
    public GameObject pausePanel; // Contiene el panel del popup de pausa donde estan los botones para reiniciar, seguir y menú principal.

    // Inicializar singleton.
    public static PauseManager instance
    {
        // Searches the scene once per null state, so a destroyed manager is replaced by the next
        // one found.
        get
        {
            // Si la instancia es null, se busca en la escena.
            if (instanceR == null)
                instanceR = FindObjectOfType<PauseManager>();

            return instanceR;
        }

        set { instanceR = value; }
    }

    // Startea el singleton.
    private void Awake()
    {
        // The getter already searched the scene, so this assignment happens only when none was
        // found. Otherwise the first found manager is kept.
        if (instance == null)
            instance = this;
    }

    // Function to pause.
    public void Pause()
    {
        pausePanel.SetActive(true);
        // A tiny nonzero scale nearly freezes the game instead of stopping time completely.
        Time.timeScale = 0.0001f;
    }

    // Function to resume.
    public void Resume()
    {
        // Time is restored before the panel is hidden.
        Time.timeScale = 1f;
        pausePanel.SetActive(false);
    }
}
