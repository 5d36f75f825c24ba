using UnityEngine;
using UnityEngine.SceneManagement;

// Cada función de este script es para cada boton del panel de pausa/resume.
public class PauseButtons : MonoBehaviour
{
    // Function of pause.
	public void Pause()
    {
        // The scene's PauseManager is looked up lazily through the instance property.
        PauseManager.instance.Pause();

        Debug.Log("Pause");
    }

    // Function of resume.
	public void Resume()
    {
        PauseManager.instance.Resume();

        Debug.Log("Resume");
    }

    // Function of retry.
	public void Retry()
    {
        PauseManager.instance.Resume();

        Debug.Log("Retry");
        ClearMatch();
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    // Function of menu.
	public void Menu()
    {
        // Time scale must be restored before loading, or the menu would run frozen.
        PauseManager.instance.Resume();

        Debug.Log("Menu");
        ClearMatch();
        SceneManager.LoadScene("MainMenu");
    }

    // No match is left running: the next one starts fresh.
    void ClearMatch()
    {
        GameGlobalsSoccer.currentTime = 0;
        GameGlobalsSoccer.currentFreeKickPoint = -1;
        GameGlobalsSoccer.isPlayerOneTurn = true;
    }
}
