/*
 * Reports a ball entering this trigger to EventManager, passing this object's tag: as a pre-goal
 * when tagged PreGoal, and as a goal for any other tag.
 */
using UnityEngine;

public class Goal : MonoBehaviour {

	public string goalPlace {get; private set;}

	void OnTriggerEnter (Collider col) {

		if (col.tag.CompareTo ("Ball") != 0)
			return;

		if (tag == "PreGoal")
			EventManager.instance.OnPreGoalTriggerEvent(tag);
		else 
			EventManager.instance.OnGoalTriggerEvent(tag);
	}

}
