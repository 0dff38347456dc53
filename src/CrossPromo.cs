/*
 * Decides when to show a full-screen ad or a more-games popup, triggered by 90 seconds without
 * touches, by a run of seconds with zero coins, or by 180 seconds after a resume with 200 or more
 * coins. Cooldowns block repeat popups: 300 seconds for the general kind and 40 seconds for the
 * zero-coins kind. The general cooldown's remaining seconds and the wall-clock time are saved to
 * PlayerPrefs on pause or quit, and Check_Time restores them on start or resume. Before an ad
 * opens, Expect_Pause sets a shared flag so the pause the ad causes is not treated as the player
 * leaving. A stored version number marks the first session, which blocks the coin-driven triggers
 * until the first unexpected pause.
 */
using System;
using Boo.Lang.Runtime;
using Boo.Lang;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using UnityScript.Lang;
[System.Serializable]
public class CrossPromo : MonoBehaviour
{
    /// <summary>
    /// Set when an interstitial request is sent. Cleared only by an unexpected pause. While true,
    /// both coin countdowns stop without showing anything.
    /// </summary>
    private bool m_displayed_popup;

    /// <summary>
    /// Loaded from the "made_purchase" key and set by Made_Purchase. When true, Show_Popup requests
    /// "more_games_1" content instead of an interstitial, and Failed_ChartBoost returns at once.
    /// </summary>
    private bool m_user_made_purchase;

    /// <summary>
    /// True when no version is stored or the stored one differs from m_current_version. Stays true
    /// until the first pause that Expect_Pause did not announce.
    /// </summary>
    private bool m_first_session;

    /// <summary>
    /// Keeps a second Zero_Coins_Popup_Count from counting alongside one that is already running.
    /// </summary>
    private bool m_checking_for_zero_coins;

    private bool m_high_coin_count_timer_ended;

    /// <summary>
    /// Guard so repeated resumes with many coins start only one 180-second wait.
    /// </summary>
    private bool m_high_coin_count_timer_running;

    /// <summary>
    /// Seconds counted by Start_Coin_Drop_Timer. Reset_Coin_Drop_Timer zeroes it from outside,
    /// which pushes the popup back by a full six seconds.
    /// </summary>
    private int m_coin_drop_timer;

    private bool m_loaded_version;

    /// <summary>
    /// Set in the constructor and compared exactly with the float stored under "Version".
    /// </summary>
    private float m_current_version;

    private float m_previous_version;

    /// <summary>
    /// Lets only one Expecting_Timeout loop run at a time.
    /// </summary>
    private bool m_pause_timeout_running;

    private int m_pause_expect_timer;

    /// <summary>
    /// Seconds left on the general 300-second cooldown. It counts down in 5-second steps and is
    /// persisted under "popped_up_time".
    /// </summary>
    private int m_popped_up_long_time_left;

    private bool m_popped_up_long_timer_running;

    /// <summary>
    /// Seconds left on the 40-second cooldown that follows a zero-coins popup. This value is not
    /// persisted.
    /// </summary>
    private int m_popped_up_zero_cookies_time_left;

    private bool m_popped_up_zero_cookies_timer_running;

    /// <summary>
    /// Time.time of the last touch, used by Update to detect 90 seconds of idling.
    /// </summary>
    private float m_last_input_time;

    public CrossPromo()
    {
        m_current_version = 1.50F;
    }

    public virtual void Awake()
    {
        // Runs first so m_first_session is settled before any coroutine or pause handler reads it.
        Load_Version();
        if (PlayerPrefs.HasKey("made_purchase"))
        {
            m_user_made_purchase = true;
        }
        State.promo_script = this;
        // When an interstitial fails to load, Failed_ChartBoost runs and falls back to the other
        // network.
        ChartBoostAndroidManager.didFailToLoadInterstitialEvent += new Action(this.Failed_ChartBoost);
        m_last_input_time = Time.time;
        // Resumes a general cooldown left over from a previous run, minus the real time that has
        // passed since.
        Check_Time();
    }

    public virtual bool Is_First_Session()
    {
        return m_first_session;
    }

    /// <summary>
    /// After 180 seconds this starts the six-second coin drop countdown. It exits at once during
    /// the first session or if a wait is already running.
    /// </summary>
    public virtual IEnumerator High_Coin_Count_Timer()
    {
        if (m_first_session)
        {
            yield break;
        }
        if (m_high_coin_count_timer_running)
        {
            yield break;
        }
        m_high_coin_count_timer_running = true;
        yield return new WaitForSeconds(180);
        m_high_coin_count_timer_ended = true;
        m_high_coin_count_timer_running = false;
        StartCoroutine_Auto(Start_Coin_Drop_Timer());
    }

