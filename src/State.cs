/*
 * Holds game-wide static state: references that other scripts register in their Awake (such as
 * SpecialCookiesMenu, Sugar and TimeScript), shared flags, and per-level bonus tables.
 * Set_All_Bonus_Indexes reads the saved bonus levels from preferences through sTools.Get_Pref into
 * the bonus index fields. Those indexes select entries in the bonus arrays, as
 * Get_Coin_Regen_Limit does for the regen limit. Each array has seven entries, so an index outside
 * 0 to 6 throws IndexOutOfRangeException when used. Because every member is static, every reader
 * sees the same values for as long as the process runs.
 */
using UnityEngine;

[System.Serializable]
public class State : MonoBehaviour
{
    static public int Silver_Coin_Index = 4;
    static public int Giant_Coin_Index = 5;
    static public TapjoyScript tapjoy_script;
    static public int player_coins;
    /// <summary>
    /// TutorialPopup restores Time.timeScale to this value after a tip has paused the game at time
    /// scale 0.
    /// </summary>
    static public float unpaused_game_speed = 1.0f;
    static public sGame game_script;
    static public Menus menus_script;
    static public Sound sound_script;
    static public Pan_Player pan_player_script;
    static public Spawner spawner_script;
    static public TimeScript time_script;
    static public CollectionsManager collections_manager_script;
    static public WelcomeScreen welcome_screen_script;
    static public Progression progression_script;
    static public Machine machine_script;
    static public InstantEffects instant_effects_script;
    static public Sugar sugar_script;
    static public PrizesBuyingSelling prizes_buysell_script;
    static public CrossPromo promo_script;
    /// <summary>
    /// SpecialCookiesMenu reads this every frame and does nothing with input until it is assigned.
    /// </summary>
    static public MenuButtonInput menu_button_input_script;
    static public ShopMenu shop_menu_script;
    static public OptionsMenu options_menu_script;
    static public SpecialCookiesMenu special_cookies_menu_script;
    static public Plugins plugins_script;
    static public ResetBoard reset_board_script;
    static public bool welcomed;
    static public int device_generation;
    /// <summary>
    /// When true, SpecialCookiesMenu.Update skips input; TutorialPopup.Update sets it back to false
    /// when it resumes play after a tip.
    /// </summary>
    static public bool paused;
    static public bool full_version;
    static public bool awaiting_ask_to_restore_response;
    static public InAppPurchasing IAP_script;
    static public bool testing_in_editor;
    static public int sound_is_on = 1;
    static public bool is_new_player;
    static public bool plugins_initialized;
    static public bool m_quitting_popup;
    static public bool m_expecting_pause;
    static public int coin_regen_bonus_index;
    static public int coin_walls_bonus_index;
    static public int special_coin_value_bonus_index;
    static public int bonus_xp_for_prizes_and_special_coins;
    static public int drop_frequency_bonus_index;
    static public int save_from_sides_bonus_index;
    static public int regen_limit_bonus_index;
    static public int coin_shower_bonus_index;
    /// <summary>
    /// Each bonus table below is read by a bonus level from 0 to 6; for example, entry 2 of this
    /// table is 24.
    /// </summary>
    static public int[] bonus_online_seconds_per_coin = new int[] {30, 25, 24, 23, 23, 22, 21};
    static public int[] bonus_offline_minutes_per_coin = new int[] {9, 8, 7, 6, 5, 5, 4};
    static public int[] bonus_barrier_duration = new int[] {20, 23, 24, 25, 26, 27, 28};
    static public int[] bonus_red_coin_value_increase = new int[] {0, 2, 3, 3, 3, 3, 4};
    static public int[] bonus_blue_coin_value_increase = new int[] {0, 2, 2, 3, 3, 3, 3};
    static public int[] bonus_lightblue_coin_value_increase = new int[] {0, 2, 2, 2, 2, 3, 3};
    static public int[] bonus_silver_coin_value_increase = new int[] {0, 1, 1, 1, 1, 2, 2};
    static public int[] bonus_giant_coin_value_increase = new int[] {0, 2, 3, 3, 4, 4, 5};
    static public int[] bonus_XP_coin_value_increase = new int[] {0, 1, 1, 1, 1, 1, 2};
    static public int[] bonus_special_drop_frequency_modifier = new int[] {0, 6, 8, 10, 12, 14, 16};
    static public int bonus_save_prize_from_side_chance = 1;
    /// <summary>
    /// These chances are floats, unlike the int tables; levels 0 and 1 both give 0.
    /// </summary>
    static public float[] bonus_save_coins_from_side_chance = new float[] {0, 0, 0.2f, 0.25f, 0.35f, 0.45f, 0.5f};
    static public int[] bonus_coin_regen_limit = new int[] {50, 55, 60, 65, 70, 75, 80};
    static public int[] bonus_coin_shower_amount = new int[] {8, 10, 11, 12, 13, 14, 15};
    static public int initial_bonuses_unlocked;
    static public bool adsFailedToLoad = true;
    static public bool playhaven_supported;

