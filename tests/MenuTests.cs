/*
 * Drives the whole game through the Play harness, which writes a throwaway saved game, starts the
 * host and sends it text commands such as tap, wait, fall, send, key, pause and quit. Each test
 * seeds saved keys in the Play constructor, calls Start, then issues commands in order and checks
 * the text each batch returns or prefs read back through Play.Int. Answers report screen changes
 * as "A -> B", value changes as "KEY: old -> new" and newly shown items with a leading "+". Board
 * pulls the board summary out of `show` so board states can be compared. Engine state, prefs and
 * the plugin test hooks are shared, so tests run one at a time.
 */
using System.Linq;
using Xunit;

// The menus, the app's life and the plugins, as a player sees them.
public class MenuTests
{
	// The board line of `show`, e.g. "32 cookies, 3 special, 1 treats, 0 sugar jars".
	static string Board(Play play)
	{
		// Takes the first line of show's output whose trimmed text starts with "board: " and cuts
		// that 7-character prefix. First throws when no such line exists, which fails the calling
		// test.
		return play.Do("show").Split('\n').First(l => l.Trim().StartsWith("board: ")).Trim().Substring(7);
	}

	[Fact]
	public void Instant_effects_locked_below_level_3_then_bought_with_sugar_until_short_then_to_the_shop()
	{
		// With 99 XP the player is below level 3, so the button opens the locked screen. A single
		// fall into the pan then adds enough XP to unlock it in place.
		using (var low = new Play("current_xp", 99)) {
			low.Start();
			Assert.Contains("HUD -> Instant Effects (locked)", low.Do("tap OPEN_INSTANT_EFFECTS"));
			Assert.Contains("until Level 3", low.text);
			Assert.Contains("Instant Effects (locked) -> Instant Effects", low.Do("fall pan 1"));	// reaching level 3 opens them
		}
		// With 150 XP and 20 sugar, the canes cost 9 (20 -> 11), the giant cookie 5 (11 -> 6) and
		// the shower 6 (6 -> 0), so the last cane purchase cannot be paid.
		using var play = new Play("current_xp", 150, "player_sugar", 20);
		play.Start();
		Assert.Contains("HUD -> Instant Effects\n", play.Do("tap OPEN_INSTANT_EFFECTS"));
		Assert.Contains("+ HOLE_FILLERS: [CANDY CANE WALLS]", play.Do("tap USE_CANDY_CANES"));
		Assert.Contains("MAIN_ICON_VALUE: 20 -> 11", play.text);
		// The wait lets the giant cookie land before Board reads it, which takes the board to 4
		// special.
		Assert.Contains("MAIN_ICON_VALUE: 11 -> 6", play.Do("tap OPEN_INSTANT_EFFECTS", "tap USE_GIANT_COOKIE", "wait 1.5"));
		Assert.Equal("32 cookies, 4 special, 1 treats, 0 sugar jars", Board(play));
		// The shower adds 8 cookies: the board goes from 32 to 40.
		Assert.Contains("MAIN_ICON_VALUE: 6 -> 0", play.Do("tap OPEN_INSTANT_EFFECTS", "tap USE_COOKIE_SHOWER", "wait 2"));
		Assert.Equal("40 cookies, 4 special, 1 treats, 0 sugar jars", Board(play));
		Assert.Contains("TITLE: Instant Effects -> Not Enough Sugar!", play.Do("tap OPEN_INSTANT_EFFECTS", "tap USE_CANDY_CANES"));
		Assert.Contains("Instant Effects -> Shop", play.Do("tap GO_TO_COOKIE_STORE"));
	}

	[Fact]
	public void Prizes_show_counts_buy_unlocks_a_tier_sell_warns_and_relocks_lock_shows_bonus_and_menu_scrolls()
	{
		// Saved keys collectable00 to collectable04 are Donuts 1 to 5, with Donuts 5 held twice
		// and Donuts 6 missing. Buying Donuts 6 completes the set.
		using var play = new Play("collectable00", 1, "collectable01", 1, "collectable02", 1, "collectable03", 1, "collectable04", 2, "player_sugar", 10);
		play.Start();
		Assert.Contains("+ Donuts 5 count: x2", play.Do("tap PRIZES"));
		Assert.Contains("+ SELL_FOR_VALUE: for 10", play.Do("tap Donuts 6"));
		Assert.Contains("+ SELL_FOR_BUY_FOR_LEFT: Buy for 3", play.Do("tap BUY"));
		Assert.Contains("Donuts 6 count: x0 -> x1", play.Do("tap YES"));
		Assert.Contains("+ UNLOCKED: Tier 1 of 6 unlocked!", play.Do("wait 4"));
		// 10 sugar less the price of 3 leaves 7.
		Assert.Equal(7, Play.Int("player_sugar"));
		Assert.Equal(1, Play.Int("donuts_cbonus"));
		Assert.Contains("+ SELLING_WILL_LOCK: [SELLING WILL LOCK]", play.Do("tap SELL"));
		Assert.Contains("Donuts 6 count: x1 -> x0", play.Do("tap YES", "wait 1"));
		Assert.Contains("sound: collection_relocked", play.text);
		// Selling for 10 on top of the 50 cookies a fresh game starts with gives 60.
		Assert.Equal(60, Play.Int("total_coins"));
		Assert.Equal(0, Play.Int("donuts_cbonus"));
		Assert.Contains("+ LINE_2_BONUS_MESSAGE: Special Cookies and Treats appear", play.Do("tap Donuts lock"));
		Assert.Contains("+ Cakes title: Cakes", play.Do("drag 300"));
	}

