/*
 * Shares images, optionally with a caption, through the SPInstagram singleton, and raises the
 * static OnPost event only when the plugin reports SUCCESS. One instance persists across scenes:
 * Awake destroys duplicates and Start calls DontDestroyOnLoad.
 */
using UnityEngine;
using System.Collections;

public class InstagramManager : MonoBehaviour
{
    public static InstagramManager instance;

    public delegate void EventHandler();
    public static event EventHandler OnPost;

    void NotifyPost()
    {
        if (OnPost != null)
        {
            OnPost();
        }
    }


    void OnEnable()
    {
        SPInstagram.OnPostingCompleteAction += OnPostingCompleteAction;
    }


    void OnDisable()
    {
        SPInstagram.OnPostingCompleteAction -= OnPostingCompleteAction;
    }

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void Post(Texture2D image)
    {
        SA.Common.Pattern.Singleton<SPInstagram>.Instance.Share(image);
    }

    public void Post(string message, Texture2D image)
    {
        SA.Common.Pattern.Singleton<SPInstagram>.Instance.Share(image, message);
    }

    public void PostScreenShot(string message)
    {
        StartCoroutine(PostScreenshot(message));
    }

    private IEnumerator PostScreenshot(string message)
    {
        // Captures after rendering ends so ReadPixels sees the finished frame; the texture is
        // destroyed as soon as Share returns.
        yield return new WaitForEndOfFrame();

        Texture2D tex = ShareMediaManager.GetScreenShot();

        SA.Common.Pattern.Singleton<SPInstagram>.Instance.Share(tex, message);

        Destroy(tex);
    }


    void OnPostingCompleteAction(InstagramPostResult result)
    {
        // Any other result is dropped without an event.
        if (result == InstagramPostResult.SUCCESS)
        {
            NotifyPost();
        }
    }
}
