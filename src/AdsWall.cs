/*
 * Scrolls the texture on this object's material sideways, moving the horizontal offset a little
 * each frame and keeping the vertical offset as it is.
 */
using UnityEngine;

public class AdsWall : MonoBehaviour
{

    MeshRenderer mshRender;
    Material matWall;
    float offsetX;

    private void Awake()
    {
        mshRender = GetComponent<MeshRenderer>();
        matWall = GetComponent<MeshRenderer>().material;
        offsetX = mshRender.material.mainTextureOffset.x;

    }


    void Update()
    {
        // The step is 0.001 per frame, so at 60 frames per second the texture moves 0.06 of its
        // width each second.
        offsetX += 0.001f;
        mshRender.material.mainTextureOffset = new Vector2(offsetX, (mshRender.material.mainTextureOffset.y));
    }
}
