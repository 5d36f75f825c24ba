/*
 * Turns the object it is on to face targetPoint on every frame.
 */
using UnityEngine;

public class CameraGoalPan : MonoBehaviour {
	public Transform targetPoint;	
	
	private Transform camTrf;
	
	private void Awake() {
		camTrf = transform;
	}
	
	private void Update() {
		camTrf.LookAt(targetPoint);
	}
}
