/*
 * Loads the named scene, either time seconds after Start when auto is set, or whenever Load is
 * called, for example from a button.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadNext : MonoBehaviour {

    public string sceneName;

    public bool auto = true;
    public float time = 0.5f;

    void Start()
    {
        if(auto)
        {
            Invoke("Load", time);
        }
    }

    public void Load()
    {
        SceneManager.LoadScene(sceneName);
    }
}
