using UnityEngine;

public class lightScriptLong : MonoBehaviour {

	private bool Impact;
	public float Sqr;

	void Start() {
		Impact = true;
		//Set the light's starting intensity
		gameObject.GetComponent<Light>().intensity = 5f;
		// Signed square of the starting intensity: 5 gives 25.
		Sqr = gameObject.GetComponent<Light> ().intensity * gameObject.GetComponent<Light> ().intensity * (gameObject.GetComponent<Light> ().intensity < 0 ? -1 : 1);
	}

	void Update() {
		//Every frame, reduce the light's intensity
		if (Impact) {
			// 25 * 0.18 = 4.5 per second, so 5 fades in about 1.1 s (67 frames at 60 fps) at any frame
			// rate, and not at all while the game is paused.
			gameObject.GetComponent<Light>().intensity -= Time.deltaTime * Sqr * 0.18f;
			//When the light's intensity is fully faded...
			if (gameObject.GetComponent<Light>().intensity <= 0) {
				//...remove the Light GameObject
				Destroy (gameObject);
			}
		}
	}
}
