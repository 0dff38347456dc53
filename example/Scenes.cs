// The scenes the game's scripts expect, built in code with blank placeholder art (the host plays Unity's part).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds the scenes for Engine.scene_builder: objects with colliders and text meshes at fixed
/// positions, wired into the game's components, with Fill giving every reference still empty a
/// placeholder. Menus sit side by side on x, where the host's Screen_Name reads the camera.
/// </summary>
public static class Scenes
{
	const BindingFlags ANY = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
	/// <summary>
	/// The index k also sets a collection's row, price and value in Collection_Object.
	/// </summary>
	public static readonly string[] COLLECTION_TYPES = { "Donuts", "Chocolates", "Pies", "Cupcakes", "Cheesecakes", "Cakes", "Snowflake Cookies" };
	// Lengths of the placeholder arrays, as their readers index them.
	static readonly Dictionary<string, int> ARRAY_LENGTHS = new Dictionary<string, int> {
		{ "A_COOKIE_JAR_TEXTURES", 6 }, { "TEXTURE_LOCK_AND_TIERS", 7 }, { "AD_TEXTURES", 5 }, { "TRANS_BONUS_MESSAGES", 6 },
	};
	// Placeholder art whose showing or moving the host reports: it carries a label.
	static readonly string[] LABELLED = {
		"OBJ_DOT_ARROWS_PARENT", "OBJ_NO_COINS_ARROWS_PARENT",
		"TRANS_BLUE_COIN_MESSAGE", "TRANS_RED_COIN_MESSAGE", "TRANS_SILVER_COIN_MESSAGE", "TRANS_TEAL_COIN_MESSAGE", "TRANS_BONUS_XP_MESSAGE",
		"OBJ_GIANT_COIN", "OBJ_SHOWER_COIN", "OBJ_WALL_COIN", "OBJ_BONUS_COIN", "OBJ_EXTRA_LIMIT_COIN", "TRANS_LEVEL_UP", "TRANS_PLUS_1_REGEN",
		"OBJ_REWARD_UNLOCKED", "OBJ_LINE_1_COLLECTION_BONUS", "BUTTON_OFF",
	};

