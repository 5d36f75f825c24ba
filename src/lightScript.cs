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
            // Dividing by deltaTime makes each frame's step grow with frame rate: at 60 fps, 60 *
            // 49 * 0.0001 = 0.294, so 7 fades in about 24 frames.
            gameObject.GetComponent<Light>().intensity -= (1/Time.deltaTime) * Sqr * 0.0001f;
            //When the light's intensity is fully faded...
            if (gameObject.GetComponent<Light>().intensity <= 0) {
                //...remove the Light GameObject
                Destroy (gameObject);
            }
        }
    }
}
