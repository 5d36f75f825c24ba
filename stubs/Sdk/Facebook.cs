// Stand-in for the Facebook plugin (SPFacebook and its FB_ types): Init and Login/Logout flip the flags and
// raise the callbacks; posts, likes, gifts, invites and app requests are kept and answered with a result
// that succeeds while logged in. The host fills likedPages and AppRequests. No network.
using System;
using System.Collections.Generic;
using UnityEngine;
using SA.Common.Pattern;

public enum FB_AppRequestState
{
    PENDING
}

public enum FB_RequestActionType
{
    NONE,
    SEND,
    ASKFOR
}

public class FB_Result
{
    public string Error { get; private set; }
    public bool IsSucceeded { get { return Error == null; } }

    public FB_Result(string error)
    {
        Error = error;
    }
}

public class FB_PostResult : FB_Result
{
    public FB_PostResult(string error) : base(error) { }
}

public class FB_AppRequestResult : FB_Result
{
    public FB_AppRequestResult(string error) : base(error) { }
}

public class FB_AppRequest
{
    public string[] To;
    public FB_AppRequestState State = FB_AppRequestState.PENDING;
    public FB_RequestActionType ActionType;

    public event Action<FB_Result> OnDeleteRequestFinishedAction;

    // Removes the request from the player's pending list.
    public void Delete()
    {
        Singleton<SPFacebook>.Instance.AppRequests.Remove(this);
        if (OnDeleteRequestFinishedAction != null) OnDeleteRequestFinishedAction(new FB_Result(null));
    }
}

public class SPFacebook : Singleton<SPFacebook>
{
    public static event Action OnInitCompleteAction;
    public static event Action<bool> OnFocusChangedAction;
    public static event Action<FB_Result> OnAuthCompleteAction;
    public static event Action<FB_PostResult> OnPostingCompleteAction;
    public static event Action<FB_Result> OnLikesListLoadedAction;
    public static event Action<FB_AppRequestResult> OnAppRequestCompleteAction;
    public static event Action<FB_Result> OnAppRequestsLoaded;

    const string NotLoggedIn = "User is not logged in.";

    public bool IsInited { get; private set; }
    public bool IsLoggedIn { get; private set; }
    public string UserId = "0";

    // The player's pending requests (the host fills it), the pages the player likes (the host fills it),
    // and what the player posted and sent.
    public List<FB_AppRequest> AppRequests = new List<FB_AppRequest>();
    public List<string> likedPages = new List<string>();
    public readonly List<string> posts = new List<string>();
    public readonly List<FB_AppRequest> sentRequests = new List<FB_AppRequest>();

    string Check()
    {
        return IsLoggedIn ? null : NotLoggedIn;
    }

    public void Init()
    {
        IsInited = true;
        if (OnInitCompleteAction != null) OnInitCompleteAction();
    }

    public void Login()
    {
        IsLoggedIn = true;
        if (OnAuthCompleteAction != null) OnAuthCompleteAction(new FB_Result(null));
    }

    public void Logout()
    {
        IsLoggedIn = false;
    }

    public void PostText(string message)
    {
        string error = Check();
        if (error == null) posts.Add(message);
        if (OnPostingCompleteAction != null) OnPostingCompleteAction(new FB_PostResult(error));
    }

    // Only the message is kept: callers destroy the image once this returns.
    public void PostImage(string message, Texture2D image)
    {
        PostText(message);
    }

    public void LoadLikes(string userId, string pageId)
    {
        if (OnLikesListLoadedAction != null) OnLikesListLoadedAction(new FB_Result(Check()));
    }

    public bool IsUserLikesPage(string userId, string pageId)
    {
        return IsLoggedIn && likedPages.Contains(pageId);
    }

    public void SendGift(string title, string message, string objectId, string data, string[] to)
    {
        SendRequest(FB_RequestActionType.SEND, to);
    }

    public void AskGift(string title, string message, string objectId, string data, string[] to)
    {
        SendRequest(FB_RequestActionType.ASKFOR, to);
    }

    public void SendInvite(string title, string message, string data, string[] to)
    {
        SendRequest(FB_RequestActionType.NONE, to);
    }

    void SendRequest(FB_RequestActionType type, string[] to)
    {
        string error = Check();
        if (error == null)
        {
            sentRequests.Add(new FB_AppRequest { To = to, ActionType = type });
        }
        if (OnAppRequestCompleteAction != null) OnAppRequestCompleteAction(new FB_AppRequestResult(error));
    }

    public void LoadPendingRequests()
    {
        if (OnAppRequestsLoaded != null) OnAppRequestsLoaded(new FB_Result(Check()));
    }
}