	public static bool Build(string scene)
	{
		// Loading needs only a camera and the Loading component, its references filled with
		// blanks.
		if (scene == "Loading") {
			Camera_Object();
			Loading loading = Obj("Loading", null, 0, 0, 0).AddComponent<Loading>();
			Fill(loading, null);
			return true;
		}
		// Any other scene name returns false.
		if (scene != "Main") return false;

		Transform camera = Camera_Object();
		camera.position = new Vector3(-5, 0, -10);	// the game opens on the welcome screen; WelcomeScreen.Start sends a new player to the HUD
		// The screens a tap opens come first: their Update has run before Menus opens them, so they do not see that tap too.
		CollectionsManager collections = Obj("CollectionsManager", null, 5, 0, -4).AddComponent<CollectionsManager>();
		// Both panels wait at y -50, off screen, until moved up; the host treats a y within one
		// unit of 0 as open.
		InstantEffects effects = Obj("InstantEffects", null, 0, -50, -6).AddComponent<InstantEffects>();
		ResetBoard reset = Obj("ResetBoard", null, 0, -50, -6.5f).AddComponent<ResetBoard>();
		OptionsMenu options = Obj("OptionsMenu", null, -12.5f, 0, -5).AddComponent<OptionsMenu>();
		SpecialCookiesMenu special = Obj("SpecialCookiesMenu", null, -15, 0, -5).AddComponent<SpecialCookiesMenu>();
		ShopMenu shop = Obj("ShopMenu", null, -10, 0, -5).AddComponent<ShopMenu>();
		WelcomeScreen welcome = Obj("WelcomeScreen", null, -5, 0, -5).AddComponent<WelcomeScreen>();
		Transform managers = Obj("Managers", null, 0, -100, 0).transform;	// what has no look of its own
		Transform hud = Obj("HUD", null, 0, 0, -5).transform;
		Transform exit_screen = Obj("Exit", null, -7.5f, 0, -5).transform;
		Transform prizes = Obj("Prizes", null, 5, 0, -5).transform;

		// The board: the floor and the pusher take drops; triggers for the pan, the gutters, the landing area and the physics adjuster.
		GameObject floor = Box(Obj("Floor", null, 0, -0.25f, -0.4f), 2.5f, 0.5f, 4, false);
		GameObject plow = Box(Obj("Plow", null, 0, 0.1f, 1.6f), 2.5f, 0.2f, 0.3f, false);
		plow.AddComponent<Rigidbody>();
		plow.AddComponent<Plow>();
		// The host's fall command finds the pan and gutters by these names and spreads pieces
		// across their box widths.
		GameObject pan = Box(Obj("Pan_Player", null, 0, -0.9f, -2.7f), 2.6f, 0.6f, 0.6f, true);
		// Each gutter carries Pan_Carnie; the pan gets Pan_Player further down.
		Pan_Carnie left = Box(Obj("Left Gutter", null, -1.6f, 0.25f, -0.4f), 0.6f, 0.6f, 4, true).AddComponent<Pan_Carnie>();
		Pan_Carnie right = Box(Obj("Right Gutter", null, 1.6f, 0.25f, -0.4f), 0.6f, 0.6f, 4, true).AddComponent<Pan_Carnie>();
		Box(Obj("CoinLandingTrigger", null, 0, 0.95f, 1), 2.5f, 1.3f, 1, true).AddComponent<CoinLandingTrigger>();
		Box(Obj("PhysicsAdjuster", null, 0, 0.31f, -1.4f), 2.5f, 0.18f, 2, true).AddComponent<PhysicsAdjuster>();
		// Spawn points are positions only, with no renderer.
		Transform coin_spawn = Obj("Coin Spawn", null, -0.78f, 0.27f, -2, false).transform;
		Transform drop_spawn = Obj("Drop Spawn", null, 0, 0.3f, 0.9f, false).transform;

		// Objects under Managers get no renderer and sit at their parent's origin.
		Obj("Tools", managers, 0, 0, 0, false).AddComponents(typeof(State), typeof(InputTools), typeof(sTools), typeof(EPTools), typeof(GetChildComponent));
		Fill(Obj("Sound", managers, 0, 0, 0, false).AddComponent<Sound>(), null);
		Obj("TimeScript", managers, 0, 0, 0, false).AddComponent<TimeScript>();
		Obj("Flurry", managers, 0, 0, 0, false).AddComponent<Flurry>();
		Obj("CrossPromo", managers, 0, 0, 0, false).AddComponent<CrossPromo>();
		Obj("MenuButtonInput", managers, 0, 0, 0, false).AddComponent<MenuButtonInput>();
		Obj("BurstlyScript", managers, 0, 0, 0, false).AddComponent<BurstlyScript>();
		Fill(Obj("Machine", managers, 0, 0, 0, false).AddComponent<Machine>(), null);

		// Coins: the pool, the gold cookie and its box-collider variant, and one prefab per coin type.
		GameObject chip = Engine.Prefab(Obj("Chocolate Chip", null, 0, 0, 0));
		// Both regular golds have type 0, and the specials reuse the plain gold at index 0, so
		// each name's index in special_names is its m_coin_type, which the host's board summary
		// counts as special when non-zero.
		GameObject gold = Coin_Prefab("Gold Coin", 0, chip), gold_box = Coin_Prefab("Gold Coin (box)", 0, chip);
		string[] special_names = { "Gold Coin", "Blue Coin", "Red Coin", "Teal Coin", "Silver Coin", "Giant Coin", "XP Coin 15", "XP Coin 30", "XP Coin 50" };
		GameObject[] specials = new GameObject[9];
		for (int i = 0; i < 9; i++) specials[i] = i == 0 ? gold : Coin_Prefab(special_names[i], i, chip);
		Spawner spawner = Obj("Spawner", managers, 0, 0, 0, false).AddComponent<Spawner>();
		spawner.TRANS_COIN_SPAWN = coin_spawn;
		spawner.TRANS_GIANT_COIN_SPAWN = Obj("Giant Coin Spawn", null, 0, 0.8f, 1, false).transform;
		spawner.COIN_POOL = Obj("Coin Pool", null, 0, 0, 0, false).AddComponent<GameObjectPool>().transform;
		// One prefab fills both gold slots.
		spawner.PREFAB_GOLD_COIN_1 = spawner.PREFAB_GOLD_COIN_2 = gold;
		spawner.PREFAB_GOLD_COIN_W_BOX_1 = spawner.PREFAB_GOLD_COIN_W_BOX_2 = gold_box;
		spawner.A_REGULAR_COINS_PREFABS = new[] { gold, gold_box };
		spawner.A_SPECIAL_COIN_PREFABS = specials;

		GameObject jar = Box(Obj("Sugar Jar", null, 0, 0.3f, 0), 0.25f, 0.3f, 0.25f, false);
		// The Sugar_Jar tag is what the host's board summary counts as a jar.
		jar.tag = "Sugar_Jar";
		jar.AddComponent<Rigidbody>();
		jar.AddComponent<TurnOffConeFriction>();
		Sugar sugar = Obj("Sugar", managers, 0, 0, 0, false).AddComponent<Sugar>();
		sugar.PREFAB_SUGAR_JAR = Engine.Prefab(jar);
		sugar.TRANS_SUGAR_JAR_SPAWN = drop_spawn;

		// The HUD (camera x 0).
		Menus menus = Obj("Menus", managers, 0, 0, 0, false).AddComponent<Menus>();
		// Set finds the field by name on the type or a base, public or not.
		Set(menus, "TRANS_CAMERA", camera);
		// The ad space is a wide strip at the top of the HUD.
		menus.OBJ_AD_SPACE = Button("Ad_Space", hud, 0, 1.8f, 2.4f, 0.35f);
		menus.OBJ_AD_SPACE.AddComponent<RemoveMeBehavior>().freeOnly = true;
		// Each field name becomes a 0.5 by 0.25 button named without its prefix: OBJ_B_PRIZES
		// makes PRIZES at (0.85, 1.35) under the HUD.
		Buttons(menus, hud, ("OBJ_B_MENU", -0.85f, 1.35f), ("OBJ_B_TAP_JOY", -0.3f, 1.35f), ("OBJ_B_IAP_OPEN_SHOP", 0.3f, 1.35f),
			("OBJ_B_PRIZES", 0.85f, 1.35f), ("OBJ_B_OPEN_INSTANT_EFFECTS", 0.85f, -1.75f));
		Texts(menus, hud, ("OBJ_T_FULL_REGEN", 0, -1.3f));

		sGame game = Obj("sGame", managers, 0, 0, 0, false).AddComponent<sGame>();
		game.TRANS_COIN_SPAWNER = coin_spawn;
		game.OBJ_FLOOR_BUTTON = floor;
		game.OBJ_PLOW = plow;
		game.COIN_DROP_LOCATION_OBJECTS = new[] { floor, plow };
		game.S_TUTORIAL_POPUP = pan.AddComponent<TutorialPopup>();
		game.S_PROMPT_COIN_SHOP = Prompt("PROMPT_COIN_SHOP", hud);
		Texts(game, hud, ("TEXT_DROP_LIMIT_COUNT", -0.3f, -1.75f), ("TEXT_REGEN_TIMER", 0.3f, -1.75f));
		game.TRANS_HOLE_FILLERS = Label(Obj("HOLE_FILLERS", null, 0, 0.3f, 1.2f), "[CANDY CANE WALLS]").transform;
		// Fill comes after the explicit assignments, so only what they left empty gets
		// placeholders, placed under the HUD.
		Fill(game, hud);
		// The arrow parents made by Fill and the hole fillers start hidden.
		game.OBJ_DOT_ARROWS_PARENT.active = game.OBJ_NO_COINS_ARROWS_PARENT.active = game.TRANS_HOLE_FILLERS.gameObject.active = false;

		TutorialPopup tutorial = game.S_TUTORIAL_POPUP;
		tutorial.S_PROMPT_TRY_TAPPING = Prompt("PROMPT_TRY_TAPPING", hud);
		tutorial.S_PROMPT_DOUBLE_TRIPLE = Prompt("PROMPT_DOUBLE_TRIPLE", hud);
		tutorial.S_PROMPT_COIN_ATTACK = Prompt("PROMPT_COIN_ATTACK", hud);

		Pan_Player pan_player = pan.AddComponent<Pan_Player>();
		Texts(pan_player, hud, ("TEXT_TOTAL_COINS", -0.85f, -1.75f), ("TEXT_COIN_INCOME_POPUP", 0, 0.9f));
		pan_player.OBJ_POPUPS = Obj("POPUPS", hud, 0, 0, 0, false).transform;
		pan_player.CLONE_POPUP_PRIZE = Popup("Prize Popup", "[PRIZE]");
		pan_player.CLONE_POPUP_BONUS_COINS = Popup("Bonus Cookies Popup", "");
		pan_player.CLONE_POPUP_SUGAR = Popup("Sugar Popup", "");
		Fill(pan_player, hud);
		// The combo and coin messages wait at y -50 under the HUD, far below view.
		foreach (Transform message in pan_player.TRANS_BONUS_MESSAGES) message.localPosition = new Vector3(0, -50, 0);
		foreach (Transform message in new[] { pan_player.TRANS_BLUE_COIN_MESSAGE, pan_player.TRANS_RED_COIN_MESSAGE, pan_player.TRANS_SILVER_COIN_MESSAGE,
			pan_player.TRANS_TEAL_COIN_MESSAGE, pan_player.TRANS_BONUS_XP_MESSAGE }) message.localPosition = new Vector3(0, -50, 0);

		// Both gutters share one message object of each kind, so hiding them through left hides
		// both.
		left.OBJ_GUTTER_COIN_MESSAGE = right.OBJ_GUTTER_COIN_MESSAGE = Label(Obj("GUTTER_COIN_MESSAGE", hud, 0, 0.4f, 0), "[GUTTER COIN MESSAGE]");
		left.OBJ_GUTTER_PRIZE_MESSAGE = right.OBJ_GUTTER_PRIZE_MESSAGE = Label(Obj("GUTTER_PRIZE_MESSAGE", hud, 0, 0.4f, 0), "[GUTTER PRIZE MESSAGE]");
		left.OBJ_GUTTER_COIN_MESSAGE.active = left.OBJ_GUTTER_PRIZE_MESSAGE.active = false;

		Progression progression = Obj("Progression", hud, 0, 1.05f, 0, false).AddComponent<Progression>();
		Texts(progression, hud, ("current_level_display", -0.9f, 1.05f), ("current_xp_display", 0.2f, 1.05f));
		progression.coin_position = Obj("coin_position", progression.transform, 0.9f, 0, 0, false).transform;
		progression.S_PROMPT_LEVELING = Prompt("PROMPT_LEVELING", hud);
		// With no parent given, the placeholders go under the Progression object itself.
		Fill(progression, null);
		// Reward coins start 20 units up, out of view; the level-up and +1 popups start at a tenth
		// scale and hidden.
		foreach (Transform coin in new[] { progression.OBJ_GIANT_COIN, progression.OBJ_SHOWER_COIN, progression.OBJ_WALL_COIN,
			progression.OBJ_BONUS_COIN, progression.OBJ_EXTRA_LIMIT_COIN }) coin.localPosition = new Vector3(0, 20, 0);
		foreach (Transform popup in new[] { progression.TRANS_LEVEL_UP, progression.TRANS_PLUS_1_REGEN }) {
			popup.localScale = new Vector3(0.1f, 0.1f, 0.1f);
			popup.gameObject.active = false;
		}

		// Instant Effects and its locked message move in on y over the HUD, carrying their buttons.
		effects.TRANS_LOCKED_MESSAGE = Obj("InstantEffects Locked", null, 0, -50, -6).transform;
		// The HUD's open button is shared with Menus.
		effects.OBJ_B_OPEN_MENU = menus.OBJ_B_OPEN_INSTANT_EFFECTS;
		Buttons(effects, effects.transform, ("OBJ_B_CLOSE_MENU", 0.85f, 1.35f), ("OBJ_B_USE_CANDY_CANES", -0.6f, 0.5f),
			("OBJ_B_USE_GIANT_COOKIE", 0, 0.5f), ("OBJ_B_USE_COOKIE_SHOWER", 0.6f, 0.5f), ("OBJ_B_GO_TO_COOKIE_STORE", 0, -0.6f));
		Buttons(effects, effects.TRANS_LOCKED_MESSAGE, ("OBJ_B_CLOSE_LOCKED_MESSAGE", 0, -0.6f));
		// Their backdrops, behind the buttons and over the whole screen, catch the taps that would reach the board and the HUD.
		effects.OBJ_B_BOX_USE_EFFECTS = Box(Obj("BOX_USE_EFFECTS", effects.transform, 0, 2, 0.1f), 4.8f, 4, 0.05f, false);
		effects.OBJ_B_BOX_STORE = Box(Obj("BOX_STORE", effects.transform, 0, -2, 0.1f), 4.8f, 4, 0.05f, false);
		effects.OBJ_B_BOX_LOCKED = Box(Obj("BOX_LOCKED", effects.TRANS_LOCKED_MESSAGE, 0, 0, 0.1f), 4.8f, 8, 0.05f, false);
		Texts(effects, effects.TRANS_LOCKED_MESSAGE, ("OBJ_T_LOCKED_MESSAGE", 0, 0.3f));
		Texts(effects, hud, ("OBJ_T_MAIN_ICON_VALUE", 0.85f, -1.45f));
		Set(effects, "OBJ_T_LOCKED_TITLE", Label(Obj("LOCKED_TITLE", effects.TRANS_LOCKED_MESSAGE, 0, 0.8f, 0), "[LOCKED TITLE]"));
		Fill(effects, null);
		// TEXT_TITLE exists only after Fill, which made it a blank text mesh.
		effects.TEXT_TITLE.text = "Instant Effects";

		// Nothing in this version opens the reset panel; `send ResetBoard Show_Reset_Message true` does.
		Buttons(reset, reset.transform, ("OBJ_B_RESET_YES", -0.5f, 0), ("OBJ_B_RESET_NO", 0.5f, 0));
		Fill(reset, null);

		// The plugins' prefabs, named as Plugins and Menus look them up.
		Plugins plugins = Obj("Plugins", managers, 0, 0, 0, false).AddComponent<Plugins>();
		// Each plugin prefab is a renderer-less object at y -100 carrying the listed components.
		Set(plugins, "FLURRY_PREFAB", Plugin_Prefab("FlurryAgentManager", typeof(FlurryAgentManager)));
		Set(plugins, "ADMOB_PREFAB", Plugin_Prefab("AdMobAndroidManager", typeof(AdMobAndroidManager), typeof(AdMobScript)));
		Set(plugins, "CHARTBOOST_PREFAB", Plugin_Prefab("ChartBoostAndroidManager", typeof(ChartBoostAndroidManager), typeof(ChartBoost)));
		// PlayHaven and Tapjoy first hold their own manager prefab, then become prefabs
		// themselves, with Plugin_Prefab filling their other references.
		PlayHavenScript playhaven = Obj("PlayHaven", null, 0, -100, 0, false).AddComponent<PlayHavenScript>();
		playhaven.playHavenAndroid = Plugin_Prefab("PlayHavenManager", typeof(PlayHavenManager));
		Set(plugins, "PLAYHAVEN_PREFAB", Plugin_Prefab(playhaven.gameObject));
		TapjoyScript tapjoy = Obj("Tapjoy", null, 0, -100, 0, false).AddComponent<TapjoyScript>();
		tapjoy.android_manager = Plugin_Prefab("TapjoyAndroidManager", typeof(TapjoyAndroidManager));
		Set(plugins, "TAPJOY_PREFAB", Plugin_Prefab(tapjoy.gameObject));
		// As a child of the camera, 4 units ahead along z, it stays in view on every menu; it
		// starts hidden.
		Set(plugins, "OBJ_T_NO_INTERNET", Label(Obj("NO_INTERNET", camera, 0, -0.9f, 4), "[NO INTERNET]"));
		Fill(plugins, null);
		// Get reads the field by name just as Set writes it.
		Get<GameObject>(plugins, "OBJ_T_NO_INTERNET").active = false;

		InAppPurchasing iap = Obj("InAppPurchasing", managers, 0, 0, 0, false).AddComponent<InAppPurchasing>();
		Texts(iap, camera, ("TEXT_COMMUNICATING", 0, 0.6f), ("TEXT_BOUGHT_COINS_MESSAGE", 0, 0.3f));
		// Text places them at the camera's own z; they move 4 units ahead like the no-internet
		// label.
		foreach (TextMesh text in new[] { iap.TEXT_COMMUNICATING, iap.TEXT_BOUGHT_COINS_MESSAGE }) text.transform.localPosition += new Vector3(0, 0, 4);
		Fill(iap, null);
		// Fill fills these OBJ_T_ fields with the objects of the TEXT_ meshes made above.
		iap.OBJ_T_COMMUNICATING.active = iap.OBJ_T_BOUGHT_COINS_MESSAGE.active = false;

		// Welcome (x -5) and exit (x -7.5) screens.
		Buttons(welcome, welcome.transform, ("OBJ_B_CONTINUE", 0, -1.2f), ("OBJ_B_WHY", 0.7f, -0.6f));
		welcome.S_PROMPT_WHY = Prompt("PROMPT_WHY", welcome.transform);
		Fill(welcome, null);

		// The No and Yes texts share their buttons' positions, so each label sits on its button.
		Buttons(menus, exit_screen, ("OBJ_B_NO_DONT_EXIT", -0.5f, 0), ("OBJ_B_YES_EXIT", 0.5f, 0), ("OBJ_B_EXIT_MORE_GAMES", 0, -1));
		Texts(menus, exit_screen, ("OBJ_T_NO_DONT_EXIT", -0.5f, 0), ("OBJ_T_YES_EXIT", 0.5f, 0));
		menus.OBJ_T_NO_DONT_EXIT.text = "No";
		menus.OBJ_T_YES_EXIT.text = "Yes";
		menus.OBJ_DARKENED_EXIT = Label(Obj("DARKENED_EXIT", exit_screen, 0, 0.6f, 0), "[DARKENED EXIT]");
		Buttons(menus, prizes, ("OBJ_B_BACK_TO_GAME", 0.85f, -1.8f));
		// Fill for menus runs only after every screen has placed its buttons, since they all land
		// on this one component.
		Fill(menus, null);
		menus.OBJ_DARKENED_EXIT.active = false;

		// Shop (x -10), options (x -12.5) and special cookies (x -15).
		Buttons(shop, shop.transform, ("OBJ_B_IAP_GET_50_COOKIES", -0.5f, 1.2f), ("OBJ_B_IAP_GET_300_COOKIES", 0.5f, 1.2f),
			("OBJ_B_IAP_GET_750_COOKIES", -0.5f, 0.6f), ("OBJ_B_IAP_GET_2000_COOKIES", 0.5f, 0.6f), ("OBJ_B_IAP_GET_50_SUGAR", -0.5f, 0),
			("OBJ_B_IAP_GET_300_SUGAR", 0.5f, 0), ("OBJ_B_BACK", 0, -1.5f));
		Fill(shop, null);
		Buttons(options, options.transform, ("OBJ_B_SOUND_ON_OFF", 0, 1), ("OBJ_B_NOTIFICATIONS", 0, 0.5f), ("OBJ_B_MORE_GAMES", 0, 0),
			("OBJ_B_SPECIAL_COINS", 0, -0.5f), ("OBJ_B_BACK", 0, -1.5f));
		Fill(options, null);
		// Shop, options and special cookies each get their own BACK button.
		Buttons(special, special.transform, ("OBJ_B_BACK", 0, -1.5f));
		Fill(special, null);

		// Prizes (x 5): seven collections of six items that scroll on y, and the fixed buying and selling panel.
		PrizesBuyingSelling trade = prizes.gameObject.AddComponent<PrizesBuyingSelling>();
		Buttons(trade, prizes, ("OBJ_B_BUY", -0.6f, -1.45f), ("OBJ_B_SELL", 0, -1.45f), ("OBJ_B_YES", -0.6f, -1.8f), ("OBJ_B_NO", 0, -1.8f));
		// CollectionsManager holds the same buy and sell buttons as the panel.
		collections.OBJ_B_BUY = trade.OBJ_B_BUY;
		collections.OBJ_B_SELL = trade.OBJ_B_SELL;
		collections.OBJ_T_SELLING_WILL_LOCK = trade.OBJ_T_SELL_WARNING = Label(Obj("SELLING_WILL_LOCK", prizes, 0, -0.9f, 0), "[SELLING WILL LOCK]");
		collections.TRANS_TRINKET_SPAWN = drop_spawn;
		collections.TRANS_SELECTED_SPAWN_POINT = Obj("SELECTED_SPAWN_POINT", prizes, 0.7f, 0.9f, 0, false).transform;
		collections.PREFAB_FX_NEW_TRINKET_SPARKLE = Engine.Prefab(Obj("Trinket Sparkle", null, 0, 0, 0));
		collections.PREFAB_FX_NEW_TRINKET_SPARKLE.AddComponent<ParticleEmitter>();
		collections.A_COLLECTION_SCRIPTS = new Collection[7];
		// One collection per COLLECTION_TYPES entry, as rows under the manager.
		for (int k = 0; k < 7; k++) collections.A_COLLECTION_SCRIPTS[k] = Collection_Object(k, collections.transform);
		collections.OBJ_UNLOCKED_TEXT_BACKGROUND = Obj("UNLOCKED_TEXT_BACKGROUND", prizes, 0, 0, 0);
		collections.TEXT_UNLOCKED = Text("UNLOCKED", collections.OBJ_UNLOCKED_TEXT_BACKGROUND.transform, 0, 0);	// shows and hides with its background
		// CollectionsManager's placeholders go under Prizes, at that screen's x.
		Fill(collections, prizes);
		Fill(trade, null);
		// Every public GameObject field of the panel starts hidden, including the buy and sell
		// buttons shared with CollectionsManager.
		foreach (FieldInfo field in typeof(PrizesBuyingSelling).GetFields())
			if (field.FieldType == typeof(GameObject)) ((GameObject)field.GetValue(trade)).active = false;
		foreach (GameObject shut in new[] { collections.OBJ_LINE_1_COLLECTION_BONUS, collections.OBJ_REWARD_UNLOCKED,
			collections.OBJ_UNLOCKED_TEXT_BACKGROUND, collections.TRANS_SELECTED_LOCK_BOX.gameObject }) shut.active = false;
		// The selection box is parked 100 units below its parent.
		collections.TRANS_SELECTION_BOX.localPosition = new Vector3(0, -100, 0);
		return true;
	}

