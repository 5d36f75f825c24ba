/*
 * Drives the social panel: login, like and invite buttons that each pay creditsReward coins once.
 * It listens to FacebookManager events and to a ClockManager on the same object. Reward flags
 * persist through SerializationManager, and the invite flag is cleared again whenever the clock
 * finishes waiting. Update refreshes button visibility and the login label every frame from the
 * login state and those flags.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class SocialButtons : MonoBehaviour {

    public Text loginText;
    public GameObject likeButton;
    public GameObject inviteButton;

    public GameObject loginCoinsIcon;
    public GameObject likeCoinsIcon;

    /// <summary>
    /// Fetched in Awake, which Unity runs before OnEnable subscribes to it.
    /// </summary>
    private ClockManager clock;

    private string fbPageId = "YOUR_FACEBOOK_PAGE_ID";
    private string fbPageUrl = "https://www.facebook.com/bralato/";
    /// <summary>
    /// Not persisted, so each new instance starts with the page not yet opened.
    /// </summary>
    private bool likePageOpened;
    public int creditsReward = 500;

    void OnEnable()
    {
        FacebookManager.OnAuthenticateUser += LoginReward;
        FacebookManager.OnLike += LikeReward;
        FacebookManager.OnCompleteRequest += InviteReward;
        clock.OnFinishWait += ReInviteReward;
    }

    void OnDisable()
    {
        FacebookManager.OnAuthenticateUser -= LoginReward;
        FacebookManager.OnLike -= LikeReward;
        FacebookManager.OnCompleteRequest -= InviteReward;
        clock.OnFinishWait -= ReInviteReward;
    }

    void Awake()
    {
        clock = GetComponent<ClockManager>();
    }

    void Start()
    {
        // Only when the manager does not exist yet does this wait and then start a likes load;
        // otherwise nothing is loaded here.
        if(FacebookManager.instance == null)
        {
            StartCoroutine(WaitForFBInstance());
        }
    }

    IEnumerator WaitForFBInstance()
    {
        while(FacebookManager.instance == null)
        {
            // Polls once per frame until the manager's Awake has run.
            yield return new WaitForEndOfFrame();
        }

        FacebookManager.instance.LoadLikes(fbPageId);
    }

    void Update()
    {
        if(loginText != null)
        loginText.text = FacebookManager.instance.IsLoggedIn() ? "Logout" : "Login";

        likeButton.SetActive(FacebookManager.instance.IsLoggedIn());
        inviteButton.SetActive(FacebookManager.instance.IsLoggedIn());

        // The flag getters read storage, so these two lines query it on every frame.
        loginCoinsIcon.SetActive(!FacebookManager.instance.IsLoggedIn() && !loginRewardRedeemed);
        likeCoinsIcon.SetActive(!likeRewardRedeemed);
    }

    public void ButtonLogin()
    {
        if(!FacebookManager.instance.IsLoggedIn())
        {
            // Without initialisation, Init is called instead; FacebookManager then logs in by
            // itself once init completes.
            if(!FacebookManager.instance.IsInited())
            {
                FacebookManager.instance.Init();
            }
            else
            {
                FacebookManager.instance.Login();
            }

            AnalyticsManager.instance.SendSocial("Login", "Facebook", "User");
        }
        else
        {
            FacebookManager.instance.Logout();
            AnalyticsManager.instance.SendSocial("Logout", "Facebook", "User");
        }
    }


    public void ButtonLike()
    {
        // The first tap opens the page in the browser. Later taps start a load and a check; the
        // check raises OnLike at once only if likes were already loaded, otherwise LikeReward runs
        // when the load returns. Once the reward is taken and the page was never opened in this
        // instance, a tap does nothing.
        if(!likeRewardRedeemed && !likePageOpened)
        {
            likePageOpened = true;
            Application.OpenURL(fbPageUrl);
            AnalyticsManager.instance.SendSocial("Like Open Page", "Facebook", "User");
        }
        else if (likePageOpened)
        {
            FacebookManager.instance.LoadLikes(fbPageId);
            FacebookManager.instance.CheckUserLikes(fbPageId);
            AnalyticsManager.instance.SendSocial("Like Check", "Facebook", "User");
        }
    }

    public void ButtonInvite()
    {
        if(inviteRewardRedeemed)
        {
            MsgManager.SendMsg("This option is not available now, try again later.");
        }
        else
        FacebookManager.instance.SendInvitation("Trial Madness Invitation", "Try this Trial Game!");


        // Sent whether or not the invite was offered.
        AnalyticsManager.instance.SendSocial("Invite", "Facebook", "Friends");
    }

    /// <summary>
    /// Each get and set goes through SerializationManager under the property's name, defaulting to
    /// false.
    /// </summary>
    bool loginRewardRedeemed
    {
        get
        {
            return SerializationManager.ReadFileBool("loginRewardRedeemed", false);
        }
        set
        {
            SerializationManager.SaveFile("loginRewardRedeemed", value);
        }
    }

    void LoginReward()
    {
        // Pays only when a session exists and this reward was never taken.
        if(FacebookManager.instance.IsLoggedIn())
        {
            if(!loginRewardRedeemed)
            {
                GetReward();
                loginRewardRedeemed = true;
                MsgManager.SendMsg("Congratulations!!! Now you have " + creditsReward + " credits more.");
            }
        }
    }

    bool likeRewardRedeemed
    {
        get
        {
            return SerializationManager.ReadFileBool("likeRewardRedeemed", false);
        }
        set
        {
            SerializationManager.SaveFile("likeRewardRedeemed", value);
        }
    }

    void LikeReward(bool like)
    {
        if(like)
        {
            if(!likeRewardRedeemed)
            {
                GetReward();
                likeRewardRedeemed = true;
                MsgManager.SendMsg("Congratulations!!! Now you have " + creditsReward + " credits more.");
            }
        }
    }

    bool inviteRewardRedeemed
    {
        get
        {
            return SerializationManager.ReadFileBool("inviteRewardRedeemed", false);
        }
        set
        {
            SerializationManager.SaveFile("inviteRewardRedeemed", value);
        }
    }

    void InviteReward(bool complete)
    {
        if(complete)
        {
            // Daily invite reward
            if(!inviteRewardRedeemed)
            {
                GetReward();
                inviteRewardRedeemed = true;
                MsgManager.SendMsg("Congratulations!!! Now you have " + creditsReward + " credits more.");

                // Restarts the clock after paying; when the clock raises OnFinishWait,
                // ReInviteReward clears the flag so the next completed invite pays again.
                clock.RestartTime();
            }

        }
    }

    void ReInviteReward()
    {
        inviteRewardRedeemed = false;
    }

    void GetReward()
    {
        // With the default reward of 500, a balance of 1000 becomes 1500.
        GameManager.coins += creditsReward;
    }

}