    public virtual void Reset_Coin_Drop_Timer()
    {
        m_coin_drop_timer = 0;
    }

    /// <summary>
    /// Needs six one-second ticks to show a general popup. A tick where the camera's x is exactly
    /// -10 sets the count back to 1. For example, if that happens on tick 3, five more ticks are
    /// needed.
    /// </summary>
    public virtual IEnumerator Start_Coin_Drop_Timer()
    {
        m_coin_drop_timer = 0;
        while (m_coin_drop_timer < 6)
        {
            yield return new WaitForSeconds(1);
            if (m_displayed_popup)
            {
                yield break;
            }
            if (Camera.main.transform.position.x == (-10))
            {
                m_coin_drop_timer = 0;
            }
            m_coin_drop_timer = m_coin_drop_timer + 1;
        }
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            yield break;
        }
        Show_Popup(false);
    }

    /// <summary>
    /// Shows the zero-coins popup after seven one-second ticks in which the player has no coins. On
    /// a tick where the camera's x is not 0, the decrement and increment cancel, so only ticks with
    /// x at 0 count. Any coins or a displayed popup end the check early.
    /// </summary>
    public virtual IEnumerator Zero_Coins_Popup_Count()
    {
        if (m_checking_for_zero_coins)
        {
            yield break;
        }
        if (m_displayed_popup || m_first_session)
        {
            yield break;
        }
        m_checking_for_zero_coins = true;
        int zero_coin_check_count = 0;
        while (zero_coin_check_count < 7)
        {
            yield return new WaitForSeconds(1);
            if (State.player_coins > 0 || m_displayed_popup)
            {
                m_checking_for_zero_coins = false;
                yield break;
            }
            if (Camera.main.transform.position.x != 0)
            {
                zero_coin_check_count--;
            }
            zero_coin_check_count++;
        }
        m_checking_for_zero_coins = false;
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            yield break;
        }
        Show_Popup(true);
    }

    /// <summary>
    /// Returns early, in this order, if plugins are not ready, there is no network, or the cooldown
    /// for this kind is running. The cooldown starts before the ad is chosen, so it runs even when
    /// no network can show one. For purchasers the more-games request does not set
    /// m_displayed_popup.
    /// </summary>
    public virtual void Show_Popup(bool zero_coins_popup)
    {
        if (!State.plugins_initialized)
        {
            return;
        }
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return;
        }
        if (!zero_coins_popup)
        {
            if (m_popped_up_long_timer_running)
            {
                return;
            }
            Start_Popped_Up_Timer();
        }
        else
        {
            if (m_popped_up_zero_cookies_timer_running)
            {
                return;
            }
            StartCoroutine_Auto(Start_Popped_Up_Zero_Cookies_Timer());
        }
        // Announces the coming pause before any ad opens, so OnApplicationPause does not end the
        // session.
        Expect_Pause(true);
        if (m_user_made_purchase)
        {
            if (State.playhaven_supported)
            {
                PlayHavenManager.instance.ContentRequest("more_games_1");
            }
        }
        else
        {
            // The integer overload excludes the maximum, so this gives 0 or 1, which picks which
            // network to try first.
            int first_network = UnityEngine.Random.Range(0, 2);
            if (first_network == 0)
            {
                // ChartBoost is only used when both screen sides are under 1000 pixels. For
                // example, a 1080x1920 screen always falls through to the other network.
                if (Screen.width < 1000 && Screen.height < 1000)
                {
                    m_displayed_popup = true;
                    ChartBoostAndroid.showInterstitial(null);
                    return;
                }
                if (State.playhaven_supported)
                {
                    m_displayed_popup = true;
                    PlayHavenManager.instance.ContentRequest("interstitial_ad");
                    return;
                }
            }
            else
            {
                if (State.playhaven_supported)
                {
                    m_displayed_popup = true;
                    PlayHavenManager.instance.ContentRequest("interstitial_ad");
                    return;
                }
                if (Screen.width < 1000 && Screen.height < 1000)
                {
                    m_displayed_popup = true;
                    ChartBoostAndroid.showInterstitial(null);
                    return;
                }
            }
            // Neither network could be used, so the pause announcement is cleared right away.
            Expect_Pause(false);
            Debug.LogWarning("Phone does not support chartboost or playhaven");
        }
    }

    /// <summary>
    /// Event handler for a failed interstitial load. It requests the fallback interstitial, or
    /// clears the expected pause if none is available.
    /// </summary>
    public virtual void Failed_ChartBoost()
    {
        if (m_user_made_purchase)
        {
            return;
        }
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return;
        }
        Debug.Log("Chartboost interstitial failed to load");
        if (State.playhaven_supported)
        {
            PlayHavenManager.instance.ContentRequest("interstitial_ad");
            Expect_Pause(true);
        }
        else
        {
            Expect_Pause(false);
        }
    }

    /// <summary>
    /// Writes the version only after Load_Version has run. Otherwise it logs a warning and writes
    /// nothing.
    /// </summary>
    public virtual void Save_Version()
    {
        if (!m_loaded_version)
        {
            Debug.LogWarning("CrossPromo: attempting to save unloaded data");
        }
        else
        {
            PlayerPrefs.SetFloat("Version", m_current_version);
        }
    }

    /// <summary>
    /// For example, a stored 1.4 against the current 1.5 marks a first session. A missing key also
    /// does, and sets previous equal to current. The save at the end makes the next launch match
    /// unless the constant changes.
    /// </summary>
    public virtual void Load_Version()
    {
        if (PlayerPrefs.HasKey("Version"))
        {
            m_previous_version = PlayerPrefs.GetFloat("Version", m_current_version);
            Debug.Log("Version " + m_current_version);
            if (m_previous_version != m_current_version)
            {
                m_first_session = true;
                Debug.Log("Version Update (" + m_previous_version + "--->" + m_current_version + ")");
            }
        }
        else
        {
            m_first_session = true;
            Debug.Log("First Session With Version");
            m_previous_version = m_current_version;
        }
        m_loaded_version = true;
        Save_Version();
    }

    /// <summary>
    /// Stores the flag in the shared State. Passing true also starts a timeout that clears it.
    /// </summary>
    public virtual void Expect_Pause(bool expect)
    {
        State.m_expecting_pause = expect;
        if (expect)
        {
            StartCoroutine_Auto(Expecting_Timeout());
        }
    }

    /// <summary>
    /// Checks once per second for up to five seconds and stops early if something else clears the
    /// flag. Otherwise it clears the flag itself, so a later real pause ends the session. A call
    /// made while one loop is running returns at once and does not extend it.
    /// </summary>
    public virtual IEnumerator Expecting_Timeout()
    {
        this.m_pause_expect_timer = 0;
        if (m_pause_timeout_running)
        {
            yield break;
        }
        m_pause_timeout_running = true;
        int pause_expect_ticks = 0;
        while (pause_expect_ticks < 5)
        {
            yield return new WaitForSeconds(1);
            if (!State.m_expecting_pause)
            {
                m_pause_timeout_running = false;
                yield break;
            }
            pause_expect_ticks++;
        }
        m_pause_timeout_running = false;
        Expect_Pause(false);
    }

    public virtual void Made_Purchase()
    {
        m_user_made_purchase = true;
        PlayerPrefs.SetInt("made_purchase", 1);
    }

    /// <summary>
    /// On pause this saves the cooldown time. If the pause was not announced, it ends the first
    /// session, clears m_displayed_popup and, with 200 or more coins, starts the high-coin wait. On
    /// resume it resets the idle clock and restores the cooldown from the saved time.
    /// </summary>
    public virtual void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            Save_Time();
            if (!State.m_expecting_pause)
            {
                if (m_first_session)
                {
                    Debug.Log("First Session Ended");
                }
                m_first_session = false;
                m_displayed_popup = false;
                if (State.player_coins >= 200)
                {
                    StartCoroutine_Auto(High_Coin_Count_Timer());
                }
            }
            // Clearing the flag here means only the first pause after an ad counts as caused by
            // it.
            Expect_Pause(false);
        }
        else
        {
            m_last_input_time = Time.time;
            Check_Time();
        }
    }

    public virtual void OnApplicationQuit()
    {
        Save_Time();
    }

    /// <summary>
    /// Resets the general cooldown to 300 seconds unless it is already counting.
    /// </summary>
    public virtual void Start_Popped_Up_Timer()
    {
        if (m_popped_up_long_timer_running)
        {
            return;
        }
        m_popped_up_long_time_left = 300;
        StartCoroutine_Auto(Resume_Popped_Up_Timer());
    }

    /// <summary>
    /// Counts 40 seconds in eight 5-second steps. It also starts Resume_Popped_Up_Timer, which does
    /// nothing unless the general cooldown has time left.
    /// </summary>
    public virtual IEnumerator Start_Popped_Up_Zero_Cookies_Timer()
    {
        if (m_popped_up_zero_cookies_timer_running)
        {
            yield break;
        }
        m_popped_up_zero_cookies_time_left = 40;
        StartCoroutine_Auto(Resume_Popped_Up_Timer());
        m_popped_up_zero_cookies_timer_running = true;
        while (m_popped_up_zero_cookies_time_left > 0)
        {
            yield return new WaitForSeconds(5);
            m_popped_up_zero_cookies_time_left = m_popped_up_zero_cookies_time_left - 5;
        }
        if (m_popped_up_zero_cookies_time_left < 0)
        {
            m_popped_up_zero_cookies_time_left = 0;
        }
        m_popped_up_zero_cookies_timer_running = false;
    }

    /// <summary>
    /// Counts down in 5-second steps, so a full 300 takes sixty waits. It exits at once if nothing
    /// is left or it is already running.
    /// </summary>
    public virtual IEnumerator Resume_Popped_Up_Timer()
    {
        if (m_popped_up_long_time_left == 0)
        {
            yield break;
        }
        if (m_popped_up_long_timer_running)
        {
            yield break;
        }
        m_popped_up_long_timer_running = true;
        while (m_popped_up_long_time_left > 0)
        {
            yield return new WaitForSeconds(5);
            m_popped_up_long_time_left = m_popped_up_long_time_left - 5;
        }
        if (m_popped_up_long_time_left < 0)
        {
            m_popped_up_long_time_left = 0;
        }
        m_popped_up_long_timer_running = false;
    }

    /// <summary>
    /// Subtracts the real seconds passed from the saved remainder. With 200 saved and 150 seconds
    /// passed, 50 remain and the countdown resumes. With 400 seconds passed it drops to 0. If the
    /// clock went backwards the result can exceed 300, and then it is zeroed with a warning.
    /// </summary>
    public virtual void Check_Time()
    {
        m_popped_up_long_time_left = PlayerPrefs.GetInt("popped_up_time", 0);
        if (m_popped_up_long_time_left <= 0)
        {
            return;
        }
        int seconds_passed = (int)Get_Seconds_Passed();
        m_popped_up_long_time_left -= seconds_passed;
        if (m_popped_up_long_time_left >= 0)
        {
            if (m_popped_up_long_time_left > 300)
            {
                Debug.LogWarning("Warning, popped up time left was over max");
                m_popped_up_long_time_left = 0;
            }
            StartCoroutine_Auto(Resume_Popped_Up_Timer());
        }
        else
        {
            m_popped_up_long_time_left = 0;
        }
    }

    /// <summary>
    /// The remainder is always written, but the timestamp only when time is left, because
    /// Check_Time returns before reading it when the remainder is 0.
    /// </summary>
    public virtual void Save_Time()
    {
        DateTime dateTime = DateTime.Now;
        PlayerPrefs.SetInt("popped_up_time", m_popped_up_long_time_left);
        if (m_popped_up_long_time_left > 0)
        {
            PlayerPrefs.SetInt("popped_up_year", dateTime.Year);
            PlayerPrefs.SetInt("popped_up_month", dateTime.Month);
            PlayerPrefs.SetInt("popped_up_day", dateTime.Day);
            PlayerPrefs.SetInt("popped_up_hour", dateTime.Hour);
            PlayerPrefs.SetInt("popped_up_minute", dateTime.Minute);
            PlayerPrefs.SetInt("popped_up_second", dateTime.Second);
        }
    }

    /// <summary>
    /// Returns 0 if no timestamp was ever saved. Otherwise it rebuilds the saved local time, which
    /// has whole-second precision, and subtracts it from now. Check_Time truncates the result to an
    /// int.
    /// </summary>
    public virtual double Get_Seconds_Passed()
    {
        double result;
        if (!PlayerPrefs.HasKey("popped_up_month"))
        {
            result = 0;
        }
        else
        {
            DateTime dateTime = DateTime.Now;
            int year = PlayerPrefs.GetInt("popped_up_year", dateTime.Year);
            int month = PlayerPrefs.GetInt("popped_up_month", dateTime.Month);
            int day = PlayerPrefs.GetInt("popped_up_day", dateTime.Day);
            int hour = PlayerPrefs.GetInt("popped_up_hour", dateTime.Hour);
            int minute = PlayerPrefs.GetInt("popped_up_minute", dateTime.Minute);
            int second = PlayerPrefs.GetInt("popped_up_second", dateTime.Second);
            DateTime saved_time = new DateTime(year, month, day, hour, minute, second);
            result = (dateTime - saved_time).TotalSeconds;
        }
        return result;
    }

    /// <summary>
    /// Any touch resets the idle clock. After 90 untouched seconds it tries a general popup and
    /// resets the clock, whether or not a popup appeared, so the next try is 90 seconds later.
    /// </summary>
    public virtual void Update()
    {
        if (InputTools.Get_Touch_Count() > 0)
        {
            m_last_input_time = Time.time;
        }
        float idle_time = Time.time - m_last_input_time;
        if (!(idle_time < 90))
        {
            Show_Popup(false);
            m_last_input_time = Time.time;
        }
    }
}
