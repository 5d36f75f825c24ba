/*
 * A touch button that brakes the assigned car while pressed and releases the brake when the
 * pointer lifts; AssignCarController must be called before the first press.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MobileBrakeButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

	private AdditionalControls carController;

	public void AssignCarController (AdditionalControls _addController) {
		carController = _addController;
	}

	public void OnPointerDown (PointerEventData eventData) {
		carController.BrakeDown ();
	}

	public void OnPointerUp (PointerEventData eventData) {
		carController.BrakeUp ();
	}

}