	/// <summary>
	/// The MainCamera tag is what Camera.main finds; the start position is the HUD's x, and Build
	/// moves it to x -5 for Main.
	/// </summary>
	static Transform Camera_Object()
	{
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.transform.position = new Vector3(0, 0, -10);
		return camera.transform;
	}

	/// <summary>
	/// Row k starts at y 1.6 and drops 0.9 per row, with price 3 + k, value 10 + 5k and best-view y
	/// 0.9k - 1 clamped to 0..3: k 2, Pies, sits at y -0.2, costs 5, is worth 20, best y 0.8.
	/// </summary>
	static Collection Collection_Object(int k, Transform menu)
	{
		string type = COLLECTION_TYPES[k];
		Collection collection = Obj(type, menu, 0, 1.6f - 0.9f * k, 0, false).AddComponent<Collection>();
		collection.COLLECTION_TYPE = type;
		collection.TRINKET_BUY_PRICE = 3 + k;
		collection.TRINKET_VALUE = 10 + 5 * k;
		collection.BEST_VISIBILITY_POS_Y = Mathf.Clamp(0.9f * k - 1, 0, 3);
		collection.OBJ_T_TITLE = Label(Obj(type + " title", collection.transform, -0.6f, 0.05f, 0), type);
		collection.OBJ_LOCK = Box(Obj(type + " lock", collection.transform, 0.9f, 0.05f, 0), 0.3f, 0.3f, 0.1f, false);
		collection.OBJ_LOCK.tag = "Lock_Icon";
		collection.A_COLLECTABLE_OBJECTS = new GameObject[6];
		collection.A_COLLECTABLES_TEXT = new TextMesh[6];
		collection.A_TRINKET_PREFABS = new GameObject[6];
		for (int j = 0; j < 6; j++) {
			string name = type + " " + (j + 1);
			// Six items from x -1 to 1 in steps of 0.4, each with its count text 0.25 below.
			collection.A_COLLECTABLE_OBJECTS[j] = Box(Obj(name, collection.transform, -1 + 0.4f * j, -0.3f, 0), 0.3f, 0.3f, 0.1f, false);
			collection.A_COLLECTABLE_OBJECTS[j].tag = "Trinket";
			collection.A_COLLECTABLES_TEXT[j] = Text(name + " count", collection.transform, -1 + 0.4f * j, -0.55f);
			// Trinket prefabs carry a Rigidbody and the Trinket tag, which the host's board
			// summary counts as treats.
			GameObject trinket = Box(Obj(name + " trinket", null, 0, 0.3f, 0), 0.3f, 0.1f, 0.3f, false);
			trinket.tag = "Trinket";
			trinket.AddComponent<Rigidbody>();
			// The first and last collections' trinkets also get an art child under these names.
			if (k == 0) Obj("DonutArt", trinket.transform, 0, 0, 0, true);
			if (k == 6) Obj("snowflake_art", trinket.transform, 0, 0, 0, true);
			collection.A_TRINKET_PREFABS[j] = Engine.Prefab(trinket);
		}
		return collection;
	}

