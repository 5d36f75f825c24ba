// Stand-in for the vehicle asset's vehicleController and its camera script cam: they keep the values the
// scripts set and read; no driving, no camera follow.
#pragma warning disable CS8981 // the asset names its camera script in lower case
using UnityEngine;

public class vehicleController : MonoBehaviour
{
    public Rigidbody rbody;
    public GameObject physicsBody;
    public float inputX;
    public float inputY;
    public bool brakesON;
    public int tiresOnGround;
    public bool autoCorrectRot = true;
}

public class cam : MonoBehaviour
{
}
