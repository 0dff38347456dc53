/*
 * Tracks the player's sugar count and the sugar jar objects in the scene. Add_Sugar updates the
 * static total, saves it under player_sugar and refreshes the displays through
 * State.instant_effects_script. Jars that are spawned or loaded are kept in m_sugar_jars_in_game.
 * Save_Sugar_Jars writes each live jar's position and rotation under numbered preference keys, and
 * Load_Sugar_Jars recreates up to ten of them and then resets the saved count to 0. Saving happens
 * on each spawn and on quit.
 */
using UnityEngine;

[System.Serializable]
public class Sugar : MonoBehaviour
{
	static public int player_sugar;
	public GameObject PREFAB_SUGAR_JAR;
	public Transform TRANS_SUGAR_JAR_SPAWN;
	/// <summary>
	/// Holds jar GameObjects in creation order; Remove_Sugar_Jar takes entries out, and saving
	/// skips entries whose jar was destroyed.
	/// </summary>
	public UnityScript.Lang.Array m_sugar_jars_in_game = new UnityScript.Lang.Array();

	virtual public void  Awake()
	{
		State.sugar_script = this;
	}
	
	virtual public void  Start()
	{
		// The saved total is read here only in editor test mode; otherwise player_sugar keeps its
		// current static value.
		if (State.testing_in_editor)
			player_sugar = sTools.Get_Pref("player_sugar", 1);
		Set_Sugar_Displays();
	}
	
	virtual public void  Add_Sugar(int amount_to_add)
	{
		player_sugar += amount_to_add;
		PlayerPrefs.SetInt("player_sugar", player_sugar);
		Set_Sugar_Displays();
	}

	virtual public void  Notification_Sugar(int amount_to_add)
	{
		Add_Sugar(amount_to_add);
		// The message coroutine is started on the IAP script, so it runs under that component
		// rather than this one.
		State.IAP_script.StartCoroutine_Auto(State.IAP_script.Bought_Coins_Message("+ " + amount_to_add + " Free Sugar!"));
	}

	virtual public void  Set_Sugar_Displays()
	{
		State.instant_effects_script.Update_You_Have_Sugar_Text();
		State.instant_effects_script.Update_Main_Icon_Sugar_Text();
	}
	
	virtual public  void Add_New_Sugar_Jar(GameObject sugar_jar)
	{
		m_sugar_jars_in_game.Push(sugar_jar);
	}
	
	virtual public  void Remove_Sugar_Jar(GameObject sugar_jar)
	{
		for (int i = 0; i < m_sugar_jars_in_game.length; i++) {
			// Removes only the first matching entry and destroys that jar; a jar not in the list
			// is neither removed nor destroyed.
			if (m_sugar_jars_in_game[i] == sugar_jar){
				m_sugar_jars_in_game.RemoveAt(i);
				Destroy(sugar_jar);
				break;
			}
		}
	}
	
	virtual public  void Spawn_Sugar_Jar()
	{
		GameObject sugar_jar = (GameObject) Instantiate(PREFAB_SUGAR_JAR, TRANS_SUGAR_JAR_SPAWN.position, TRANS_SUGAR_JAR_SPAWN.rotation);
		Vector3 position = sugar_jar.transform.position;
		// Shifts the spawn x by up to half a unit either way; for example, a spawn point at x 1.0
		// gives a jar between 0.5 and 1.5.
		position.x = sugar_jar.transform.position.x + Random.Range(-0.5f, 0.5f);
		sugar_jar.transform.position = position;
		Add_New_Sugar_Jar(sugar_jar);
		State.sound_script.play_character_sfx("new_sugar_jar");
		// Saving here puts the new jar into the saved set at once rather than only on quit.
		Save_Sugar_Jars();
	}
	
	virtual public void Save_Sugar_Jars(){
		int jars_saved = 0;
		// Keys count only the jars saved, so a destroyed jar leaves no gap for the loader.
		for (int i = 0; i<m_sugar_jars_in_game.length; i++){
			GameObject sugar_jar = (GameObject)m_sugar_jars_in_game[i];
			if ((!sugar_jar))
				continue;
			Transform t = sugar_jar.transform;
			PlayerPrefs.SetFloat("s_sjar_x" + jars_saved, t.position.x);
			PlayerPrefs.SetFloat("s_sjar_y" + jars_saved, t.position.y);
			PlayerPrefs.SetFloat("s_sjar_z" + jars_saved, t.position.z);
			PlayerPrefs.SetFloat("s_sjar_ax" + jars_saved, t.eulerAngles.x);
			PlayerPrefs.SetFloat("s_sjar_ay" + jars_saved, t.eulerAngles.y);
			PlayerPrefs.SetFloat("s_sjar_az" + jars_saved, t.eulerAngles.z);
			++jars_saved;
		}
		PlayerPrefs.SetInt("sugar_jars_saved", jars_saved);
	}
	
	virtual public void Load_Sugar_Jars(){
		int sugar_jars_saved = sTools.Get_Pref("sugar_jars_saved", 0);
		// Caps reloading at ten jars; for example, a saved count of 12 recreates only keys 0 to 9.
		if (sugar_jars_saved > 10)
			sugar_jars_saved = 10;
		for (int i = 0; i<sugar_jars_saved; i++){
			// Each jar is created at the prefab's own transform, then every coordinate and angle
			// is overwritten from its key, with 0 as the default.
			GameObject item = (GameObject)Instantiate(PREFAB_SUGAR_JAR);
			Add_New_Sugar_Jar(item);
			Transform t = item.transform;
			Vector3 position = t.position;
			position.x = sTools.Get_Pref("s_sjar_x" + i, 0f);
			t.position = position;
			position = t.position;
			position.y = sTools.Get_Pref("s_sjar_y" + i, 0f);
			t.position = position;
			position = t.position;
			position.z = sTools.Get_Pref("s_sjar_z" + i, 0f);
			t.position = position;
			Vector3 angles = t.eulerAngles;
			angles.x = sTools.Get_Pref("s_sjar_ax" + i, 0f);
			t.eulerAngles = angles;
			angles = t.eulerAngles;
			angles.y = sTools.Get_Pref("s_sjar_ay" + i, 0f);
			t.eulerAngles = angles;
			angles = t.eulerAngles;
			angles.z = sTools.Get_Pref("s_sjar_az" + i, 0f);
			t.eulerAngles = angles;
		}
		// Zeroing the count means a second load with no save in between creates no duplicate jars.
		PlayerPrefs.SetInt("sugar_jars_saved", 0);
	}
	
	virtual public  void OnApplicationQuit()
	{
		Save_Sugar_Jars();
	}
	virtual public  void Main()
	{
	}
}
