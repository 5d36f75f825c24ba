/*
 * Checks the game's wrappers over ads, analytics, Facebook, Instagram and system sharing, game
 * services, purchases, notifications, the rate-me prompt, link buttons and a sheet cell reader.
 * Each test builds a small scene, calls buttons or manager methods directly, and then asserts on
 * the SDK singletons' recorded state: banners, posts, requests and scheduled notifications. It
 * also checks Manager.Client.hits for analytics and EngineHost's Logs, Errors and LastOpenedUrl.
 * Ads builds the Adman mediator with only the chosen network managers, and FileUrl turns a file
 * under persistentDataPath into a file URL for loaders that take URLs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using AudienceNetwork;
using SA.Analytics.Google;
using SA.Common.Pattern;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Ads, analytics, Facebook, sharing, game services, purchases, notifications, rate-me, link
/// buttons and sheets, on the SDK stand-ins.
/// </summary>
public class ServicesTests : World
{
	// Scene 0's ad mediator with the chosen managers on child objects.
	static Adman Ads(params Type[] managers) {
		Adman adman = null;
		EngineHost.Build(() => {
			adman = Make<Adman>("Adman");
			foreach (Type t in managers) {
				// Each manager gets its own child object under Adman, named after its type.
				Make(t.Name, adman.gameObject).AddComponent(t);
			}
		});
		return adman;
	}

	static AnalyticsManager Analytics() {
		AnalyticsManager analytics = Make<AnalyticsManager>("Analytics");
		// One step runs the manager's startup before the test sends anything.
		EngineHost.Step();
		return analytics;
	}

	static string FileUrl(string name) {
		// Uri.AbsoluteUri turns the combined path into a file URL.
		return new Uri(Path.Combine(Application.persistentDataPath, name)).AbsoluteUri;
	}

	[Fact]
	public void Banner_ShownAndHiddenWithItsObject() {
		Ads(typeof(AdmobManager));
		GameObject menu = Make("Menu");
		menu.AddComponent<ShowBanner>();
		EngineHost.Step();
		// The banner exists after one frame. Hiding and showing the object toggles that same
		// banner, and banners still holds a single entry.
		GoogleMobileAdBanner banner = Assert.Single(GoogleMobileAd.banners).Value;
		Assert.True(banner.IsOnScreen);
		menu.SetActive(false);
		Assert.False(banner.IsOnScreen);
		menu.SetActive(true);
		Assert.True(banner.IsOnScreen);
		Assert.Single(GoogleMobileAd.banners);
		Assert.Empty(EngineHost.Errors);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void Interstitial_ShowsAdMobFirstThenAudienceNetwork(bool admob) {
		Adman adman = admob ? Ads(typeof(AdmobManager), typeof(AudienceNetworkManager)) : Ads(typeof(AudienceNetworkManager));
		// 2.1 seconds pass so the networks have loaded before showing.
		EngineHost.Run(2.1f);
		adman.ShowInterstitial();
		// With AdMob present it is the one shown, and Audience Network's ad stays loaded. Without
		// AdMob, Audience Network shows and logs its impression.
		Assert.Equal(admob ? 1 : 0, GoogleMobileAd.interstitialsShown);
		Assert.Equal(admob, adman.audienceNetwork.interstitialIsLoaded);
		Assert.Equal(!admob, EngineHost.Logs.Contains("Interstitial ad logged impression."));
	}

	// Nothing loaded: the house ad from AdmanReader shows; its corner closes it, elsewhere opens its link.
	[Fact]
	public void HouseAd_ClosesOnTheCornerAndOpensTheLinkElsewhere() {
		File.WriteAllBytes(Path.Combine(Application.persistentDataPath, "ad.png"), new byte[] { 1, 2, 3 });
		EventSystem events = null;
		AdsKrakenManager kraken = null;
		EngineHost.RegisterScene("Menu", () => {
			events = Make<EventSystem>("EventSystem");
			AdmanReader reader = Make<AdmanReader>("Reader");
			reader.androidAdsKrakenUrl = "https://house.example/";
			// The reader holds the house ad's link and its image URL, pointing at the file written
			// above.
			reader.androidAdsKrakenTexture = FileUrl("ad.png");
			kraken = Make<AdsKrakenManager>("Kraken", Make<Adman>("Adman").gameObject);
			kraken.insideScene = "Menu";
		});
		EngineHost.OpenScene("Menu");
		EngineHost.Step();
		Assert.NotNull(kraken.interstitial);
		Adman.instance.ShowInterstitial();
		EngineHost.Step();
		// While the house ad shows, the EventSystem is off, so the menu underneath takes no input.
		Assert.False(events.enabled);
		EngineHost.Click(new Vector2(20, 20));
		Assert.True(events.enabled);
		Assert.Null(EngineHost.LastOpenedUrl);
		Adman.instance.ShowInterstitial();
		// Two clicks at this point open the link but log "Click Ad" only once.
		EngineHost.Click(new Vector2(640, 360));
		EngineHost.Click(new Vector2(640, 360));
		Assert.Equal("https://house.example/", EngineHost.LastOpenedUrl);
		Assert.Equal(1, EngineHost.Logs.FindAll(l => l == "Click Ad").Count);
		Assert.Empty(EngineHost.Errors);
		Texture shown = kraken.interstitial;
		// After pointing the texture at a missing file and preloading again, the earlier texture
		// stays in place.
		AdmanReader.instance.androidAdsKrakenTexture = FileUrl("missing.png");
		kraken.PreLoadAd();
		EngineHost.Step();
		Assert.Same(shown, kraken.interstitial);
	}

	[Fact]
	public void NativeAd_FillsItsTextsAndImages() {
		AudienceNetworkNative native = null;
		Button cta = null;
		EngineHost.Build(() => {
			Make<AudienceNetworkAddDev>("Dev");
			native = Make<AudienceNetworkNative>("Native");
			native.titleLab = Make<Text>("Title", native.gameObject);
			native.titleLab.text = "Loading";
			native.iconImage = Make<Image>("Icon", native.gameObject);
			native.coverImage = Make<Image>("Cover", native.gameObject);
			cta = Make<Button>("Install", native.gameObject);
			native.callToActionButtons = new[] { cta };
		});
		// Two frames let the native ad load and fill its views.
		EngineHost.Step(2);
		Assert.True(native.IsReady());
		Assert.Equal("", native.titleLab.text);
		Assert.NotNull(native.iconImage.sprite);
		Assert.NotNull(native.coverImage.sprite);
		cta.onClick.Invoke();
		Assert.Contains("Native ad clicked.", EngineHost.Logs);
		Assert.Equal(new[] { "YOUR_TEST_DEVICE_ID_1", "YOUR_TEST_DEVICE_ID_2" }, AdSettings.testDevices);
	}

	[Fact]
	public void RewardedVideo_PaysThroughAdman() {
		Adman adman = Ads(typeof(UnityAdsManager));
		int rewards = 0;
		Adman.OnGetReward += () => rewards++;
		// Not ready before the first frame and ready after one step. Showing raises
		// Adman.OnGetReward once and counts one shown ad.
		Assert.False(adman.CheckRewardedAdIsReady());
		EngineHost.Step();
		Assert.True(adman.CheckRewardedAdIsReady());
		adman.ShowRewardedAd();
		Assert.Equal(1, rewards);
		Assert.Equal(1, Advertisement.shownCount);
	}

	[Fact]
	public void Analytics_SendsEventsScreensItemsAndSocialHits() {
		AnalyticsManager analytics = Analytics();
		analytics.SendScreen("Garage");
		analytics.SendEvent("Shop", "Buy");
		analytics.SendItem("order1", "Car", "cars", 1.5f);
		analytics.SendSocial("Like", "Facebook", "User");
		List<Hit> hits = Manager.Client.hits;
		Assert.Equal(new[] { "screen", "event", "item", "social" }, hits.ConvertAll(h => h.type));
		Assert.Equal(new object[] { "Garage" }, hits[0].values);
		// An event with no label or value is sent with an empty label and -1.
		Assert.Equal(new object[] { "Shop", "Buy", "", -1 }, hits[1].values);
		Assert.Equal(new object[] { "order1", "Car", "cars", 1.5f }, hits[2].values);
		Assert.Equal(new object[] { "Like", "Facebook", "User" }, hits[3].values);
	}

	// The menu's Facebook panel with the managers it calls.
	static SocialButtons Social() {
		SocialButtons social = null;
		EngineHost.Build(() => {
			Make<AnalyticsManager>("Analytics");
			MsgManager msg = Make<MsgManager>("Msg");
			msg.msgPanel = Make("Panel", msg.gameObject);
			msg.msgText = Make<Text>("Text", msg.msgPanel);
			Make<FacebookManager>("Facebook");
			GameObject go = Make("Social");
			// This ClockManager times the invite wait; the invite test backdates it under
			// ClockStart_Social.
			go.AddComponent<ClockManager>();
			social = go.AddComponent<SocialButtons>();
			social.loginText = Make<Text>("Login", go);
			social.likeButton = Make("Like", go);
			social.inviteButton = Make("Invite", go);
			social.loginCoinsIcon = Make("LoginCoins", go);
			social.likeCoinsIcon = Make("LikeCoins", go);
		});
		EngineHost.Step();
		return social;
	}

	[Fact]
	public void Facebook_LoginPaysOnceAndLogoutHidesTheButtons() {
		SocialButtons social = Social();
		Assert.Equal("Login", social.loginText.text);
		Assert.False(social.likeButton.activeSelf);
		social.ButtonLogin();
		EngineHost.Step();
		Assert.Equal("Logout", social.loginText.text);
		Assert.True(social.likeButton.activeSelf && social.inviteButton.activeSelf);
		Assert.False(social.loginCoinsIcon.activeSelf);
		// The first login pays 500 and hides the login coin icon.
		Assert.Equal(500, GameManager.coins);
		social.ButtonLogin();
		EngineHost.Step();
		Assert.Equal("Login", social.loginText.text);
		Assert.False(social.likeButton.activeSelf || social.loginCoinsIcon.activeSelf);
		// Logging in again after a logout doesn't pay a second time.
		social.ButtonLogin();
		Assert.Equal(500, GameManager.coins);
		// Each hit records the button text at the click: Login, Logout, Login.
		Assert.Equal(new[] { "Login", "Logout", "Login" }, Manager.Client.hits.ConvertAll(h => (string)h.values[0]));
	}

	[Fact]
	public void Facebook_LikeOpensThePageAndPaysOnceLiked() {
		SocialButtons social = Social();
		social.ButtonLogin();
		social.ButtonLike();
		Assert.Equal("https://www.facebook.com/bralato/", EngineHost.LastOpenedUrl);
		// Before the page is liked, a second Like pays nothing beyond the login's 500.
		social.ButtonLike();
		Assert.Equal(500, GameManager.coins);
		Singleton<SPFacebook>.Instance.likedPages.Add("YOUR_FACEBOOK_PAGE_ID");
		// Once the page id is in likedPages, a Like and a frame pay 500 more, making 1000, and the
		// like icon hides.
		social.ButtonLike();
		EngineHost.Step();
		Assert.Equal(1000, GameManager.coins);
		Assert.False(social.likeCoinsIcon.activeSelf);
	}

	[Fact]
	public void Facebook_InvitePaysOncePerWait() {
		SocialButtons social = Social();
		social.ButtonLogin();
		social.ButtonInvite();
		// 500 for the login plus 500 for the first invite make 1000. The second invite is refused
		// with a message and sends no second request.
		social.ButtonInvite();
		Assert.Equal(1000, GameManager.coins);
		Assert.Equal("This option is not available now, try again later.", MsgManager.instance.msgText.text);
		Assert.Single(Singleton<SPFacebook>.Instance.sentRequests);
		// A day goes by: the clock's saved start moves back 25 hours.
		PlayerPrefs.SetString("ClockStart_Social", DateTime.Now.AddHours(-25).Ticks.ToString());
		EngineHost.Step();
		// After the 25-hour backdate, the third invite pays 500 more, making 1500.
		social.ButtonInvite();
		Assert.Equal(1500, GameManager.coins);
	}

	[Fact]
	public void Facebook_PostsGiftsAndPendingRequests() {
		Social();
		FacebookManager fb = FacebookManager.instance;
		SPFacebook sdk = Singleton<SPFacebook>.Instance;
		int posts = 0;
		FacebookManager.OnPost += () => posts++;
		// This post comes before Init and never reaches sdk.posts; only the two later ones do, and
		// OnPost fires twice.
		fb.Post("Logged out");
		fb.Init();
		fb.Post("Goal!");
		fb.PostScreenShot("My car");
		EngineHost.Step();
		Assert.Equal(new[] { "Goal!", "My car" }, sdk.posts);
		Assert.Equal(2, posts);
		fb.SendGift("Gift", "For you", "coins", "friend1");
		fb.AskGift("Help", "Send rings", "rings");
		Assert.Equal(new[] { FB_RequestActionType.SEND, FB_RequestActionType.ASKFOR }, sdk.sentRequests.ConvertAll(r => r.ActionType));
		Assert.Equal(new[] { "friend1" }, sdk.sentRequests[0].To);
		FB_AppRequest ask = new FB_AppRequest { ActionType = FB_RequestActionType.ASKFOR };
		sdk.AppRequests.AddRange(new[] { ask, new FB_AppRequest { ActionType = FB_RequestActionType.SEND }, new FB_AppRequest() });
		List<FB_AppRequest> asked = null;
		FacebookManager.OnLoadRequestsAskForGift += l => asked = l;
		// Only the ASKFOR request goes to OnLoadRequestsAskForGift, and requestsSendGift holds one
		// request.
		fb.LoadPendingGiftRequest();
		Assert.Equal(new[] { ask }, asked);
		Assert.Single(fb.requestsSendGift);
		int deleted = 0;
		FacebookManager.OnDeleteGiftRequest += () => deleted++;
		// Deleting fires OnDeleteGiftRequest once and empties requestsAskForGift.
		fb.DeleteGiftRequest(ask);
		Assert.Equal(1, deleted);
		Assert.Empty(fb.requestsAskForGift);
	}

	[Fact]
	public void Share_ScreenshotsGoToInstagramSystemAndWhatsApp() {
		EngineHost.RegisterScene("Menu", () => Make<InstagramManager>("Instagram"));
		EngineHost.OpenScene("Menu");
		EngineHost.Step();
		EngineHost.OpenScene("Menu"); // the kept manager's copy in the reloaded menu goes
		EngineHost.Step();
		InstagramManager instagram = InstagramManager.instance;
		ShareMediaManager share = Make<ShareMediaManager>("Share");
		int posts = 0;
		InstagramManager.OnPost += () => posts++;
		// Post(null) produces no post: only "Look" reaches Instagram, with its image, and OnPost
		// fires once.
		instagram.Post(null);
		instagram.PostScreenShot("Look");
		// System sharing records its second argument as the message, as "system Play" shows.
		share.ShareScreenShot("Car Football", "Play");
		share.WhatsappShareScreenShot("Join");
		EngineHost.Step();
		SharedItem post = Assert.Single(Singleton<SPInstagram>.Instance.posts);
		Assert.True(post.hasImage);
		Assert.Equal("Look", post.message);
		Assert.Equal(1, posts);
		Assert.Equal(new[] { "system Play", "whatsapp Join" }, SPShareUtility.shared.ConvertAll(s => s.target + " " + s.message));
		Assert.All(SPShareUtility.shared, s => Assert.True(s.hasImage));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void GameServices_SignInShowsTheButtonsAndReportsSkins() {
		SkinInfo skin = ScriptableObject.CreateInstance<SkinInfo>();
		skin.id = "s1";
		skin.achievementId = "ach_s1";
		skin.unlockedAtStart = true;
		ButtonServices buttons = null;
		EngineHost.Build(() => {
			Make<GameManager>("GameManager").skinsList = new List<SkinInfo> { skin };
			Make<UpdateGooglePlay>("UpdateGooglePlay");
			Make<GameServicesManager>("GameServices");
			buttons = Make<ButtonServices>("Buttons");
			buttons.achievementsButtton = Make("Achievements", buttons.gameObject);
			buttons.leaderboardsButton = Make("Leaderboards", buttons.gameObject);
		});
		// After one frame, sign-in shows both buttons, and the unlocked skin's achievement is
		// reported at 100.
		EngineHost.Step();
		UM_GameServiceManager gs = Singleton<UM_GameServiceManager>.Instance;
		Assert.True(buttons.achievementsButtton.activeSelf && buttons.leaderboardsButton.activeSelf);
		Assert.Equal(100f, gs.achievements["ach_s1"]);
		GameServicesManager.instance.SubmitScore("goals", 7);
		Assert.Contains("Score submitted, new player high score: 7", EngineHost.Logs);
		buttons.ButtonShowLeaderboards();
		Assert.Equal("leaderboards", gs.shownUI);
		// Signing out hides the buttons and saves ConnectGPAtStart as 0. Later score submissions
		// fail as not connected.
		buttons.ButtonLogInOut();
		EngineHost.Step();
		Assert.False(buttons.achievementsButtton.activeSelf || buttons.leaderboardsButton.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("ConnectGPAtStart", -1));
		GameServicesManager.instance.SubmitScore("goals", 9);
		Assert.Contains("Score submission failed: 1 / Player is not connected.", EngineHost.Logs);
	}

	// The sign-in panel, hidden and shown again, still hears the player sign out and keeps him out, after a restart too.
	[Fact]
	public void GameServices_SignOutHeardAfterThePanelShowsAgain() {
		GameObject panel = null;
		EngineHost.Build(() => {
			panel = Make("Panel");
			panel.AddComponent<UpdateGooglePlay>();
			Make<GameServicesManager>("GameServices");
		});
		EngineHost.Step();
		panel.SetActive(false);
		panel.SetActive(true);
		GameServicesManager.instance.Logout();
		panel.SetActive(false);
		panel.SetActive(true);
		Assert.Equal(UM_ConnectionState.DISCONNECTED, Singleton<UM_GameServiceManager>.Instance.ConnectionSate);
		Restart();
		EngineHost.Build(() => Make<GameServicesManager>("GameServices"));
		EngineHost.Step();
		Assert.Equal(UM_ConnectionState.DISCONNECTED, Singleton<UM_GameServiceManager>.Instance.ConnectionSate);
	}

	[Fact]
	public void Purchase_AnswersUnpaidUnlessGrantedAndFindsProducts() {
		UM_InAppProduct coins = new UM_InAppProduct { id = "coins_1000" };
		UM_InAppPurchaseManager.InAppProducts.Add(coins);
		Button buy = null;
		EngineHost.Build(() => {
			Make<AnalyticsManager>("Analytics");
			Make<InAppPurchaseManager>("InApp");
			buy = Make<Button>("Buy");
			buy.gameObject.AddComponent<PurchaseButton>().productId = "coins_1000";
		});
		List<string> results = new List<string>();
		InAppPurchaseManager.OnFinishedPurchase += (paid, id) => results.Add(id + " " + paid);
		// A purchase before the first frame gives no result.
		InAppPurchaseManager.instance.Purchase("coins_1000");
		Assert.Empty(results);
		EngineHost.Step();
		// After a step, the button's first purchase answers unpaid and the granted second one
		// answers paid.
		buy.onClick.Invoke();
		UM_InAppPurchaseManager.TestGrantNextPurchase("coins_1000");
		buy.onClick.Invoke();
		Assert.Equal(new[] { "coins_1000 False", "coins_1000 True" }, results);
		// Only the paid purchase sends an analytics hit.
		Assert.Equal("Purchased coins_1000", Assert.Single(Manager.Client.hits).values[1]);
		Assert.Same(coins, InAppPurchaseManager.instance.GetProductById("coins_1000"));
		Assert.Null(InAppPurchaseManager.instance.GetProductById("rings_50"));
	}

	[Fact]
	public void Notifications_CreateCancelOneAndCancelAll() {
		NotificationsManager.CreateNotification("slot1", "Booster ready", "Open it", 3600);
		NotificationsManager.CreateNotification("slot2", "Booster ready", "Open it", 7200);
		// Cancelling an id that was never created leaves both notifications.
		NotificationsManager.CancelNotification("slot3");
		Assert.Equal(2, Singleton<UM_NotificationController>.Instance.scheduled.Count);
		Restart();
		NotificationsManager.CreateNotification("slot3", "Booster ready", "Open it", 1800);
		NotificationsManager.CancelNotification("slot1");
		UM_NotificationController notifications = Singleton<UM_NotificationController>.Instance;
		// After Restart, slot1 is cancelled and slot2 and slot3 remain, in creation order.
		Assert.Equal(new[] { 7200, 1800 }, notifications.scheduled.Select(n => n.seconds));
		NotificationsManager.CancelAllNotifications();
		Assert.Empty(notifications.scheduled);
	}

	// The rate-me panel with five stars (the first on) and a panel that asks for it when it shows.
	static RateMeManager RateMe(out GameObject endPanel) {
		RateMeManager rate = null;
		GameObject shows = null;
		EngineHost.Build(() => {
			Make<AnalyticsManager>("Analytics");
			rate = Make<RateMeManager>("RateMe");
			rate.googlePlayUrl = "market://details?id=carfootball";
			rate.iOsUrl = "itms-apps://carfootball";
			rate.rateMePanel = Make("Panel", rate.gameObject);
			rate.rateMePanel.SetActive(false);
			rate.rateButton = Make<Button>("Rate", rate.rateMePanel);
			rate.laterButton = Make<Button>("Later", rate.rateMePanel);
			rate.starsToggles = new List<Toggle>();
			for (int i = 1; i <= 5; i++) {
				rate.starsToggles.Add(Make<Toggle>("Star" + i, rate.rateMePanel));
			}
			// The first star starts on.
			rate.starsToggles[0].isOn = true;
			shows = Make("EndPanel");
			shows.AddComponent<OnEnableShowRate>();
		});
		endPanel = shows;
		// One second of play runs before the test looks at the panel.
		EngineHost.Run(1f);
		return rate;
	}

	[Theory]
	[InlineData(4, RuntimePlatform.Android, "market://details?id=carfootball")]
	[InlineData(4, RuntimePlatform.IPhonePlayer, "itms-apps://carfootball")]
	[InlineData(2, RuntimePlatform.Android, null)]
	public void RateMe_ShownAfterItsWaitAndRatedWithStars(int stars, RuntimePlatform platform, string url) {
		EngineHost.Platform = platform;
		RateMeManager rate = RateMe(out GameObject endPanel);
		// Nothing shows at start. Enabling the end panel again asks for the prompt, which appears
		// after another second.
		Assert.False(rate.rateMePanel.activeSelf);
		endPanel.SetActive(false);
		endPanel.SetActive(true);
		EngineHost.Run(1f);
		Assert.True(rate.rateMePanel.activeSelf);
		Toggle star = rate.starsToggles[stars - 1];
		// A hover on the star's EventTrigger, with a Background child as pointerEnter, and then
		// the star turned on.
		star.GetComponent<EventTrigger>().OnPointerEnter(new PointerEventData(null) { pointerEnter = Make("Background", star.gameObject) });
		star.isOn = true;
		rate.rateButton.onClick.Invoke();
		Assert.False(rate.rateMePanel.activeSelf);
		// Four stars open the store URL for the platform, and two stars open nothing. Either way
		// one "Rate n" hit is sent and ShowRate won't bring the prompt back.
		Assert.Equal(url, EngineHost.LastOpenedUrl);
		Assert.Equal("Rate " + stars, Assert.Single(Manager.Client.hits).values[1]);
		rate.ShowRate();
		Assert.False(rate.rateMePanel.activeSelf);
	}

	[Fact]
	public void RateMe_LaterBringsThePromptBack() {
		RateMeManager rate = RateMe(out _);
		rate.ShowRate();
		rate.laterButton.onClick.Invoke();
		Assert.False(rate.rateMePanel.activeSelf);
		// Later hides the prompt and sends a "Later" hit, and a later ShowRate shows it again.
		Assert.Equal("Later", Assert.Single(Manager.Client.hits).values[1]);
		rate.ShowRate();
		Assert.True(rate.rateMePanel.activeSelf);
	}

	[Fact]
	public void Buttons_OpenPolicyAndMoreGamesAndGooglePlusPaysOnce() {
		Button policy = null;
		ButtonServices services = null;
		GPlusButton plus = null;
		EngineHost.Build(() => {
			policy = Make<Button>("Policy");
			policy.gameObject.AddComponent<PrivacyPolicyButton>();
			services = Make<ButtonServices>("Services");
			services.achievementsButtton = Make("Achievements", services.gameObject);
			services.leaderboardsButton = Make("Leaderboards", services.gameObject);
			RectTransform spot = Make("PlusSpot").AddComponent<RectTransform>();
			spot.position = new Vector3(100, 300, 0);
			plus = Make<GPlusButton>("GPlus");
			plus.referencePos = spot;
		});
		EngineHost.Step();
		// Both buttons open fixed URLs, checked through LastOpenedUrl.
		policy.onClick.Invoke();
		Assert.Equal("http://bralato.example/terms-and-privacy-policy/", EngineHost.LastOpenedUrl);
		services.ButtonMoreGames();
		Assert.Equal("https://play.google.com/store/apps/dev?id=0000000000000000000", EngineHost.LastOpenedUrl);
		int clicks = 0;
		GPlusButton.OnClickButton += () => clicks++;
		plus.Show();
		// The native button lives in the private field plusButton, which is read by reflection.
		AN_PlusButton native = (AN_PlusButton)typeof(GPlusButton).GetField("plusButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(plus);
		// x follows the reference's 100, while y is 420 where the reference sits at 300.
		Assert.Equal(new[] { 100, 420 }, new[] { native.x, native.y });
		native.Click();
		native.Click();
		// Two native clicks raise OnClickButton once.
		Assert.Equal(1, clicks);
		// Hiding and showing the button again must not log errors.
		plus.gameObject.SetActive(false);
		plus.gameObject.SetActive(true);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void Sheet_CellReadFromAUrlAndCached() {
		string file = Path.Combine(Application.persistentDataPath, "sheet.tsv");
		File.WriteAllText(file, "a\tb\nc\td");
		GoSheets sheets = Make<GoSheets>("Sheets");
		List<string> cells = new List<string>();
		Action<string, int, int, string> got = (url, column, row, cell) => cells.Add(cell);
		// Column first, then row, both from 1: column 1 of row 2 is "c".
		sheets.GetCell(FileUrl("sheet.tsv"), 1, 2, got);
		EngineHost.Step();
		File.WriteAllText(file, "x\ty\nz\tw");
		// The file has changed, but the cached copy still gives "b" for (2,1). Row 3 doesn't
		// exist, so (1,3) gives "".
		sheets.GetCell(FileUrl("sheet.tsv"), 2, 1, got);
		sheets.GetCell(FileUrl("sheet.tsv"), 1, 3, got);
		EngineHost.Step();
		sheets.ClearCache();
		// After ClearCache the file is read again, so (2,1) gives "y".
		sheets.GetCell(FileUrl("sheet.tsv"), 2, 1, got);
		EngineHost.Step();
		// A missing file gives "".
		sheets.GetCell(FileUrl("missing.tsv"), 1, 1, got);
		EngineHost.Step();
		Assert.Equal(new[] { "c", "b", "", "y", "" }, cells);
	}
}
