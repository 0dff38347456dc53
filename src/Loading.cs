/*
 * Runs the startup scene. It turns off autorotation, animates a "Loading" label, and writes
 * default saved objects on the first run. It then copies saved XP, level, sound, notification and
 * sugar settings into static state and loads the "Main" scene after about 0.3 s of waits.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Loading : MonoBehaviour {
	
	public TextMesh TEXT_LOADING;

  void Awake () {
    iPhoneKeyboard.autorotateToPortrait = false;
    iPhoneKeyboard.autorotateToPortraitUpsideDown = false;
    iPhoneKeyboard.autorotateToLandscapeRight = false;
    iPhoneKeyboard.autorotateToLandscapeLeft = false;
  }

  IEnumerator Start () {
    State.device_generation = 3;

    TEXT_LOADING.text = "Loading.";
    TEXT_LOADING.gameObject.renderer.material.color = Color.black;

    yield return new WaitForSeconds (0.1f);
    TEXT_LOADING.text += ".";

    // A missing "logoff_month" key is treated as a first run.
    if (!PlayerPrefs.HasKey ("logoff_month")) {
      State.is_new_player = true;
      First_Time_Playing_Setup ();
		}

    Progression.current_xp = sTools.Get_Pref ("current_xp", 0);
    // The level must be derived before sugar, because the fallback below uses current_level.
    Progression.Loading_Determine_Level_And_Level_Reqs ((int)Progression.current_xp);
    State.sound_is_on = sTools.Get_Pref ("sound_onoff", 1);
    // Stored as 1 or 0; the default is 1, which means on.
    NotificationsManager.notifications_on_off = (PlayerPrefs.GetInt ("notifications_onoff", 1) == 1) ? true : false;

    // With no saved sugar, the player starts with sugar equal to the level, so level 3 gives 3.
    if (PlayerPrefs.HasKey ("player_sugar")) Sugar.player_sugar = sTools.Get_Pref ("player_sugar", 1);
    else Sugar.player_sugar = Progression.current_level;

    yield return new WaitForSeconds (0.1f);
    TEXT_LOADING.text += ".";

    yield return new WaitForSeconds (0.1f);
    Application.LoadLevel ("Main");
	}

	/// <summary>
	/// Key names are a prefix plus an index, such as "s_sp_coin_type1". The counts stored
	/// ("trinks_saved" 1 and "sp_coins_saved" 3) match the indexed entries written: one trink at
	/// index 0 and coins at indices 0 to 2.
	/// </summary>
	public void First_Time_Playing_Setup () {
    PlayerPrefs.SetInt ("trinks_saved", 1);

    PlayerPrefs.SetInt ("s_trink_set" + 0, 2);
    PlayerPrefs.SetInt ("s_trink_member" + 0, 1);

    PlayerPrefs.SetFloat ("s_trink_pos_x" + 0, 0.30f);
    PlayerPrefs.SetFloat ("s_trink_pos_y" + 0, 0.2784545f);
    PlayerPrefs.SetFloat ("s_trink_pos_z" + 0, -1.350929f);

    PlayerPrefs.SetFloat ("s_trink_angle_x" + 0, 270);
    PlayerPrefs.SetFloat ("s_trink_angle_y" + 0, 220);
    PlayerPrefs.SetFloat ("s_trink_angle_z" + 0, 0);

    PlayerPrefs.SetInt ("sp_coins_saved", 3);
    
    PlayerPrefs.SetInt ("s_sp_coin_type" + 0, 4);
    PlayerPrefs.SetFloat ("s_sp_coin_x" + 0, -0.30f);
    PlayerPrefs.SetFloat ("s_sp_coin_z" + 0, -1.738722f);

    PlayerPrefs.SetInt ("s_sp_coin_type" + 1, 1);
    PlayerPrefs.SetFloat ("s_sp_coin_x" + 1, -0.3827879f);
    PlayerPrefs.SetFloat ("s_sp_coin_z" + 1, -1.062207f);

    PlayerPrefs.SetInt ("s_sp_coin_type" + 2, 2);
    PlayerPrefs.SetFloat ("s_sp_coin_x" + 2, 0.350f);
    PlayerPrefs.SetFloat ("s_sp_coin_z" + 2, -0.30f);
  }

  public void Main () {}
}