    static public  int Get_Coin_Regen_Limit()
    {
        // Adds Progression.extra_limit_increase to the table entry and casts the sum to int; for
        // example, level 0 with an extra of 5 gives 50 + 5 = 55.
        return ((int)(bonus_coin_regen_limit[regen_limit_bonus_index] + Progression.extra_limit_increase));
    }
    static public  void Set_Coin_Regeneration_Index()
    {
        // Each setter reads one saved level with default 0, so a player with nothing saved starts
        // every bonus at the first table entry.
        coin_regen_bonus_index = sTools.Get_Pref("chocolates_cbonus", 0);
    }
    static public  void Set_Current_Barrier_Duration_Index()
    {
        coin_walls_bonus_index = sTools.Get_Pref("pies_cbonus", 0);
    }
    static public  void Set_Current_Special_Coin_Value_Index()
    {
        special_coin_value_bonus_index = sTools.Get_Pref("cupcakes_cbonus", 0);
    }
    static public  void Set_Current_Drop_Frequency_Index()
    {
        drop_frequency_bonus_index = sTools.Get_Pref("donuts_cbonus", 0);
    }
    static public  void Set_Current_Chance_To_Save_Index()
    {
        save_from_sides_bonus_index = sTools.Get_Pref("snowflakes_cbonus", 0);
    }
    static public  void Set_Current_Coin_Regeneration_Index()
    {
        // Unlike the other setters, this one reads no preference and always sets the level to 0,
        // so Get_Coin_Regen_Limit starts from the first entry, 50.
        regen_limit_bonus_index = 0;
    }
    static public  void Set_Current_Coin_Shower_Index()
    {
        coin_shower_bonus_index = sTools.Get_Pref("cheesecakes_cbonus", 0);
    }
    static public  void Set_Current_XP_Bonus_Value()
    {
        // This stores the saved level directly in bonus_xp_for_prizes_and_special_coins rather
        // than in a field named as an index.
        bonus_xp_for_prizes_and_special_coins = sTools.Get_Pref("cakes_cbonus", 0);
    }
    static public  void Set_All_Bonus_Indexes()
    {
        Set_Coin_Regeneration_Index();
        Set_Current_Barrier_Duration_Index();
        Set_Current_Special_Coin_Value_Index();
        Set_Current_Drop_Frequency_Index();
        Set_Current_Chance_To_Save_Index();
        Set_Current_Coin_Regeneration_Index();
        Set_Current_Coin_Shower_Index();
        Set_Current_XP_Bonus_Value();
        // Counts how many of the eight levels are above 0; for example, saved levels of 2 for
        // chocolates and 1 for cakes, with all others 0, give 2. Since regen_limit_bonus_index is
        // always 0 here, at most seven can count.
        initial_bonuses_unlocked = 0;
        if (coin_regen_bonus_index > 0)
            initial_bonuses_unlocked++;
        if (coin_walls_bonus_index > 0)
            initial_bonuses_unlocked++;
        if (special_coin_value_bonus_index > 0)
            initial_bonuses_unlocked++;
        if (drop_frequency_bonus_index > 0)
            initial_bonuses_unlocked++;
        if (save_from_sides_bonus_index > 0)
            initial_bonuses_unlocked++;
        if (regen_limit_bonus_index > 0)
            initial_bonuses_unlocked++;
        if (coin_shower_bonus_index > 0)
            initial_bonuses_unlocked++;
        if (bonus_xp_for_prizes_and_special_coins > 0)
            initial_bonuses_unlocked++;
    }
    virtual public  void Main()
    {
    }
}
