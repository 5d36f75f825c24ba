/*
 * Turns target on when this object is enabled, and off when it is disabled if target still exists.
 */
using UnityEngine;

public class EnableSync : MonoBehaviour {
    public GameObject target;

    private void OnEnable()
    {
        target.SetActive(true);
    }

    private void OnDisable()
    {
        if(target != null)
        {
            target.SetActive(false);
        }
    }
}
