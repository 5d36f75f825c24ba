/*
 * Sends the player back to scene 0 on Awake whenever no Adman instance exists yet.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AdmanChecker : MonoBehaviour
{
    void Awake()
    {
        CheckAdmanInstance();
    }

    void CheckAdmanInstance()
    {
        if (Adman.instance != null)
            return;

        SceneManager.LoadScene(0);
    }
}