	/// <summary>
	/// A flat 0.35 by 0.05 box with a Rigidbody, the Coin script set to the given type, an emitter
	/// child and three chip children, made into a prefab.
	/// </summary>
	static GameObject Coin_Prefab(string name, int type, GameObject chip)
	{
		GameObject go = Box(Obj(name, null, 0, 0.27f, 0), 0.35f, 0.05f, 0.35f, false);
		go.AddComponent<Rigidbody>();
		Coin coin = go.AddComponent<Coin>();
		coin.m_coin_type = type;
		coin.EMITTER_FX = Obj("FX", go.transform, 0, 0, 0).AddComponent<ParticleEmitter>();
		coin.OBJ_CHOCOLATE_CHIP_PREFAB = chip;
		coin.chips = new GameObject[3];
		for (int i = 0; i < 3; i++) coin.chips[i] = Obj("Chip", go.transform, 0, 0, 0);
		return Engine.Prefab(go);
	}

	/// <summary>
	/// A prefab at a tenth scale whose number text starts as label; an empty label keeps it out of
	/// the host's snapshot until the game sets one.
	/// </summary>
	static GameObject Popup(string name, string label)
	{
		GameObject go = Obj(name, null, 0, -0.5f, -5);
		go.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
		FloatingPopup popup = go.AddComponent<FloatingPopup>();
		popup.EMMITER_SPARKLE = Obj("SPARKLE", go.transform, 0, 0, 0).AddComponent<ParticleEmitter>();
		popup.TEXT_NUMBER_VALUE = Text(name + " value", go.transform, 0, 0);
		popup.TEXT_NUMBER_VALUE.text = label;
		return Engine.Prefab(go);
	}

