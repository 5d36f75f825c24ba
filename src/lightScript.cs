using UnityEngine;

public class lightScript : MonoBehaviour {

    private bool Impact;
    public float Sqr;
 
    void Start() {
        Impact = true;
        //Set the light's starting intensity
        gameObject.GetComponent<Light>().intensity = 7f;
        // Signed square of the starting intensity: 7 gives 49.
        Sqr = gameObject.GetComponent<Light> ().intensity * gameObject.GetComponent<Light> ().intensity * (gameObject.GetComponent<Light> ().intensity < 0 ? -1 : 1);
    }
 
    void Update() {
        //Every frame, reduce the light's intensity
        if (Impact) {
            // 49 * 0.36 = 17.64 per second, so 7 fades in 0.4 s (about 24 frames at 60 fps) at any
            // frame rate, and not at all while the game is paused.
            gameObject.GetComponent<Light>().intensity -= Time.deltaTime * Sqr * 0.36f;
            //When the light's intensity is fully faded...
            if (gameObject.GetComponent<Light>().intensity <= 0) {
                //...remove the Light GameObject
                Destroy (gameObject);
            }
        }
    }
}
