/*
 * Checks the meta-game screens by building small scenes inside EngineHost.Build from World's Make
 * helpers, stepping frames, and asserting on UI texts, active flags and GameManager's static
 * totals. The static builders (Game, Item, Booster, Garage, Slot) put together the GameManager
 * asset lists, the message panel and each feature's components. The tests then press buttons by
 * invoking onClick directly and step a frame when a view refreshes per frame. Some tests call
 * Restart and rebuild the scene, then expect earlier choices and totals to still hold. Msg reads
 * the message panel only while it is active, so a null result means no message was shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Meta-game: currency labels, garage, boosters, shop, more coins/rings and booster slots.</summary>
public class MetaTests : World
{
	// The scene's GameManager with the assets, plus the analytics and message panel it calls. Call inside Build.
	static void Game(params ScriptableObject[] assets) {
		// Assets are sorted into GameManager's lists by type with OfType. One params array can
		// therefore mix cars, skins, trails and boosters, and an asset of any other type is left
		// out of every list.
		GameManager gm = Make<GameManager>("GameManager");
		gm.carsList = assets.OfType<CarInfo>().ToList();
		gm.skinsList = assets.OfType<SkinInfo>().ToList();
		gm.trailsList = assets.OfType<TrailInfo>().ToList();
		gm.boostersList = assets.OfType<BoosterInfo>().ToList();
		Make<AnalyticsManager>("Analytics");
		MsgManager msg = Make<MsgManager>("Msg");
		// The panel is a child of the message object and starts inactive, which lets Msg tell a
		// shown message from none.
		msg.msgPanel = Make("MsgPanel", msg.gameObject);
		msg.msgText = msg.msgPanel.AddComponent<Text>();
		msg.msgPanel.SetActive(false);
	}

	static string Msg() {
		// A null result stands for a hidden panel, so the Shop rows that expect a silent success
		// pass null as their message.
		return MsgManager.instance.msgPanel.activeSelf ? MsgManager.instance.msgText.text : null;
	}

	static T Item<T>(string id, bool unlocked, bool selected = false) where T : ItemInfo {
		T item = ScriptableObject.CreateInstance<T>();
		// The id doubles as the display name, so the garage name label can be compared against the
		// id.
		item.id = item.itemName = id;
		item.unlockedAtStart = unlocked;
		item.selectedAtStart = selected;
		return item;
	}

	static BoosterInfo Booster(int coins, int rings, int rolls) {
		BoosterInfo b = ScriptableObject.CreateInstance<BoosterInfo>();
		b.id = "b1";
		b.hours = 4;
		// Min and max are pinned equal so each amount can only be the given value, which lets the
		// tests expect exact totals.
		b.minCoins = b.maxCoins = coins;
		b.minRings = b.maxRings = rings;
		b.rolls = rolls;
		// Both rates are set to 100; the Booster theory's expected cards show both rolls landing
		// on the single car asset.
		b.carRate = b.skinRate = 100;
		return b;
	}

	static Button Btn(string name, GameObject parent) {
		Button b = Make<Button>(name, parent);
		// The Image goes on the button's own object; the MoreCoins test stores that Image and
		// reaches the Button back through GetComponent.
		b.gameObject.AddComponent<Image>();
		return b;
	}

	static Text Label<T>() where T : Component {
		// The object is named after the setter type, and the Text is added before T so it already
		// exists when T's component setup runs.
		GameObject go = Make(typeof(T).Name);
		Text text = go.AddComponent<Text>();
		go.AddComponent<T>();
		return text;
	}

	[Fact]
	public void Labels_ShowSavedTotalsAndFollowEveryChange() {
		GameManager.coins = 12;
		GameManager.rings = 3;
		// A negative total checks that the fans label keeps its sign.
		GameManager.fans = -4;
		Restart();
		Text coins = Label<CoinsSetter>(), rings = Label<RingsSetter>(), fans = Label<FansSetter>();
		Assert.Equal(new[] { "12", "3", "-4" }, new[] { coins.text, rings.text, fans.text });
		GameManager.coins += 8;
		GameManager.rings += 1;
		GameManager.fans += 10;
		// 12+8 is 20, 3+1 is 4 and -4+10 is 6, with no frame stepped, so the labels follow each
		// change as it happens.
		Assert.Equal(new[] { "20", "4", "6" }, new[] { coins.text, rings.text, fans.text });
		// Coins change while the label is inactive; after it is enabled again it must show 1 and
		// not the stale 20.
		coins.gameObject.SetActive(false);
		GameManager.coins = 1;
		coins.gameObject.SetActive(true);
		Assert.Equal("1", coins.text);
	}

	// Garage with one button per item (the locked overlay is the last child), after the first frame.
	static GarageItemButtonSetter[] Garage(params ItemInfo[] items) {
		List<GarageItemButtonSetter> buttons = new List<GarageItemButtonSetter>();
		EngineHost.Build(() => {
			Game(items);
			GameObject garage = Make<GarageItemsManager>("Garage").gameObject;
			foreach (ItemInfo item in items) {
				GarageItemButtonSetter b = Make<GarageItemButtonSetter>(item.id, garage);
				b.item = item;
				b.icon = b.gameObject.AddComponent<Image>();
				b.backIcon = Make<Image>("Back", b.gameObject);
				b.nameText = Make<Text>("Name", b.gameObject);
				b.selectBorder = Make("Border", b.gameObject);
				b.button = b.gameObject.AddComponent<Button>();
				// Locked is added after Back, Name and Border, so it is child index 3, which is
				// where the tests read it with GetChild(3).
				Make("Locked", b.gameObject);
				buttons.Add(b);
			}
		});
		// One step runs the first frame, so names, borders and visibility are set before the test
		// reads them.
		EngineHost.Step();
		return buttons.ToArray();
	}

	static ItemInfo[] GarageItems() {
		// carA is unlocked and selected at start, and carC is locked. The car field on each skin
		// and on the trail decides which car they show under.
		CarInfo carA = Item<CarInfo>("carA", true, true), carB = Item<CarInfo>("carB", true);
		SkinInfo skinA = Item<SkinInfo>("skinA", true), skinB = Item<SkinInfo>("skinB", true);
		TrailInfo trailB = Item<TrailInfo>("trailB", true);
		skinA.car = carA;
		skinB.car = carB;
		trailB.car = carB;
		// The tests index buttons by this order: 0 carA, 1 carB, 2 carC, 3 skinA, 4 skinB, 5
		// trailB.
		return new ItemInfo[] { carA, carB, Item<CarInfo>("carC", false), skinA, skinB, trailB };
	}

	static bool[] Shown(GarageItemButtonSetter[] buttons) {
		return buttons.Select(b => b.gameObject.activeSelf).ToArray();
	}

	static void Tab(int type) {
		// The asserts show type 0 as cars, 1 as skins and 2 as trails; the step lets the buttons
		// refresh their visibility.
		GarageItemsManager.instance.SetItemType(type);
		EngineHost.Step();
	}

	[Fact]
	public void Garage_ShowsItemsByTabAndCar_SelectsAndSaves() {
		GarageItemButtonSetter[] b = Garage(GarageItems());
		// The cars tab shows all three cars, locked carC included, and hides the skins and the
		// trail.
		Assert.Equal(new[] { true, true, true, false, false, false }, Shown(b));
		Assert.Equal("carA", b[0].nameText.text);
		Assert.True(b[0].selectBorder.activeSelf);
		// carC's Locked overlay is on because carC starts locked.
		Assert.True(b[2].transform.GetChild(3).gameObject.activeSelf);
		b[1].button.onClick.Invoke();
		Assert.False(b[0].selectBorder.activeSelf);
		Assert.True(b[1].selectBorder.activeSelf);
		Tab(1);
		// With carB selected, only skinB, whose car is carB, shows on the skins tab; skinA belongs
		// to carA and stays hidden.
		Assert.Equal(new[] { false, false, false, false, true, false }, Shown(b));
		b[4].button.onClick.Invoke();
		Tab(2);
		Assert.Equal(new[] { false, false, false, false, false, true }, Shown(b));
		b[5].button.onClick.Invoke();
		Assert.True(b[5].selectBorder.activeSelf);
		Assert.Empty(EngineHost.Errors);

		// The assets are rebuilt fresh after Restart, so carB's border and the selected skin and
		// trail can only come from saved choices.
		Restart();
		b = Garage(GarageItems());
		Assert.Equal(new[] { false, true, false }, b.Take(3).Select(x => x.selectBorder.activeSelf));
		Assert.Equal("skinB", GameManager.GetSelectedSkin().id);
		Assert.Equal("trailB", GameManager.GetSelectedTrail().id);
	}

	[Fact]
	public void Garage_LockedCarIgnoresClick_NewCarDropsSkinAndTrail() {
		GarageItemButtonSetter[] b = Garage(GarageItems());
		// Clicking the locked carC leaves carA selected and gives carC no border.
		b[2].button.onClick.Invoke();
		Assert.Equal("carA", GameManager.GetSelectedCar().id);
		Assert.False(b[2].selectBorder.activeSelf);
		b[1].button.onClick.Invoke();
		Tab(1);
		b[4].button.onClick.Invoke();
		Tab(2);
		b[5].button.onClick.Invoke();
		Tab(0);
		// Going back to carA clears the selected skin and trail, since both belong to carB.
		b[0].button.onClick.Invoke();
		Assert.Null(GameManager.GetSelectedSkin());
		Assert.Null(GameManager.GetSelectedTrail());
	}

	[Theory]
	[InlineData(100, 5, "CAR car,CAR car +250,COINS x100,GOLD RINGS x5")]
	[InlineData(0, 5, "CAR car,CAR car +250,GOLD RINGS x5")]
	[InlineData(100, 0, "CAR car,CAR car +250,COINS x100")]
	public void Booster_ShowsItsCards_UnlocksNewAndPaysRepeats(int coins, int rings, string cards) {
		// The car starts locked, so the first car card unlocks it and the second is the repeat
		// shown with +250.
		CarInfo car = Item<CarInfo>("car", false);
		BoosterInfo booster = Booster(coins, rings, 2);
		PackSetter pack = null;
		EngineHost.Build(() => {
			Game(car, booster);
			pack = Pack();
		});
		// While the cards are shown, opening hides the pack panel and the top panel.
		booster.OpenBooster();
		Assert.False(pack.packPanel.activeSelf);
		Assert.False(pack.topPanel.activeSelf);
		string[] expected = cards.Split(',');
		List<string> seen = new List<string>();
		// Exactly one card is active at a time and each click reveals the next, so Single throws
		// if none or several are active.
		foreach (string unused in expected) {
			CardSetter c = pack.cards.Single(x => x.gameObject.activeSelf);
			// Each card is read as type, info and an optional " +" repeat amount, so it compares
			// straight with a row such as "CAR car +250".
			seen.Add(c.typeText.text + " " + c.infoText.text + (c.repeated.activeSelf ? " +" + c.repeatedText.text : ""));
			c.button.onClick.Invoke();
		}
		Assert.Equal(expected, seen);
		// After the last click, every revealed card is active at once, one for each expected row.
		Assert.Equal(expected.Length, pack.cards.Count(x => x.gameObject.activeSelf));
		Assert.True(car.unlocked);
		// For the first row: 250 for the repeated car plus 100 coins gives 350. Rows with 0 coins
		// or 0 rings have no card for that currency.
		Assert.Equal(250 + coins, GameManager.coins);
		Assert.Equal(rings, GameManager.rings);
		// Clicking a card once all are revealed closes the pack view, brings back both panels and
		// shows a message that mentions the garage.
		pack.cards[0].button.onClick.Invoke();
		Assert.False(pack.openPackPanel.activeSelf);
		Assert.True(pack.packPanel.activeSelf && pack.topPanel.activeSelf);
		Assert.Contains("garage", Msg());
		Assert.Empty(EngineHost.Errors);
	}

	[Theory]
	[InlineData(false, 150, 57, 150, null)]
	[InlineData(true, 100, 107, 0, null)]
	[InlineData(false, 99, 99, 99, "Sorry but you do not have enough coins to buy this.")]
	[InlineData(true, 99, 99, 99, "Sorry but you do not have enough rings to buy this.")]
	public void Shop_BuysWithCoinsOrRings_RefusedWhenShort(bool inRings, int wallet, int coins, int rings, string msg) {
		ShopItemInfo item = ScriptableObject.CreateInstance<ShopItemInfo>();
		item.itemName = "Coins pack";
		item.coins = 7;
		item.price = 100;
		item.priceInRings = inRings;
		// Both wallets start equal, so each row shows which one is charged. Row one: 150-100+7 is
		// 57 coins, with rings still 150. Row two: 100-100 leaves 0 rings and 100+7 is 107 coins.
		// With 99, nothing changes.
		GameManager.coins = GameManager.rings = wallet;
		ShopItemSetter shop = null;
		EngineHost.Build(() => {
			Game();
			shop = Make<ShopItemSetter>("Item");
			GameObject go = shop.gameObject;
			shop.item = item;
			shop.nameText = Make<Text>("Name", go);
			shop.amountText = Make<Text>("Amount", go);
			shop.iconImage = go.AddComponent<Image>();
			shop.button = Btn("Buy", go);
			shop.buttonText = Make<Text>("Price", shop.button.gameObject);
			shop.buttonIcon = Make<Image>("Currency", shop.button.gameObject);
		});
		EngineHost.Step();
		Assert.Equal(new[] { "Coins pack", "7", "100" }, new[] { shop.nameText.text, shop.amountText.text, shop.buttonText.text });
		// The price icon's sprite name depends only on priceInRings.
		Assert.Equal(inRings ? "anillo" : "moneda", shop.buttonIcon.sprite.name);
		shop.button.onClick.Invoke();
		Assert.Equal(new[] { coins, rings }, new[] { GameManager.coins, GameManager.rings });
		Assert.Equal(msg, Msg());
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void MoreCoinsOrRings_VideoPays_TradeNeedsThePrice(bool hard) {
		// The panel is dynamic because it is either of two setter types, and both expose the same
		// field names.
		dynamic panel = null;
		GameManager.coins = GameManager.rings = 30;
		EngineHost.Build(() => {
			Game();
			// The ads manager sits on a child of the Adman object; the Adman component is then
			// added to that object after finding it by name.
			Make<UnityAdsManager>("UnityAds", Make("Adman"));
			GameObject.Find("Adman").AddComponent<Adman>();
			GameObject go = Make("MorePanel");
			panel = go.AddComponent(hard ? typeof(MoreHardCoinsSetter) : typeof(MoreCoinsSetter));
			panel.watchAmount = 50;
			panel.changeAmount = 500;
			panel.changePrice = 20;
			panel.watchAmountText = Make<Text>("WatchAmount", go);
			panel.watchButton = Btn("Watch", go).GetComponent<Image>();
			panel.changeAmountText = Make<Text>("ChangeAmount", go);
			panel.changeButton = Btn("Change", go).GetComponent<Image>();
			panel.changeButtonText = Make<Text>("ChangePrice", go);
		});
		EngineHost.Step();
		// The two kinds trade opposite ways: the plain panel gains coins and spends rings, and the
		// hard one gains rings and spends coins.
		Func<int> gained = () => hard ? GameManager.rings : GameManager.coins;
		Func<int> spent = () => hard ? GameManager.coins : GameManager.rings;
		string unit = hard ? " NOTES." : " COINS.";
		((Image)panel.watchButton).GetComponent<Button>().onClick.Invoke();
		// 30 plus a watch amount of 50 gives 80.
		Assert.Equal(80, gained());
		Assert.Equal("Congratulations, you have obtained 50" + unit, Msg());
		Button change = ((Image)panel.changeButton).GetComponent<Button>();
		change.onClick.Invoke();
		// 80+500 gives 580 gained, and 30-20 leaves 10 spent.
		Assert.Equal(new[] { 580, 10 }, new[] { gained(), spent() });
		Assert.Equal("Congratulations, you have obtained 500" + unit, Msg());
		// With 10 left, below the price of 20, the trade button shows its ButtonBad sprite, and
		// the next click changes neither total.
		Assert.Equal("ButtonBad", ((Image)panel.changeButton).sprite.name);
		change.onClick.Invoke();
		Assert.Equal(new[] { 580, 10 }, new[] { gained(), spent() });
	}

	// One booster slot as the menu holds it: clock, slot and its view on one object. Call inside Build.
	static SlotSetter Slot(string id) {
		// The object's name doubles as the slot id; the test backdates this slot under
		// "ClockStart_" plus that name.
		GameObject go = Make(id);
		go.AddComponent<ClockManager>();
		go.AddComponent<SlotManager>().slotId = id;
		SlotSetter s = go.AddComponent<SlotSetter>();
		s.slotImage = go.AddComponent<Image>();
		s.slotInfo = Make<Text>("Info", go);
		s.buttonIcon = Make<Image>("Icon", go);
		s.button = Btn("Button", go);
		s.buttonText = Make<Text>("Text", s.button.gameObject);
		return s;
	}

	[Fact]
	public void Slots_FillStartCountDownLockOthersClaimAndOpen() {
		// A booster with 10 coins, no rings and no rolls, which opens as a single coins card.
		BoosterInfo booster = Booster(10, 0, 0);
		SlotSetter s1 = null, s2 = null;
		HackGetBooster hack = null;
		PackSetter pack = null;
		EngineHost.Build(() => {
			Game(booster);
			pack = Pack();
			s1 = Slot("Slot1");
			s2 = Slot("Slot2");
			hack = Make<HackGetBooster>("Hack");
			hack.booster = booster;
			hack.getBooster = true;
		});
		EngineHost.Step();
		Assert.Equal("Empty Slot", s2.slotInfo.text);
		// After the first step s2 is still empty, so the flag is raised again and the second step
		// fills s2.
		hack.getBooster = true;
		EngineHost.Step();
		// The booster's 4 hours show as "4 hours" until the slot is started.
		Assert.Equal(new[] { "START", "4 hours", "START" }, new[] { s1.buttonText.text, s1.slotInfo.text, s2.buttonText.text });

		s1.button.onClick.Invoke();
		EngineHost.Step();
		// After one frame, a started 4-hour slot shows 3h 59m. The other slot turns LOCKED, and
		// one notification is scheduled 4*3600+1 = 14401 seconds ahead.
		Assert.Equal("3h 59m", s1.buttonText.text);
		Assert.Equal("LOCKED", s2.buttonText.text);
		Assert.Equal(4 * 3600 + 1, UM_NotificationController.Instance.scheduled.Single().seconds);
		s2.button.onClick.Invoke();
		EngineHost.Step();
		Assert.Equal("LOCKED", s2.buttonText.text);

		// Moving s1's clock start back 4 hours ends its wait, so s1 shows OPEN and s2 is free
		// again.
		PlayerPrefs.SetString("ClockStart_Slot1", DateTime.Now.AddHours(-4).Ticks.ToString());
		EngineHost.Step();
		Assert.Equal("OPEN", s1.buttonText.text);
		Assert.Equal("START", s2.buttonText.text);
		// s2 is started before s1 is opened. Afterwards s2 counts down, s1 is empty with its
		// button hidden, 10 coins are paid, and exactly one notification remains, at s2's 14401
		// seconds.
		s2.button.onClick.Invoke();
		s1.button.onClick.Invoke();
		EngineHost.Step();
		Assert.Equal("Empty Slot", s1.slotInfo.text);
		Assert.False(s1.button.gameObject.activeSelf);
		Assert.Equal("COINS", pack.cards[0].typeText.text);
		Assert.Equal(10, GameManager.coins);
		Assert.Equal("3h 59m", s2.buttonText.text);
		Assert.Equal(4 * 3600 + 1, UM_NotificationController.Instance.scheduled.Single().seconds);
		Assert.Empty(EngineHost.Errors);
	}
}