	/// <summary>
	/// A hidden placeholder at y -100 with no renderer, carrying the given components.
	/// </summary>
	static GameObject Plugin_Prefab(string name, params Type[] components)
	{
		GameObject go = Obj(name, null, 0, -100, 0, false);
		go.AddComponents(components);
		return Plugin_Prefab(go);
	}

	static GameObject Plugin_Prefab(GameObject go)
	{
		// Only PlayHavenScript and TapjoyScript get Fill; other plugin components keep their
		// fields as built.
		foreach (Type type in new[] { typeof(PlayHavenScript), typeof(TapjoyScript) }) if (go.GetComponent(type)) Fill(go.GetComponent(type), null);
		return Engine.Prefab(go);
	}

	// An arrow prompt: shown by Display, so its parts start hidden.
	static ArrowPrompt Prompt(string name, Transform parent)
	{
		GameObject go = Obj(name, parent, 0, 0.3f, -0.5f);
		ArrowPrompt prompt = go.AddComponent<ArrowPrompt>();
		prompt.OBJ_CIRCLE = Obj("CIRCLE", go.transform, 0, 0, 0);
		prompt.OBJ_ARROW = Obj("ARROW", Obj("ARROW_PIVOT", go.transform, 0, 0, 0).transform, 0, 0, 0);
		prompt.TEXT_MESSAGE = Text(name + " message", go.transform, 0, 0);
		// PROMPT_WHY, for example, reads '[PROMPT WHY]'.
		prompt.TEXT_MESSAGE.text = "[" + name.Replace('_', ' ') + "]";
		// TutorialBox shares the prompt's message object.
		go.AddComponent<TutorialBox>().OBJ_T_MESSAGE = prompt.TEXT_MESSAGE.gameObject;
		prompt.OBJ_CIRCLE.active = prompt.OBJ_ARROW.active = prompt.TEXT_MESSAGE.gameObject.active = false;
		return prompt;
	}