	[Fact]
	public void Shop_packs_go_through_billing_unpaid_is_cancelled_paid_is_credited_and_offline_needs_internet()
	{
		using var play = new Play();
		play.Start();
		Assert.Contains("HUD -> Shop", play.Do("tap IAP_OPEN_SHOP"));
		// The billing stub cancels the first request, and the screen shows Connecting until that
		// answer is handled.
		Assert.Contains("billing: purchase get_50_dozer_cookies: cancelled", play.Do("tap IAP_GET_50_COOKIES"));
		Assert.Contains("+ COMMUNICATING: Connecting", play.text);
		Assert.DoesNotContain("billing: purchase", play.Do("tap IAP_GET_50_COOKIES"));	// no second purchase while connecting
		Assert.Contains("->    Purchase Cancelled", play.Do("wait 1"));
		// The static hook reports a finished purchase as the billing service would. The credit
		// shows on the next command.
		IABAndroid.test_complete_purchase(InAppPurchasing.GET_50_Cookies);
		Assert.Contains("BOUGHT_COINS_MESSAGE: +50 Cookies!", play.Do("show"));
		// 50 starting cookies plus the 50-cookie pack.
		Assert.Equal(100, Play.Int("total_coins"));
		play.Do("tap IAP_GET_50_SUGAR");
		IABAndroid.test_complete_purchase(InAppPurchasing.GET_50_Sugars);
		Assert.Contains("BOUGHT_COINS_MESSAGE: +50 Sugar!", play.Do("show"));
		// A fresh game has 1 sugar, so the pack brings it to 51.
		Assert.Equal(51, Play.Int("player_sugar"));
		play.Do("net off");
		// With the network off, the shop refuses before any billing request is made.
		Assert.Contains("+ NO_INTERNET: [NO INTERNET]", play.Do("tap IAP_GET_300_COOKIES"));
		Assert.DoesNotContain("billing: purchase", play.text);
	}

	[Fact]
	public void Options_switch_sound_and_notifications_open_more_games_and_special_cookies_and_go_back()
	{
		using var play = new Play();
		play.Start();
		Assert.Contains("HUD -> Options", play.Do("tap MENU"));
		Assert.Contains("BUTTON_ON_OFF: On", play.Press_Off_Then_Lift_On("SOUND_ON_OFF"));	// no press of its own
		Assert.Contains("BUTTON_ON_OFF: On -> Off", play.Do("tap SOUND_ON_OFF"));
		Assert.Equal(0, Play.Int("sound_onoff"));
		Assert.Equal(UnityEngine.Color.white, UnityEngine.GameObject.Find("SOUND_ON_OFF").renderer.material.color);	// released, not left pressed
		Assert.Contains("notifications cancelled", play.Do("tap NOTIFICATIONS"));
		Assert.Equal(0, Play.Int("notifications_onoff"));
		Assert.Contains("playhaven: content more_games", play.Do("tap MORE_GAMES"));
		Assert.Contains("Options -> Special Cookies", play.Do("tap SPECIAL_COINS"));
		Assert.Contains("Special Cookies -> Options", play.Do("tap BACK"));
		Assert.Contains("Options -> HUD", play.Do("tap BACK"));
		// Sound is now off, so a drop and a fall into the pan print no sound lines.
		Assert.DoesNotContain("sound:", play.Do("tap Floor", "fall pan 2"));
		// With notifications off, quitting schedules nothing, unlike the 86400 s notification
		// scheduled on pause in a fresh game.
		Assert.DoesNotContain("notification scheduled", play.Do("quit"));
	}

	[Fact]
	public void Back_and_menu_keys_move_between_screens_and_exit_yes_shows_exit_content_then_quits()
	{
		using var play = new Play("Version", 1.5f);
		play.Start();
		// The back key on the HUD opens the exit prompt. The menu key opens Options, and back
		// returns from there.
		Assert.Contains("HUD -> Exit", play.Do("key back"));
		Assert.Contains("screen: Exit", play.Press_Off_Then_Lift_On("YES_EXIT"));	// no press of its own: no quit
		Assert.Contains("Exit -> HUD", play.Do("tap NO_DONT_EXIT"));
		Assert.Contains("HUD -> Options", play.Do("key menu"));
		Assert.Contains("Options -> HUD", play.Do("key back"));
		Assert.Contains("HUD -> Exit", play.Do("key back"));
		Assert.Contains("playhaven: content game_exit", play.Do("tap YES_EXIT"));
		Assert.Contains("the game quit", play.text);
	}

