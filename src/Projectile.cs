using UnityEngine;

/// <summary>
/// Has no fields and empty callbacks, so adding it changes no behaviour.
/// </summary>
public class Projectile : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
