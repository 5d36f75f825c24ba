/*
 * Sends text and images to the native share sheet or WhatsApp through SPShareUtility, and provides
 * the screen capture that the Facebook and Instagram managers also use. Screenshot variants run as
 * coroutines that wait for the end of the frame, capture, share and then destroy the texture.
 */
using UnityEngine;
using System.Collections;

public class ShareMediaManager : MonoBehaviour
{

    public static ShareMediaManager instance;

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void ShareMedia(string title, string message)
    {
        SPShareUtility.ShareMedia(title, message);
    }

    public void ShareMedia(string title, string message, Texture2D image)
    {
        SPShareUtility.ShareMedia(title, message, image);
    }

    public void ShareScreenShot(string title, string message)
    {
        StartCoroutine(ShareScreenshot(title, message));
    }

    private IEnumerator ShareScreenshot(string title, string message)
    {
        yield return new WaitForEndOfFrame();

        Texture2D tex = GetScreenShot();

        SPShareUtility.ShareMedia(title, message, tex);

        Destroy(tex);
    }

    public void WhatsappShare(string message)
    {
        SPShareUtility.WhatsappShare(message, null);
    }

    public void WhatsappShare(string message, Texture2D image)
    {
        SPShareUtility.WhatsappShare(message, image);
    }

    public void WhatsappShareScreenShot(string message)
    {
        StartCoroutine(WhatsappShareScreenshot(message));
    }

    private IEnumerator WhatsappShareScreenshot(string message)
    {
        yield return new WaitForEndOfFrame();

        Texture2D tex = GetScreenShot();

        SPShareUtility.WhatsappShare(message, tex);

        Destroy(tex);
    }

    /// <summary>
    /// Reads the whole screen into a new RGB24 texture without mipmaps; a 1920x1080 screen gives
    /// 6,220,800 bytes of pixels. The caller owns the texture and destroys it, and the call belongs
    /// after rendering, as in the coroutines.
    /// </summary>
    public static Texture2D GetScreenShot()
    {
        var width = Screen.width;
        var height = Screen.height;
        var tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();
        return tex;
    }
}
