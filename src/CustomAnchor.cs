/*
 * Each LateUpdate snaps this RectTransform to a reference's world position and sets its size from
 * reference rects' sizeDelta times the factors; LateUpdate runs after every Update, so references
 * moved in Update are followed in the same frame.
 */
using UnityEngine;

public class CustomAnchor : MonoBehaviour {

    private RectTransform currentRT;

    [Header("Position")]
    public RectTransform positionReference;

    [Header("Dimensions")]
    public RectTransform widthReference;
    public RectTransform heightReference;
    public float widthFactor = 1;
    public float heightFactor = 1;

    void Awake(){
        currentRT = gameObject.GetComponent<RectTransform>();
    }

    void LateUpdate(){
        //If a reference is still linked, continue with setting the position and/or width and/or height 
        if (positionReference != null){
            currentRT.position = positionReference.position;
        }
        // An unset reference keeps the current size on that axis; e.g. a reference 200 wide with
        // widthFactor 0.5 gives a width of 100.
        float newWidth  = widthReference  != null ? widthReference.sizeDelta.x *  widthFactor : currentRT.sizeDelta.x;
        float newHeight = heightReference != null ? heightReference.sizeDelta.y * heightFactor : currentRT.sizeDelta.y;
        currentRT.sizeDelta = new Vector2(newWidth, newHeight);
    }
}