	[Fact]
	public void Pause_schedules_a_notification_and_ends_the_session_resume_starts_it_quit_keeps_board_cookies_and_xp()
	{
		using var play = new Play();
		play.Start();
		play.Do("tap Floor", "fall pan 3", "wait 2.5");	// cookies and XP are written within 2 s of a change
		string board = Board(play);
		// 86400 s is one day.
		Assert.Contains("notification scheduled in 86400s", play.Do("pause"));
		Assert.Contains("analytics: end session", play.text);
		Assert.Contains("analytics: start session", play.Do("resume"));
		// Restart quits, which makes the game save, then starts again from the same prefs file.
		// The board must therefore come back unchanged.
		play.Restart();
		Assert.Equal(board, Board(play));
		// 50 starting cookies, less 1 for the drop, plus the 3 that fell into the pan. The same 3
		// cookies show as 3 XP.
		Assert.Contains("TOTAL_COINS: 52", play.Do("tap CONTINUE", "show"));
		Assert.Contains("current_xp_display: 3/40", play.text);
	}

	[Fact]
	public void Plugins_start_when_the_network_comes_and_house_ads_rotate_and_open_the_store()
	{
		using var play = new Play();
		// Started offline, no ad plugin is set up, and offer buttons report no internet.
		Assert.DoesNotContain("admob", play.Start(false));
		Assert.Contains("+ NO_INTERNET: [NO INTERNET]", play.Do("tap TAP_JOY"));
		// Turning the network on starts the plugins within a second.
		Assert.Contains("admob: banner SmartBannerAd requested: no ad", play.Do("net on", "wait 1"));
		Assert.Contains("tapjoy: init", play.text);
		// Single fails when an answer holds no store link or more than one.
		string Url(string answer) => answer.Split('\n').Single(l => l.StartsWith("open url: https://store.example/apps/details?id="));
		// Waiting 100 s lets the house ad rotate, so the second tap opens a different app.
		string first = Url(play.Do("tap Ad_Space")), next = Url(play.Do("wait 100", "tap Ad_Space"));
		Assert.NotEqual(first, next);
	}

	[Fact]
	public void Cross_promo_pops_up_at_zero_cookies_and_when_idle_and_saves_its_cooldown()
	{
		// With 1 cookie saved, one drop leaves zero, and the popup follows within 8 s. A further
		// 90 s idle shows it again. After that, the cooldown blocks the next 90 s.
		using var play = new Play("Version", 1.5f, "total_coins", 1);
		play.Start();
		Assert.Contains("playhaven: content interstitial_ad", play.Do("tap Floor", "wait 8"));
		Assert.Contains("playhaven: content interstitial_ad", play.Do("wait 90"));
		Assert.DoesNotContain("interstitial", play.Do("wait 90"));
		play.Do("quit");
		// The remaining cooldown is saved on quit.
		Assert.InRange(Play.Int("popped_up_time"), 100, 300);
	}

	[Fact]
	public void Free_cookies_from_tapjoy_and_burstly_offers_are_credited_once()
	{
		using var play = new Play();
		play.Start();
		// These hooks raise the running point totals on the two offer servers. The game reads them
		// after a resume and credits them a few seconds later.
		TapjoyAndroid.test_award_points(30);
		BurstlyAndroid.test_award_points(20);
		try {
			Assert.Contains("+ 20 Free Cookies!", play.Do("pause", "resume", "wait 6"));
			Assert.Contains("+ 30 Free Cookies!", play.text);
			// 50 starting cookies plus 30 and 20.
			Assert.Equal(100, Play.Int("total_coins"));
			play.Do("wait 8");
			// The totals have not changed, so a second resume credits nothing.
			Assert.DoesNotContain("Free Cookies", play.Do("pause", "resume", "wait 6"));
			Assert.Equal(100, Play.Int("total_coins"));
		}
		finally { TapjoyAndroid.test_award_points(-30); }	// the offer server keeps its total across launches: leave none for later tests
	}

	[Fact]
	public void Sent_calls_grant_cookies_and_sugar_give_notification_sugar_and_open_the_reset_board_panel()
	{
		using var play = new Play();
		play.Start();
		// `send` delivers a named message to a named object, as a native plugin call would.
		Assert.Contains("TOTAL_COINS: 50 -> 100", play.Do("send Pan_Player Add_50_Coins"));
		Assert.Contains("MAIN_ICON_VALUE: 1 -> 51", play.Do("send Pan_Player Add_50_Sugar"));
		Assert.Contains("MAIN_ICON_VALUE: 51 -> 56", play.Do("send Sugar Notification_Sugar 5"));
		Assert.Contains("+ 5 Free Sugar!", play.text);
		Assert.Contains("HUD -> Reset Board", play.Do("send ResetBoard Show_Reset_Message true"));
		// A touch from empty space lifted on Yes is no press of Yes, whatever an earlier touch pressed.
		Assert.Contains("screen: Reset Board", play.Press_Off_Then_Lift_On("RESET_YES"));
		Assert.Contains("Reset Board -> HUD", play.Do("tap RESET_YES"));
		// Confirming the reset replaces the board with 29 cookies, no specials and one treat.
		Assert.Equal("29 cookies, 0 special, 1 treats, 0 sugar jars", Board(play));
	}
}
