/*
 * Tests that build a game from saved PlayerPrefs entries, passed to Play as alternating keys and
 * values, run scripted steps through Play.Do, and check the text each step reports along with the
 * prefs and static state that result. Logoff and Saved build the entries for a returning player
 * who logged off a chosen number of minutes ago. Shows checks that every expected fragment appears
 * in a step's output. Each test disposes its Play through using. Some tests change PlayerPrefs
 * partway through to steer the next step, such as a resume or a restart.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The board, as a player starts and plays the game.
public class BoardTests
{
	// The saved logoff time, `minutes_ago` before now, as TimeScript stamps it.
	static object[] Logoff(double minutes_ago)
	{
		// The time is local and split into whole-number fields, so 30.5 minutes moves the stamp
		// back 30 minutes and 30 seconds.
		DateTime t = DateTime.Now.AddMinutes(-minutes_ago);
		return new object[] { "logoff_year", t.Year, "logoff_month", t.Month, "logoff_day", t.Day, "logoff_hour", t.Hour,
			"logoff_minute", t.Minute, "logoff_second", t.Second };
	}

	// A returning player's saved game: logged off `minutes_ago`, the snowflake gift and the triple-combo tip behind them.
	static object[] Saved(double minutes_ago, params object[] more)
	{
		// The two flags follow the logoff stamp as key and value pairs set to 1, and any extra
		// pairs are appended after them.
		var saved = new List<object>(Logoff(minutes_ago)) { "sqsnco_giveaway", 1, "got_triple-coin_once", 1 };
		saved.AddRange(more);
		return saved.ToArray();
	}

	static void Shows(string text, params string[] parts)
	{
		// It checks only that each substring is present, not their order, so one call can confirm
		// several changes anywhere in a step's output.
		foreach (string part in parts) Assert.Contains(part, text);
	}

	[Fact]
	public void Loading_restores_level_and_sugar_from_saved_xp_then_loads_main()
	{
		using var play = new Play("logoff_month", 1, "current_xp", 150, "player_sugar", 7);
		play.Start();
		Assert.Equal("Main", Engine.scene_name);
		// 150 xp lies between the thresholds of 100 and 160 that the later displays show, which
		// makes it level 3.
		Assert.Equal(3, Progression.current_level);
		Assert.Equal(7, Sugar.player_sugar);
		Assert.Contains("current_level_display: 3", play.Do("tap CONTINUE", "show"));
	}

	[Fact]
	public void Main_restores_the_saved_board_dropping_pieces_out_of_bounds_with_hud_counts_and_pit_edges()
	{
		// Pieces lie at (0, 0, 0) unless placed; a cookie, a special cookie and a treat lie outside the board.
		using var play = new Play(Saved(0, "saved_all_coins", 1, "total_coins", 30, "current_xp", 150, "player_sugar", 4,
			"s_nb_coins_saved", 2, "s_nbCoinx1", 5f, "s_b_coins_saved", 1,
			"sp_coins_saved", 2, "s_sp_coin_type0", 1, "s_sp_coin_type1", 3, "s_sp_coin_z1", -3f,
			"sugar_jars_saved", 1, "trinks_saved", 2, "s_trink_set1", 2, "s_trink_pos_z1", 5f));
		play.Start();
		// The save holds three cookies (two plus one box cookie), less the one at x 5. It holds
		// two specials, less the one at z -3, and two treats, less the one at z 5. That leaves 2,
		// 1 and 1, and 150 xp shows against the 160 threshold.
		Shows(play.Do("tap CONTINUE", "show"), "board: 2 cookies, 1 special, 1 treats, 1 sugar jars", "TOTAL_COINS: 30",
			"current_xp_display: 150/160", "MAIN_ICON_VALUE: 4");
		// At level 3 the left pit edge sits at -0.04, compared with -0.02 at level 2 in the
		// level-up test.
		Assert.Equal(-0.04f, State.machine_script.TRANS_PIT_COLLISION_LEFT.localPosition.x, 3);

		// A save with no saved_all_coins flag and no piece keys starts the board at 32 cookies and
		// nothing else.
		using var fresh = new Play(Saved(0));
		Assert.Contains("board: 32 cookies, 0 special, 0 treats, 0 sugar jars", fresh.Start());
	}

	[Fact]
	public void Welcome_back_shows_cookies_regenerated_offline_at_the_bonus_rate_on_start_and_on_resume()
	{
		using var play = new Play(Saved(30.5, "total_coins", 40, "chocolates_cbonus", 2));
		Shows(play.Start(), "screen: Welcome", "COINS_GAINED: While offline,  / 4 Cookies regenerated!",
			"OFFLINE_RATE: 7 Minutes", "ONLINE_RATE: 24 Seconds", "REGEN_LIMIT: Regeneration Limit = 50");
		// 30.5 minutes offline at one cookie per 7 minutes regenerates 4 whole cookies, so 40
		// becomes 44.
		Assert.Equal(44, Play.Int("total_coins"));
		Assert.Contains("screen: Welcome", play.Press_Off_Then_Lift_On("CONTINUE"));	// no press of its own
		Assert.Contains("+ PROMPT_WHY message", play.Do("tap WHY"));
		Assert.Contains("screen: Welcome -> HUD", play.Do("tap CONTINUE"));

		play.Do("pause");
		object[] logoff = Logoff(20.5);
		// The new stamp is written while the game is paused, one key and value pair per step of
		// two, so that resuming measures 20.5 minutes away.
		for (int i = 0; i < logoff.Length; i += 2) PlayerPrefs.SetInt((string)logoff[i], (int)logoff[i + 1]);
		Shows(play.Do("resume"), "screen: HUD -> Welcome", "2 Cookies regenerated!");
		// 20.5 minutes at 7 minutes per cookie gives 2, so 44 becomes 46.
		Assert.Equal(46, Play.Int("total_coins"));
	}

	[Fact]
	public void Tapping_the_board_drops_cookies_four_per_window_then_arrows_and_the_shop_prompt_when_out()
	{
		using var play = new Play(Saved(0, "total_coins", 5));
		play.Start();
		play.Do("tap CONTINUE");
		Shows(play.Do("tap Floor"), "board: 32 cookies, 0 special, 0 treats, 0 sugar jars -> 33 cookies", "TOTAL_COINS: 5 -> 4",
			"DROP_LIMIT_COUNT: 4 -> 3", "- TAP_HERE_LARGE");
		Shows(play.Do("tap Floor", "tap Floor", "tap Floor"), "TOTAL_COINS: 2 -> 1", "DROP_LIMIT_COUNT: 1 -> 0");
		// A fifth tap inside the same window is refused: it plays a sound and shows the arrows,
		// and the cookie count stays the same.
		string refused = play.Do("tap Floor");
		Shows(refused, "sound: max_coins_placed", "+ DOT_ARROWS_PARENT");
		Assert.DoesNotContain("TOTAL_COINS", refused);
		// After 3.6 seconds the drop limit has refilled, so a tap spends the last cookie.
		Shows(play.Do("wait 3.6", "tap Floor"), "DROP_LIMIT_COUNT: 0 -> ", "TOTAL_COINS: 1 -> 0");
		Shows(play.Do("tap Floor"), "sound: coin_side_drop", "+ NO_COINS_ARROWS_PARENT");
		// With no cookies left, the tap shows the no-cookies arrows, and 5 seconds later the shop
		// prompt appears.
		Assert.Contains("+ PROMPT_COIN_SHOP message", play.Do("wait 5"));
	}

	[Fact]
	public void Pieces_in_the_pan_pay_cookies_and_xp_combos_earn_a_drop_and_specials_treats_and_jars_take_effect()
	{
		// Front to back: three cookies, a blue (shower) cookie, a Donuts treat, a sugar jar; three box cookies behind.
		using var play = new Play(Saved(0, "saved_all_coins", 1, "s_nb_coins_saved", 3, "s_nbCoinz0", -2f, "s_nbCoinz1", -2f,
			"s_nbCoinz2", -2f, "s_b_coins_saved", 3, "sp_coins_saved", 1, "s_sp_coin_type0", 1, "s_sp_coin_z0", -1.5f,
			"trinks_saved", 1, "s_trink_pos_x0", 0f, "s_trink_pos_y0", 0.3f, "s_trink_pos_z0", -1f, "sugar_jars_saved", 1, "s_sjar_z0", -0.5f));
		play.Start();
		play.Do("tap CONTINUE");
		// total_coins is not saved, so the count starts at 50. The three front cookies pay one
		// cookie and one xp each, and landing together they show COMBO x3.
		Shows(play.Do("fall pan 3"), "TOTAL_COINS: 50 -> 53", "current_xp_display: 0/40 -> 3/40", "+ BONUS_MESSAGES[2]: [COMBO x3]");
		Shows(play.Do("wait 1.5"), "sound: create_special_coin", "-> 2 cookies, 2 special");
		// The blue cookie pays one cookie and two xp, and a second later the board holds 10
		// cookies.
		Shows(play.Do("fall pan", "wait 1"), "TOTAL_COINS: 53 -> 54", "3/40 -> 5/40", "+ BLUE_COIN_MESSAGE", "-> 10 cookies, 1 special");
		Shows(play.Do("fall pan"), "5/40 -> 10/40", "+ Prize Popup value: [PRIZE]", "0 treats");
		Assert.Equal(1, Play.Int("collectable00"));
		// The treat is worth 5 xp and records collectable00. The sugar jar adds 2 xp, and after 4
		// seconds the sugar goes from 1 to 2.
		Shows(play.Do("fall pan", "wait 4"), "10/40 -> 12/40", "0 sugar jars", "MAIN_ICON_VALUE: 1 -> 2");
		Assert.Equal(2, Play.Int("player_sugar"));
	}

	[Fact]
	public void Pieces_in_the_gutters_are_lost_with_a_message_unless_the_snowflake_bonus_saves_them()
	{
		// Front to back: a red cookie, then two Donuts treats.
		using var play = new Play(Saved(0, "saved_all_coins", 1, "s_b_coins_saved", 1, "sp_coins_saved", 1, "s_sp_coin_type0", 2,
			"s_sp_coin_z0", -2f, "trinks_saved", 2, "s_trink_member1", 1, "s_trink_pos_z0", -1.5f, "s_trink_pos_z1", -1f));
		play.Start();
		play.Do("tap CONTINUE");
		string lost = play.Do("fall left");
		Shows(lost, "sound: coin_side_drop", "+ GUTTER_COIN_MESSAGE", "-> 1 cookies, 0 special, 2 treats");
		Assert.DoesNotContain("TOTAL_COINS", lost);
		Shows(play.Do("fall right"), "- GUTTER_COIN_MESSAGE", "+ GUTTER_PRIZE_MESSAGE", "-> 1 cookies, 0 special, 1 treats");
		// The treat lost in the right gutter records no collectable.
		Assert.False(PlayerPrefs.HasKey("collectable00"));

		// With snowflakes_cbonus set before the restart, a left gutter fall plays the prize sound,
		// adds 5 xp and records collectable01 instead of being lost.
		PlayerPrefs.SetInt("snowflakes_cbonus", 1);
		play.Restart();
		Shows(play.Do("tap CONTINUE", "fall left"), "sound: prize_recieved", "0/40 -> 5/40", "-> 1 cookies, 0 special, 0 treats");
		Assert.Equal(1, Play.Int("collectable01"));
	}

	[Fact]
	public void Dropped_cookies_land_with_a_sound_the_pusher_strokes_and_saves_and_a_giant_cookie_landing_shakes_the_board()
	{
		// A red (giant cookie) cookie at the front, two box cookies and a treat.
		using var play = new Play(Saved(0, "saved_all_coins", 1, "s_b_coins_saved", 2, "sp_coins_saved", 1, "s_sp_coin_type0", 2,
			"s_sp_coin_z0", -2f, "trinks_saved", 1));
		play.Start();
		play.Do("tap CONTINUE");
		Assert.Contains("sound: new_coin_landing_", play.Do("tap Floor"));
		// The red special landing in the pan sets off the giant cookie falling, the vibration and
		// the landing sound, all within 2 seconds.
		Shows(play.Do("fall pan", "wait 2"), "sound: giant_coin_falling", "vibrate", "sound: giant_coin_landing");

		Transform plow = GameObject.Find("Plow").transform;
		float z = plow.position.z;
		// Clearing trinks_saved lets the later check see the periodic save write it back as 1, the
		// one treat on the board.
		PlayerPrefs.SetInt("trinks_saved", 0);
		play.Do("wait 1");
		Assert.NotEqual(z, plow.position.z);
		play.Do("wait 4");
		Assert.Equal(1, Play.Int("trinks_saved"));
	}

	// The clock as the full-regeneration message shows it.
	static string Clock(DateTime t)
	{
		// The hour is shown on a 12-hour clock with hour 0 as 12. For example, 13:05 gives "1:05
		// PM" and 00:07 gives "12:07 AM".
		return (t.Hour % 12 == 0 ? 12 : t.Hour % 12) + ":" + t.Minute.ToString("00") + (t.Hour < 12 ? " AM" : " PM");
	}

	[Fact]
	public void Online_a_cookie_regenerates_each_interval_with_a_countdown_and_full_time_until_the_limit()
	{
		using var play = new Play(Saved(0, "total_coins", 48));
		play.Start();
		Assert.Contains("REGEN_TIMER: (none) -> :30 -> :29", play.Do("tap CONTINUE"));
		// Both readings are taken nine minutes ahead, one before and one after the 30-second wait,
		// so the check still passes if the minute turns during the wait.
		DateTime before = DateTime.Now.AddMinutes(9);
		string first = play.Do("wait 30");
		Shows(first, "sound: coin_regenerating", "TOTAL_COINS: 48 -> 49", "+ FULL_REGEN: You will have / 50 Cookies / at ");
		Assert.True(first.Contains(Clock(before)) || first.Contains(Clock(DateTime.Now.AddMinutes(9))), first);
		Shows(play.Do("wait 30"), "TOTAL_COINS: 49 -> 50", "- FULL_REGEN", " -> (none)");
		// At the limit of 50 regeneration stops, the timer shows none, and another 30 seconds adds
		// no cookie.
		Assert.DoesNotContain("TOTAL_COINS", play.Do("wait 30"));
	}

	[Fact]
	public void Level_up_moves_xp_bar_and_threshold_shows_the_popup_gives_sugar_and_the_next_bonus_and_moves_pit_edges_in()
	{
		using var play = new Play(Saved(0, "current_xp", 99, "player_sugar", 1, "total_coins", 60));
		play.Start();
		play.Do("tap CONTINUE");
		Transform pit_edge = State.machine_script.TRANS_PIT_COLLISION_LEFT;
		Assert.Equal(-0.02f, pit_edge.localPosition.x, 3);
		Shows(play.Do("fall pan 2"), "current_level_display: 2 -> 3", "current_xp_display: 99/100 -> 101/160");
		// 101 xp is 1 of the 60 xp between 100 and 160, so the bar's x scale is 4.25 times 1/60.
		Assert.Equal(4.25f / 60, State.progression_script.OBJ_LEVEL_BAR_PROGRESS.localScale.x, 3);
		// Level 2's bonus is the cookie shower; the giant cookie comes next.
		Shows(play.Do("wait 2.5"), "+ LEVEL_UP: [LEVEL UP]", "MAIN_ICON_VALUE: 1 -> 2", "-> 38 cookies", "- SHOWER_COIN", "+ GIANT_COIN");
		Assert.Equal(2, Play.Int("player_sugar"));
		Assert.Equal(-0.04f, pit_edge.localPosition.x, 3);
		// After the level up both pit edges sit 0.04 from the centre, one on each side.
		Assert.Equal(0.04f, State.machine_script.TRANS_PIT_COLLISION_RIGHT.localPosition.x, 3);
	}
}
