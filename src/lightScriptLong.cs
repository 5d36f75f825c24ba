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
			// At 60 fps, 60 * 25 * 0.00005 = 0.075 per frame, so 5 fades in about 67 frames.
			gameObject.GetComponent<Light>().intensity -= (1/Time.deltaTime) * Sqr * 0.00005f;
			//When the light's intensity is fully faded...
			if (gameObject.GetComponent<Light>().intensity <= 0) {
				//...remove the Light GameObject
				Destroy (gameObject);
			}
		}
	}
}
