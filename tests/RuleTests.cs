/*
 * Checks game rules against saved games built key by key. Board writes a log-off stamp `away`
 * minutes back, plus flags that mark the tips and gift as already had, then adds the test's keys
 * and starts. Cookies lays 32 gold cookies at fixed spots so that pan falls and bonus drops are
 * predictable. Combo drops n cookies into the pan and waits for the combo to be scored.
 * Newest_Special_Type reads back the type of the last saved special. Tests that need time away
 * rewrite the stamp through PlayerPrefs before a resume or restart.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The rules, branches and error paths that play rests on, each driven where the player reaches it.
public class RuleTests
{
	// A returning player's saved game, last stamped `away` minutes ago (tips and the old players' gift already had), started.
	static Play Board(double away, params object[] saved)
	{
		// With `away` at 0 the game sees no time offline, so nothing regenerates on start.
		var play = new Play(Stamp("logoff_", DateTime.Now.AddMinutes(-away)).Concat(new object[] { "sqsnco_giveaway", 1, "got_triple-coin_once", 1 }).Concat(saved).ToArray());
		play.Start();
		return play;
	}

	static object[] Stamp(string prefix, DateTime t)
	{
		// Splits the local time into six int keys under the prefix. Tests use it for both the
		// logoff_ and popped_up_ stamps.
		return new object[] { prefix + "year", t.Year, prefix + "month", t.Month, prefix + "day", t.Day, prefix + "hour", t.Hour, prefix + "minute", t.Minute, prefix + "second", t.Second };
	}

	// A saved board of gold cookies: three of four at the side edges nearest the pan (what `fall` takes first), every
	// fourth in the middle at the back (what a bonus drop turns special), so drops never reach the pan.
	static object[] Cookies(params object[] more)
	{
		var keys = new List<object> { "saved_all_coins", 1, "s_nb_coins_saved", 32 };
		for (int i = 0; i < 32; i++)
			keys.AddRange(new object[] { "s_nbCoinx" + i, i % 4 == 3 ? 0.2f * (i / 4) - 0.7f : i % 2 * 2f - 1f, "s_nbCoiny" + i, 0.27f, "s_nbCoinz" + i, i % 4 == 3 ? 1f : -2.3f + 0.03f * i });
		return keys.Concat(more).ToArray();
	}

	/// <summary>
	/// The 1.2 s wait lets the combo finish scoring before any pref is read.
	/// </summary>
	static void Combo(Play play, int n) { play.Do("fall pan " + n, "wait 1.2"); }

	/// <summary>
	/// sp_coins_saved is the count of saved specials, so index count - 1 is the newest.
	/// </summary>
	static int Newest_Special_Type() { return Play.Int("s_sp_coin_type" + (Play.Int("sp_coins_saved") - 1)); }

	[Fact]
	public void Four_drops_fill_the_ring_a_fifth_is_refused_and_each_slot_frees_after_its_own_window()
	{
		using var play = Board(0);
		// Two drops, 2 s, then two more fill all four slots.
		play.Do("tap CONTINUE", "tap Floor", "tap Floor", "wait 2", "tap Floor", "tap Floor");
		Assert.Contains("max_coins_placed", play.Do("tap Floor"));
		// 1.2 s later the first two slots, now 3.2 s old, free one after the other. The later two
		// are still held.
		Assert.Contains("DROP_LIMIT_COUNT: 0 -> 1 -> 2", play.Do("wait 1.2"));
		Assert.DoesNotContain("max_coins_placed", play.Do("tap Floor", "tap Floor"));
		Assert.Contains("max_coins_placed", play.Do("tap Floor"));
		// Six drops were accepted: 50 - 6 = 44.
		Assert.Contains("TOTAL_COINS: 44", play.Do("show"));
	}

	[Fact]
	public void Combo_points_follow_the_increments_table_up_to_seven_and_the_donut_bonus_lowers_the_threshold()
	{
		// Requirement 80 after the first prize, less 6 at donut tier 1.
		using var play = Board(0, Cookies("got_prize_once", 1, "donuts_cbonus", 1, "special_drop_counter", 0));
		// Per the running sums below, a combo of 2 scores 23, a combo of 3 scores 40 and a combo
		// of 1 scores 11.
		Combo(play, 2);
		Combo(play, 3);
		Assert.Equal(0, Play.Int("special_drop_counter"));	// 23 + 40
		Combo(play, 1);
		Assert.Equal(1, Play.Int("special_drop_counter"));	// + 11 = 74
		Combo(play, 7);
		Assert.Equal(2, Play.Int("special_drop_counter"));	// a combo of 7 counts as 6: 81
	}

	[Fact]
	public void Bonus_drops_cycle_special_special_treat_and_the_first_treat_doubles_the_requirement()
	{
		using var play = Board(0, Cookies("got_prize_once", 0, "special_drop_counter", 0));
		Combo(play, 3);
		// 32 cookies less the 3 that fell, less 1 turned special, gives 28.
		Assert.Contains("board: 28 cookies, 1 special, 0 treats", play.Do("show"));
		Combo(play, 3);
		Assert.Contains("board: 24 cookies, 2 special, 0 treats", play.Do("show"));
		Combo(play, 3);
		// 24 less the 3 that fell gives 21. The treat takes no cookie from the board.
		Assert.Contains("board: 21 cookies, 2 special, 1 treats", play.Do("show"));
		Assert.Equal(1, Play.Int("got_prize_once"));
		Combo(play, 3);
		Assert.Equal(0, Play.Int("special_drop_counter"));	// 40 of 80
		Combo(play, 3);
		Assert.Equal(1, Play.Int("special_drop_counter"));
	}

	[Fact]
	public void Bonus_drops_turn_a_cookie_silver_when_four_other_specials_or_two_treats_are_in_play()
	{
		var saved = new List<object> { "special_drop_counter", 0, "sp_coins_saved", 5, "trinks_saved", 2 };
		for (int i = 0; i < 5; i++)
			saved.AddRange(new object[] { "s_sp_coin_type" + i, new[] { 1, 2, 3, 4, 4 }[i], "s_sp_coin_x" + i, 0.3f * i - 0.6f, "s_sp_coin_y" + i, 0.27f, "s_sp_coin_z" + i, 1.3f });
		for (int i = 0; i < 2; i++)
			saved.AddRange(new object[] { "s_trink_set" + i, 1, "s_trink_member" + i, i, "s_trink_pos_x" + i, i - 0.5f, "s_trink_pos_y" + i, 0.3f, "s_trink_pos_z" + i, 1.4f });
		using var play = Board(0, Cookies(saved.ToArray()));
		Combo(play, 3);
		Assert.NotEqual(4, Newest_Special_Type());	// silver ones do not count: a fourth other special
		// Each of the next two bonus drops is type 4. The counter reads 2 and then 0 after them.
		foreach (int counter in new[] { 2, 0 }) {
			Combo(play, 3);
			Assert.Equal((4, counter), (Newest_Special_Type(), Play.Int("special_drop_counter")));
		}
		// The 5 saved specials plus 3 new ones make 8. The 2 treats are unchanged.
		Assert.Contains("8 special, 2 treats", play.Do("show"));
	}

	[Fact]
	public void A_collections_tier_is_its_lowest_count_capped_at_six_and_drops_when_one_is_sold_out()
	{
		using var play = Board(0, "player_sugar", 50, "donuts_cbonus", 6, "collectable00", 7, "collectable01", 7, "collectable02", 7,
			"collectable03", 7, "collectable04", 7, "collectable05", 7, "collectable20", 3, "collectable21", 1, "collectable22", 2,
			"collectable23", 2, "collectable24", 2, "collectable25", 2);
		play.Do("tap CONTINUE", "tap PRIZES");
		// Every donut count is 7 and the tier is already 6, so one more copy unlocks nothing and
		// the tier stays at the cap.
		Assert.DoesNotContain("unlocked", play.Do("tap Donuts 1", "tap BUY", "tap YES", "wait 5"));
		Assert.Equal(6, Play.Int("donuts_cbonus"));
		// The pie counts are 3, 1, 2, 2, 2, 2. After a buy the tier is recomputed from the lowest
		// count, 1.
		Assert.Contains("Tier 1 of 6 unlocked!", play.Do("tap Pies 1", "tap BUY", "tap YES", "wait 5"));
		Assert.Equal(1, Play.Int("pies_cbonus"));
		// Selling the only Pies 2 leaves a count of 0, which drops the tier to 0.
		Assert.Contains("collection_relocked", play.Do("tap Pies 2", "tap SELL", "tap YES", "wait 1"));
		Assert.Equal(0, Play.Int("pies_cbonus"));
	}

	[Fact]
	public void The_sell_warning_shows_only_for_the_last_copy_in_a_set_with_every_item()
	{
		using var play = Board(0, "collectable10", 1, "collectable20", 3, "collectable21", 1, "collectable22", 1,
			"collectable23", 1, "collectable24", 1, "collectable25", 1);
		play.Do("tap CONTINUE", "tap PRIZES");
		// Pies 2 is a last copy in a pie set that holds every item, so the warning shows.
		Assert.Contains("+ SELLING_WILL_LOCK", play.Do("tap Pies 2", "tap SELL"));
		// Pies 1 has 3 copies, so no warning shows.
		Assert.DoesNotContain("+ SELLING_WILL_LOCK", play.Do("tap NO", "tap Pies 1", "tap SELL"));
		// Chocolates 1 is a last copy, but its set lacks other items, so no warning shows.
		Assert.DoesNotContain("+ SELLING_WILL_LOCK", play.Do("tap NO", "tap Chocolates 1", "tap SELL"));
	}

	[Fact]
	public void A_restart_rebuilds_the_level_and_threshold_that_levelling_reached()
	{
		// Each saved XP is one short of the shown value, so a single cookie in the pan crosses the
		// threshold.
		foreach (var (xp, level, shown) in new[] { (159, 4, "160/220"), (219, 5, "220/305") }) {
			using var play = Board(0, "current_xp", xp);
			play.Do("tap CONTINUE");
			Assert.Contains("-> " + shown, play.Do("fall pan 1", "wait 2"));
			play.Restart();
			Assert.Contains("current_level_display: " + level + "\n", play.Do("show all"));
			Assert.Contains("current_xp_display: " + shown + "\n", play.text);
		}
	}

	[Fact]
	public void Offline_regeneration_stops_at_the_limit_raised_by_level_on_start_and_on_resume()
	{
		// Level 6 raises the limit to 51; 100 minutes at 9 a cookie would give 11.
		using var play = Board(100, "current_xp", 305, "total_coins", 45);
		// 45 cookies plus 6 reaches the limit of 51, though 11 were earned.
		Assert.Contains("While offline,  / 6 Cookies regenerated!", play.text);
		// 51 cookies less three drops ends at 48.
		Assert.Contains("TOTAL_COINS: 49 -> 48", play.Do("tap CONTINUE", "tap Floor", "tap Floor", "tap Floor", "pause"));
		object[] away = Stamp("logoff_", DateTime.Now.AddMinutes(-100));
		// After the pause, the stamp is moved 100 minutes back, so the resume sees that much time
		// away.
		for (int i = 0; i < away.Length; i += 2) PlayerPrefs.SetInt((string)away[i], (int)away[i + 1]);
		// 48 + 3 = 51: regeneration is again capped at the limit.
		Assert.Contains("COINS_GAINED: While offline,  / 3 Cookies regenerated!", play.Do("resume", "wait 0.1"));
		Assert.Equal(51, Play.Int("total_coins"));
	}

	[Fact]
	public void Offline_time_counts_from_the_pause_not_from_the_start_of_the_session()
	{
		using var play = Board(0, "total_coins", 40);
		object[] session_start = Stamp("logoff_", DateTime.Now.AddMinutes(-100));
		// The stamp is set back before the pause, so the pause's own stamp replaces it.
		for (int i = 0; i < session_start.Length; i += 2) PlayerPrefs.SetInt((string)session_start[i], (int)session_start[i + 1]);
		Assert.Contains("notification scheduled in 5400s", play.Do("tap CONTINUE", "pause"));	// 10 cookies short, 9 minutes each
		Assert.DoesNotContain("Cookies regenerated", play.Do("resume", "wait 0.1"));
		Assert.Equal(40, Play.Int("total_coins"));
	}

	[Fact]
	public void Full_regeneration_time_wraps_past_midnight_and_reads_12_am_or_12_pm()
	{
		// At level 569 the limit is 163 cookies, 9 minutes each: up to 24h27m away. Cookies are saved so the game's time
		// lands in the hour after the next midnight, then after the next noon; none is shown when full.
		foreach (int hour in new[] { 0, 12, -1 }) {
			// The target is today's midnight or noon, or the next day's if that time has passed.
			DateTime now = DateTime.Now, target = now.Date.AddHours(hour);
			if (target <= now) target = target.AddDays(1);
			// Rounded up to whole 9-minute cookies, so the board fills within the 9 minutes after
			// the target. An hour of -1 means a full board.
			int minutes = hour < 0 ? 0 : (int)Math.Ceiling((target - now).TotalMinutes / 9) * 9;
			using var play = Board(0, "current_xp", 300000000, "total_coins", 163 - minutes / 9);
			Func<string> at = () => "You will have / 163 Cookies / at " + DateTime.Now.AddMinutes(minutes).ToString("h:mm tt", CultureInfo.InvariantCulture);
			// The expected text is built before and after the commands, since the clock's minute
			// may roll over between them.
			string before = at(), text = play.Do("tap CONTINUE", "key back", "show all"), after = at();
			string shown = Regex.Match(text, "FULL_REGEN: (.*)").Groups[1].Value;
			if (hour < 0) Assert.Equal("", shown);
			else Assert.Contains(shown, new[] { before, after });
			// The fill time falls within 8 minutes after 12 o'clock, so the hour must print as 12,
			// not 0.
			Assert.True(hour < 0 || shown.Contains("at 12:0"), shown);
		}
	}

	[Fact]
	public void The_cross_promotion_cooldown_resumes_after_a_restart_less_the_time_away()
	{
		// 150 s were left when the game stopped 100 s ago: the idle popup after 90 s is allowed, and starts 300 s more.
		using var play = Board(0, Stamp("popped_up_", DateTime.Now.AddSeconds(-100)).Concat(new object[] { "popped_up_time", 150 }).ToArray());
		// 91 s passes the 90 s idle wait.
		Assert.Contains("interstitial_ad", play.Do("wait 91"));
		play.Restart();
		// After the restart, the 300 s cooldown started by that popup must still block the next
		// 185 s.
		Assert.DoesNotContain("interstitial_ad", play.Do("wait 185"));
	}

	[Fact]
	public void Tapjoy_credits_only_the_increase_of_its_running_total_once()
	{
		using var play = Board(0);
		int coins = Play.Int("total_coins");
		try {
			TapjoyAndroid.test_award_points(30);
			// The game credits the rise in the running total: 30, then 45 - 30 = 15.
			Assert.Contains("+ 30 Free Cookies!", play.Do("pause", "resume", "wait 6"));
			TapjoyAndroid.test_award_points(15);
			Assert.Contains("+ 15 Free Cookies!", play.Do("pause", "resume", "wait 6"));
			Assert.Equal(coins + 45, Play.Int("total_coins"));
			play.Restart();
			// Restarting must not credit the same total again.
			Assert.DoesNotContain("Free Cookies", play.Do("wait 6"));
		}
		finally { TapjoyAndroid.test_award_points(-45); }	// the offer server keeps its total across launches: leave none for later tests
	}

	[Fact]
	public void A_saved_board_keeps_pieces_on_its_edges_and_drops_those_just_past_them()
	{
		float[][] spots = {
			new[] { -1.3f, 1, 0 }, new[] { 1.3f, 1, 0 }, new[] { 0, -0.5f, 0 }, new[] { 0, 1.5f, 0 }, new[] { 0, 0.27f, -2.4f }, new[] { 0, 0.27f, 1.6f },
			new[] { -1.31f, 1, 0 }, new[] { 1.31f, 1, 0 }, new[] { 0, -0.51f, 0 }, new[] { 0, 1.51f, 0 }, new[] { 0, 0.27f, -2.41f }, new[] { 0, 0.27f, 1.61f } };
		var saved = new List<object> { "saved_all_coins", 1, "s_nb_coins_saved", 12, "s_b_coins_saved", 1, "s_bCoinz0", 1.61f, "sp_coins_saved", 2,
			"s_sp_coin_type0", 1, "s_sp_coin_z0", -2.41f, "s_sp_coin_type1", 2, "s_sp_coin_z1", 1.6f };
		for (int i = 0; i < 12; i++) saved.AddRange(new object[] { "s_nbCoinx" + i, spots[i][0], "s_nbCoiny" + i, spots[i][1], "s_nbCoinz" + i, spots[i][2] });
		using var play = Board(0, saved.ToArray());
		// Of 12 saved gold cookies, the 6 on the edges remain.
		Assert.Contains("board: 6 cookies, 1 special, 0 treats", play.text);
	}

	[Fact]
	public void Number_formatting_and_cycling_prefs()
	{
		using var play = new Play();
		play.Start();
		// A comma goes between each group of three digits.
		Assert.Equal(new[] { "0", "999", "1,000", "12,345", "1,234,567" }, new[] { 0, 999, 1000, 12345, 1234567 }.Select(sTools.Add_Commas_To_Number));
		// Values are cut to two decimals, not rounded (3.459 gives 3.45). Values below 1 lose the
		// leading zero, and -1 gives ERROR.
		Assert.Equal(new[] { ".09", ".50", "3.45", "12.00", "ERROR" }, new[] { 0.09f, 0.5f, 3.459f, 12f, -1f }.Select(sTools.Truncate_Number_Two_Digits));
		// Starting from an unset pref, successive calls with 3 return 1, 2, 0, 1.
		Assert.Equal(new[] { 1, 2, 0, 1 }, Enumerable.Range(0, 4).Select(_ => sTools.Get_Next_Cycle_Pref("cycle", 3)));
	}
}
