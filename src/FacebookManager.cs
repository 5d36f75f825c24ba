/*
 * Wraps the SPFacebook singleton and turns its callbacks into static events that UI scripts
 * subscribe to. One persistent instance is kept: Awake destroys duplicates and Start marks the
 * object to survive scene loads. Requests go out through Init, Login, the post methods, the like
 * checks, gift requests and invites. Results come back through handlers attached in OnEnable and
 * removed in OnDisable, which filter them and raise the matching event. Like status and the split
 * lists of pending gift requests are cached in fields between calls.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FacebookManager : MonoBehaviour
{
    /// <summary>
    /// Set by Awake to the first live manager; other scripts reach the manager through this field.
    /// </summary>
    public static FacebookManager instance;

    /// <summary>
    /// True once a likes load has succeeded, so CheckUserLikes answers from the loaded data instead
    /// of loading again; a failed load resets it.
    /// </summary>
    private bool isLikesLoaded;
    /// <summary>
    /// Last like result computed for the current user and page, also passed to OnLike.
    /// </summary>
    public bool isLikes;
    /// <summary>
    /// Both lists are replaced by new ones on each successful load of pending requests, so list
    /// references held by subscribers keep the older contents.
    /// </summary>
    public List<FB_AppRequest> requestsAskForGift;
    public List<FB_AppRequest> requestsSendGift;
    /// <summary>
    /// Page id used by OnLikesLoaded. Only CheckUserLikes sets it, so a load started directly
    /// through LoadLikes is judged against the last page passed to CheckUserLikes, or against the
    /// initial value before any such call.
    /// </summary>
    private string currentPageId = string.Empty;

    public delegate void EventHandler();
    /// <summary>
    /// Events are static, so subscribers need no reference to the instance and stay attached even
    /// if the instance is replaced.
    /// </summary>
    public static event EventHandler OnAuthenticateUser;
    public static event EventHandler OnPost;

    public delegate void EventHandlerBool(bool b);
    public static event EventHandlerBool OnLike;
    public static event EventHandlerBool OnCompleteRequest;

    public delegate void EventHandlerRequestList(List<FB_AppRequest> requests);
    public static event EventHandlerRequestList OnLoadRequestsAskForGift;
    public static event EventHandlerRequestList OnLoadRequestsSendGift;

    public static event EventHandler OnDeleteGiftRequest;

    /// <summary>
    /// Each Notify method checks for subscribers first, because invoking a null event delegate
    /// throws.
    /// </summary>
    void NotifyAuthenticateUser()
    {
        if(OnAuthenticateUser != null)
        {
            OnAuthenticateUser();
        }
    }

    void NotifyPost()
    {
        if(OnPost != null)
        {
            OnPost();
        }
    }

    void NotifyLike(bool like)
    {
        if(OnLike != null)
        {
            OnLike(like);
        }
    }

    void NotifyCompleteRequest(bool isSucceeded)
    {
        if(OnCompleteRequest != null)
        {
            OnCompleteRequest(isSucceeded);
        }
    }

    void NotifyLoadRequestAskForGift(List<FB_AppRequest> requests)
    {
        if(OnLoadRequestsAskForGift != null)
        {
            OnLoadRequestsAskForGift(requests);
        }
    }

    void NotifyLoadRequestsSendGift(List<FB_AppRequest> requests)
    {
        if(OnLoadRequestsSendGift != null)
        {
            OnLoadRequestsSendGift(requests);
        }
    }

    void NotifyDeleteGiftRequest()
    {
        if(OnDeleteGiftRequest != null)
        {
            OnDeleteGiftRequest();
        }
    }

    /// <summary>
    /// Handlers are attached here and detached in OnDisable, so results that arrive while the
    /// object is disabled are not relayed.
    /// </summary>
    void OnEnable()
    {
        SPFacebook.OnInitCompleteAction += OnInit;
        SPFacebook.OnFocusChangedAction += OnFocusChanged;
        SPFacebook.OnAuthCompleteAction += OnAuth;

        SPFacebook.OnPostingCompleteAction += OnPostingCompleteAction;

        SPFacebook.OnLikesListLoadedAction += OnLikesLoaded;
        SPFacebook.OnAppRequestCompleteAction += OnAppRequestCompleteAction;
        SPFacebook.OnAppRequestsLoaded += OnAppRequestsLoaded;

    }

    void OnDisable()
    {
        SPFacebook.OnInitCompleteAction -= OnInit;
        SPFacebook.OnFocusChangedAction -= OnFocusChanged;
        SPFacebook.OnAuthCompleteAction -= OnAuth;

        SPFacebook.OnPostingCompleteAction -= OnPostingCompleteAction;

        SPFacebook.OnLikesListLoadedAction -= OnLikesLoaded;
        SPFacebook.OnAppRequestCompleteAction -= OnAppRequestCompleteAction;
        SPFacebook.OnAppRequestsLoaded -= OnAppRequestsLoaded;
    }

    /// <summary>
    /// Keeps a single manager: a second copy destroys its own GameObject and returns before it can
    /// take the field.
    /// </summary>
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
        // Done in Start, after Awake has already discarded any duplicate.
        DontDestroyOnLoad(gameObject);
    }
    #region Init

    /// <summary>
    /// Init your Facebook SDK.
    /// </summary>
    public void Init()
    {
        // Skips the call when already initialised, so SPFacebook is only asked to initialise once.
        if (IsInited())
            return;

        SA.Common.Pattern.Singleton<SPFacebook>.Instance.Init();
    }

    public bool IsInited()
    {
        return SA.Common.Pattern.Singleton<SPFacebook>.Instance.IsInited;
    }

    private void OnInit()
    {
        // Init completion chains straight into Login when no session exists, so calling Init alone
        // leads to the login prompt.
        if (!SA.Common.Pattern.Singleton<SPFacebook>.Instance.IsLoggedIn)
            Login();
    }

    private void OnFocusChanged(bool focus)
    {
        // Freezes game time while the app is out of focus and restores normal speed on return; any
        // other timeScale value set earlier is overwritten with 1.
        if (!focus)
            Time.timeScale = 0;
        else
            Time.timeScale = 1;
    }

    #endregion

    #region Autorization
    /// <summary>
    /// Opens login conrole.
    /// 
    /// If you already loggedIn it will do nothing.
    /// If you are not autorized yet yet it will open FB application
    /// for iOS/Android and web player popup for desktop/browser
    /// </summary>
    public void Login()
    {
        if (IsLoggedIn())
            return;

        SA.Common.Pattern.Singleton<SPFacebook>.Instance.Login();
    }

    /// <summary>
    /// Returns true if player loggedIn
    /// </summary>
    public bool IsLoggedIn()
    {
        return SA.Common.Pattern.Singleton<SPFacebook>.Instance.IsLoggedIn;
    }

    private void OnAuth(FB_Result result)
    {
        // Only successful logins raise OnAuthenticateUser; failures end silently.
        if (result.IsSucceeded)
        {
            NotifyAuthenticateUser();
        }
    }

    /// <summary>
    /// Flag current player logged out.
    /// </summary>
    public void Logout()
    {
        SA.Common.Pattern.Singleton<SPFacebook>.Instance.Logout();
    }
    #endregion

    #region Posts
    public void Post(string message)
    {
        SA.Common.Pattern.Singleton<SPFacebook>.Instance.PostText(message);
    }

    public void Post(string message, Texture2D image)
    {
        SA.Common.Pattern.Singleton<SPFacebook>.Instance.PostImage(message, image);
    }

    public void PostScreenShot(string message)
    {
        StartCoroutine(PostScreenshot(message));
    }

    private IEnumerator PostScreenshot(string message)
    {
        // Waits for the frame to finish rendering so the screen capture reads a complete image.
        yield return new WaitForEndOfFrame();

        Texture2D tex = ShareMediaManager.GetScreenShot();

        SA.Common.Pattern.Singleton<SPFacebook>.Instance.PostImage(message, tex);

        // The texture is destroyed as soon as PostImage returns.
        Destroy(tex);
    }

    private void OnPostingCompleteAction(FB_PostResult result)
    {
        if (result.IsSucceeded)
        {
            NotifyPost();
        }
    }
    #endregion

    #region Like

    public void CheckUserLikes(string pageId)
    {
        // Returns without raising any event when the user is not logged in.
        if (!IsLoggedIn())
            return;

        // The first call stores the page and starts a load, and the answer arrives later through
        // OnLikesLoaded. Later calls evaluate at once against the cached data and raise OnLike
        // immediately.
        if (!isLikesLoaded)
        {
            currentPageId = pageId;
            LoadLikes(pageId);
        }
        else
        {
            isLikes = SA.Common.Pattern.Singleton<SPFacebook>.Instance.IsUserLikesPage(SA.Common.Pattern.Singleton<SPFacebook>.Instance.UserId, pageId);
            NotifyLike(isLikes);
        }
    }

    public void LoadLikes(string pageId)
    {
        SA.Common.Pattern.Singleton<SPFacebook>.Instance.LoadLikes(SA.Common.Pattern.Singleton<SPFacebook>.Instance.UserId, pageId);
    }
    private void OnLikesLoaded(FB_Result result)
    {
        if (result.IsSucceeded)
        {
            isLikesLoaded = true;

            isLikes = SA.Common.Pattern.Singleton<SPFacebook>.Instance.IsUserLikesPage(SA.Common.Pattern.Singleton<SPFacebook>.Instance.UserId, currentPageId);
            NotifyLike(isLikes);

        }
        else
        {
            // Clearing the flag makes the next CheckUserLikes call try loading again.
            isLikesLoaded = false;
        }
    }
    #endregion

    #region Requests
    /// <summary>
    /// No recipients are passed here; the one-friend overloads wrap the friend id in a one-element
    /// array instead.
    /// </summary>
    public void SendGift(string title, string message, string itemId)
    {
        SA.Common.Pattern.Singleton<SPFacebook>.Instance.SendGift(title, message, itemId, string.Empty, null);
    }

    public void SendGift(string title, string message, string itemId, string friendId)
    {
        string[] to = new string[] { friendId };
        SA.Common.Pattern.Singleton<SPFacebook>.Instance.SendGift(title, message, itemId, string.Empty, to);
    }

    public void AskGift(string title, string message, string itemId)
    {
        SA.Common.Pattern.Singleton<SPFacebook>.Instance.AskGift(title, message, itemId, string.Empty, null);
    }

    public void AskGift(string title, string message, string itemId, string friendId)
    {
        string[] to = new string[] { friendId };
        SA.Common.Pattern.Singleton<SPFacebook>.Instance.AskGift(title, message, itemId, string.Empty, to);
    }

    private void OnAppRequestCompleteAction(FB_AppRequestResult result)
    {
        // Relays success and failure alike, unlike the other result handlers.
        NotifyCompleteRequest(result.IsSucceeded);
    }

    public void LoadPendingGiftRequest()
    {
        SA.Common.Pattern.Singleton<SPFacebook>.Instance.LoadPendingRequests();
    }

    private void OnAppRequestsLoaded(FB_Result result)
    {
        // On error the previously loaded lists are kept and no event fires.
        if (result.Error != null)
        {
            Debug.Log("Error: " + result.Error);
            return;
        }

        // Only PENDING requests are kept, split by action type, and other action types are
        // ignored. Example: three pending requests, two ASKFOR and one SEND, give lists of two and
        // one and raise both events.
        requestsAskForGift = new List<FB_AppRequest>();
        requestsSendGift = new List<FB_AppRequest>();
        foreach (FB_AppRequest request in SA.Common.Pattern.Singleton<SPFacebook>.Instance.AppRequests)
        {
            if (request.State == FB_AppRequestState.PENDING)
            {
                switch (request.ActionType)
                {
                    case FB_RequestActionType.ASKFOR:
                        {
                            requestsAskForGift.Add(request);
                        }
                        break;
                    case FB_RequestActionType.SEND:
                        {
                            requestsSendGift.Add(request);
                        }
                        break;
                }
            }
        }

        // An empty list raises no event, so subscribers are not told when no requests are left.
        if(requestsAskForGift.Count > 0)
        {
            NotifyLoadRequestAskForGift(requestsAskForGift);
        }

        if(requestsSendGift.Count > 0)
        {
            NotifyLoadRequestsSendGift(requestsSendGift);
        }
    }

    public void DeleteGiftRequest(FB_AppRequest request)
    {
        // The handler is attached to the request itself before Delete is called, so the completion
        // is caught.
        request.OnDeleteRequestFinishedAction += OnDeleteRequestFinished;
        request.Delete();
    }
    private void OnDeleteRequestFinished(FB_Result result)
    {
        if (result.IsSucceeded)
        {
            // After a successful delete the pending requests are reloaded, which rebuilds both
            // lists and raises the load events again for whatever remains.
            NotifyDeleteGiftRequest();
            LoadPendingGiftRequest();
        }
    }
    #endregion

    #region Invites

    public void SendInvitation(string title, string message)
    {
        SA.Common.Pattern.Singleton<SPFacebook>.Instance.SendInvite(title, message, string.Empty, null);
    }
    #endregion

}