	/// <summary>
	/// Field throws ArgumentException when the owner has no field of that name.
	/// </summary>
	static void Buttons(Component owner, Transform parent, params (string field, float x, float y)[] buttons)
	{
		foreach (var b in buttons) Set(owner, b.field, Button(Short(b.field), parent, b.x, b.y, 0.5f, 0.25f));
	}

	static void Texts(Component owner, Transform parent, params (string field, float x, float y)[] texts)
	{
		foreach (var t in texts) {
			TextMesh text = Text(Short(t.field), parent, t.x, t.y);
			// The field gets the TextMesh or its game object, matching its declared type.
			Set(owner, t.field, Field(owner, t.field).FieldType == typeof(TextMesh) ? (object)text : text.gameObject);
		}
	}

	// Gives every serialized reference still empty a blank placeholder (under parent, or else under the owner).
	static void Fill(Component owner, Transform parent)
	{
		Transform under = parent ? parent : owner.transform;
		for (Type t = owner.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (FieldInfo field in t.GetFields(ANY | BindingFlags.DeclaredOnly)) {
				if (field.IsNotSerialized || !(field.IsPublic || field.IsDefined(typeof(SerializeField)))) continue;
				Type type = field.FieldType;
				if (type.IsArray && typeof(UnityEngine.Object).IsAssignableFrom(type.GetElementType())) {
					if (field.GetValue(owner) != null) continue;
					// The length comes from ARRAY_LENGTHS, which must list every such array field:
					// A_COOKIE_JAR_TEXTURES becomes six Textures named A_COOKIE_JAR_TEXTURES[0] to
					// [5].
					Array array = Array.CreateInstance(type.GetElementType(), ARRAY_LENGTHS[field.Name]);
					for (int i = 0; i < array.Length; i++) array.SetValue(Blank(type.GetElementType(), field.Name, i, under), i);
					field.SetValue(owner, array);
				}
				else if (typeof(UnityEngine.Object).IsAssignableFrom(type) && field.GetValue(owner) == null) {
					// OBJ_T_X pairs with a TEXT_X field: the twin is reused if set, else given a
					// blank mesh, and OBJ_T_X gets that mesh's object, as iap.OBJ_T_COMMUNICATING
					// gets the TEXT_COMMUNICATING mesh's.
					FieldInfo text_twin = field.Name.StartsWith("OBJ_T_") ? t.GetField("TEXT_" + field.Name.Substring(6), ANY) : null;
					if (text_twin != null) {
						if (text_twin.GetValue(owner) == null) text_twin.SetValue(owner, Blank(typeof(TextMesh), text_twin.Name, -1, under));
						field.SetValue(owner, ((TextMesh)text_twin.GetValue(owner)).gameObject);
					}
					else field.SetValue(owner, Blank(type, field.Name, -1, under));
				}
			}
	}

	/// <summary>
	/// Assets get only a name, PREFAB fields a prefab, and the rest an object under parent,
	/// labelled for OBJ_T_, LABELLED and TRANS_BONUS_MESSAGES fields, or carrying the wanted
	/// component, filled in turn if it is a script. Element 2 of TRANS_BONUS_MESSAGES reads '[COMBO
	/// x3]'.
	/// </summary>
	static object Blank(Type type, string field, int index, Transform parent)
	{
		string name = Short(field) + (index < 0 ? "" : "[" + index + "]");
		// An audio field named SFX_X gets the lowercase name x.
		if (type == typeof(AudioClip)) return new AudioClip { name = field.Replace("SFX_", "").ToLower() };
		if (type == typeof(Texture)) return new Texture { name = name };
		if (type == typeof(Material)) return new Material { name = name };
		if (field.Contains("PREFAB")) return Engine.Prefab(Obj(name, null, 0, 0, 0));
		GameObject go = Obj(name, parent, 0, 0, 0);
		if (type == typeof(GameObject) || type == typeof(Transform)) {
			if (field.StartsWith("OBJ_T_")) Label(go, "[" + Short(field).Replace('_', ' ') + "]");
			else if (Array.IndexOf(LABELLED, field) >= 0) Label(go, "[" + Short(field).Replace('_', ' ') + (index < 0 ? "" : " " + (index + 1)) + "]");
			else if (field == "TRANS_BONUS_MESSAGES") Label(go, "[COMBO x" + (index + 1) + "]");
			return type == typeof(Transform) ? (object)go.transform : go;
		}
		// Obj has just added this renderer.
		if (type == typeof(Renderer)) return go.renderer;
		if (typeof(MonoBehaviour).IsAssignableFrom(type)) {
			Component c = go.AddComponent(type);
			Fill(c, null);
			return c;
		}
		return go.AddComponent(type);
	}

	/// <summary>
	/// The first match wins, and OBJ_B_ and OBJ_T_ come before OBJ_, so OBJ_B_BACK gives BACK, not
	/// B_BACK.
	/// </summary>
	static string Short(string field)
	{
		foreach (string prefix in new[] { "OBJ_B_", "OBJ_T_", "OBJ_", "TEXT_", "TRANS_", "RENDERER_" })
			if (field.StartsWith(prefix)) return field.Substring(prefix.Length);
		return field;
	}

	/// <summary>
	/// The position is local to parent when one is given.
	/// </summary>
	static GameObject Obj(string name, Transform parent, float x, float y, float z, bool renderer = true)
	{
		GameObject go = new GameObject(name);
		if (renderer) go.AddComponent<Renderer>();
		if (parent) go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static GameObject Box(GameObject go, float w, float h, float d, bool trigger)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(w, h, d);
		box.isTrigger = trigger;
		return go;
	}

	static GameObject Button(string name, Transform parent, float x, float y, float w, float h)
	{
		return Box(Obj(name, parent, x, y, 0), w, h, 0.1f, false);
	}

	static TextMesh Text(string name, Transform parent, float x, float y)
	{
		TextMesh text = Obj(name, parent, x, y, 0).AddComponent<TextMesh>();
		// It starts empty, which the host's snapshot skips until the game writes text.
		text.text = "";
		return text;
	}

	/// <summary>
	/// An existing text mesh is reused.
	/// </summary>
	static GameObject Label(GameObject go, string text)
	{
		(go.GetComponent<TextMesh>() ?? go.AddComponent<TextMesh>()).text = text;
		return go;
	}

	static void AddComponents(this GameObject go, params Type[] types)
	{
		foreach (Type type in types) go.AddComponent(type);
	}

	/// <summary>
	/// Searches each type's own fields up to object, so inherited private fields are found; no
	/// match throws ArgumentException naming the type.
	/// </summary>
	static FieldInfo Field(object o, string name)
	{
		for (Type t = o.GetType(); t != null; t = t.BaseType) {
			FieldInfo f = t.GetField(name, ANY | BindingFlags.DeclaredOnly);
			if (f != null) return f;
		}
		throw new ArgumentException(o.GetType().Name + " has no field " + name);
	}

	static void Set(object o, string name, object value) { Field(o, name).SetValue(o, value); }
	static T Get<T>(object o, string name) { return (T)Field(o, name).GetValue(o); }
}
