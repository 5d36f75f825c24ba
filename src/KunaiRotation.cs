using UnityEngine;

public class KunaiRotation : MonoBehaviour {

    public float xSpeed;
    public float ySpeed;
    public float zSpeed;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        //Rotate the prefab in these degrees across 3 axis by there set amounts
        transform.Rotate(xSpeed * Time.deltaTime, ySpeed * Time.deltaTime, zSpeed * Time.deltaTime);
	}
}
