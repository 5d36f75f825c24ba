// Stand-in for the plugins' share sheets (SPShareUtility, SPInstagram, InstagramPostResult): keeps what
// was shared; an Instagram post with an image succeeds. No apps, no network.
using System;
using System.Collections.Generic;
using UnityEngine;
using SA.Common.Pattern;

public class SharedItem
{
    public string target;
    public string message;
    // Callers may destroy the image once the share returns, so only whether there was one is kept.
    public bool hasImage;

    public SharedItem(string target, string message, Texture2D image)
    {
        this.target = target;
        this.message = message;
        hasImage = image != null;
    }
}

public static class SPShareUtility
{
    static List<SharedItem> items;
    public static List<SharedItem> shared
    {
        get { return items ?? (items = new List<SharedItem>()); }
    }

    public static void ShareMedia(string title, string message)
    {
        ShareMedia(title, message, null);
    }

    public static void ShareMedia(string title, string message, Texture2D image)
    {
        shared.Add(new SharedItem("system", message, image));
    }

    public static void WhatsappShare(string message, Texture2D image)
    {
        shared.Add(new SharedItem("whatsapp", message, image));
    }
}

public enum InstagramPostResult
{
    SUCCESS,
    NO_IMAGE
}

public class SPInstagram : Singleton<SPInstagram>
{
    public static event Action<InstagramPostResult> OnPostingCompleteAction;

    public readonly List<SharedItem> posts = new List<SharedItem>();

    public void Share(Texture2D image)
    {
        Share(image, null);
    }

    public void Share(Texture2D image, string message)
    {
        if (image == null)
        {
            Complete(InstagramPostResult.NO_IMAGE);
            return;
        }
        posts.Add(new SharedItem("instagram", message, image));
        Complete(InstagramPostResult.SUCCESS);
    }

    static void Complete(InstagramPostResult result)
    {
        if (OnPostingCompleteAction != null) OnPostingCompleteAction(result);
    }
}
