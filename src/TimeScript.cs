/*
 * Measures time spent away from the game by stamping the local date and time in PlayerPrefs
 * whenever the app pauses or quits. Get_Minutes_Passed first computes the minutes since the
 * previous stamp through Determine_Minutes_Passed, then overwrites the stamp with the current
 * time, so each call measures from the call before it. A separate in-memory quit time lets callers
 * check whether more than 30 seconds have passed since Set_Quit_Time_Before_Exit_Interstitial.
 */
using UnityEngine;

[System.Serializable]
public class TimeScript : MonoBehaviour
{
    private System.DateTime m_quit_time = System.DateTime.Now;
    private int MAX_HOUR_DIFF = 24;

    virtual public void  Awake()
    {
        State.time_script = this;
    }

    virtual public void  Start()
    {
    }

    /// <summary>
    /// Stamps the logoff time as the game goes to the background or quits, so the time offline
    /// is counted from then.
    /// </summary>
    virtual public void  OnApplicationPause(bool paused)
    {
        if (paused) Get_Minutes_Passed();
    }

    virtual public void  OnApplicationQuit()
    {
        Get_Minutes_Passed();
    }

    virtual public int Get_Minutes_Passed(){
        System.DateTime now = System.DateTime.Now;
        // This must run before the stamp is rewritten, or the result would be about 0.
        int minutes = (int)Determine_Minutes_Passed(now);
        PlayerPrefs.SetInt("logoff_year", now.Year);
        PlayerPrefs.SetInt("logoff_month", now.Month);
        PlayerPrefs.SetInt("logoff_day", now.Day);
        PlayerPrefs.SetInt("logoff_hour", now.Hour);
        PlayerPrefs.SetInt("logoff_minute", now.Minute);
        PlayerPrefs.SetInt("logoff_second", now.Second);
        return minutes;
    }
    virtual public double Determine_Minutes_Passed(System.DateTime now){
        // With no stored stamp, as on a first run, the result is 0; any other key that is missing
        // falls back to the current time's field.
        if (!PlayerPrefs.HasKey("logoff_month"))
            return 0;
        int year = PlayerPrefs.GetInt("logoff_year", now.Year);
        int month = PlayerPrefs.GetInt("logoff_month", now.Month);
        int day = PlayerPrefs.GetInt("logoff_day", now.Day);
        int hour = PlayerPrefs.GetInt("logoff_hour", now.Hour);
        int minute = PlayerPrefs.GetInt("logoff_minute", now.Minute);
        int second = PlayerPrefs.GetInt("logoff_second", now.Second);
        // Seconds are stored, so the result can be fractional; for example, a stamp of 10:00:00
        // and a current time of 11:30:30 give 90.5 minutes, which Get_Minutes_Passed truncates to
        // 90. Local time is used, so a clock change shifts the result and can make it negative.
        System.DateTime old_time = new System.DateTime(year, month, day, hour, minute, second);
        return (now - old_time).TotalMinutes;
    }
    virtual public  int Get_Year_Now()
    {
        return System.DateTime.Now.Year;
    }
    virtual public  int Get_Day_Now()
    {
        return System.DateTime.Now.Day;
    }
    virtual public  int Get_Month_Now()
    {
        return System.DateTime.Now.Month;
    }
    virtual public  int Get_Hour_Now()
    {
        return System.DateTime.Now.Hour;
    }
    virtual public  int Get_Minute_Now()
    {
        return System.DateTime.Now.Minute;
    }
    virtual public void Set_Quit_Time_Before_Exit_Interstitial(){
        m_quit_time = System.DateTime.Now;
    }
    virtual public bool Should_Cancel_Quitting_After_Exit_Interstial(){
        // True only once more than 30 seconds have passed since the stored time; before
        // Set_Quit_Time_Before_Exit_Interstitial is called, it measures from when this component
        // was created.
        return (System.DateTime.Now > m_quit_time.AddSeconds(30));
    }
    virtual public void  Main()
    {
    }
}
