/*
 * Tracks experience and player level, draws the XP bar and level number, and runs the level-up
 * sequence with its rotating bonus reward. Add_XP raises the XP total and, once it reaches
 * level_req, starts Level_Up, which bumps the level, moves level_req to the next threshold, fires
 * the bonus named by level_up_bonus and redraws the preview coin for the next bonus. Most progress
 * lives in static fields, so it is shared state that Loading_Determine_Level_And_Level_Reqs and
 * Set_Progression can rebuild without an instance. Update grows the level-up popup and then the
 * "+1 regen" popup, and each one hides itself two seconds after reaching full size.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Progression : MonoBehaviour{

	/// <summary>
	/// Running XP total, saved to PlayerPrefs under "current_xp" as an int.
	/// </summary>
	[System.NonSerialized]
	public static float current_xp = 0;
	
	/// <summary>
	/// Threshold of the previous level, the zero point of the progress bar.
	/// </summary>
	[System.NonSerialized]
	public static float m_previous_level_req=0;
	
	/// <summary>
	/// Raised by one each time the fifth bonus in the cycle fires, and derived from the level in
	/// Set_Progression.
	/// </summary>
	[System.NonSerialized]
	public static int extra_limit_increase=0;
	
	// ------------------------------------------
	public TextMesh current_xp_display;
	/// <summary>
	/// Its scale at startup is cached in m_default_level_text_size and shrunk for two- and
	/// three-digit levels.
	/// </summary>
	public TextMesh current_level_display;
	
	
	public Transform coin_position;
	public Transform OBJ_LEVEL_BAR_PROGRESS;
	public Transform OBJ_GIANT_COIN;
	public Transform OBJ_SHOWER_COIN;
	public Transform OBJ_WALL_COIN;
	public Transform OBJ_BONUS_COIN;
	public Transform OBJ_EXTRA_LIMIT_COIN;
	public Transform OBJ_LEVEL_STAR;
	
	public ParticleEmitter FX_LEVEL_UP;
	
	public ArrowPrompt S_PROMPT_LEVELING;
	/// <summary>
	/// Must be read before the first Display_Current_Progress call, which Start_Progression makes
	/// sure of.
	/// </summary>
	private float m_default_level_text_size;
	
	private float m_leveL_two_digit_multiplier = 0.9f;
	private float m_leveL_three_digit_multiplier = 0.7f;
	/// <summary>
	/// Guards Update_XP_Pref so that only one delayed save is pending at a time.
	/// </summary>
	private bool m_updating_xp_pref=false;


	[System.NonSerialized] public static int basic_coin_xp = 1;
	[System.NonSerialized] public static int silver_coin_xp = 2;
	[System.NonSerialized] public static int special_non_silver_coin_xp = 2;
	[System.NonSerialized] public static int prize_coin_xp = 5;

	[System.NonSerialized] public static int current_level = 1;
	
	[System.NonSerialized] public static int level_up_bonus =	1;  // 1 = fill holes, 2 = shower, 3 = giantcoin, 4 = bonus coins, 5= extra coin limit
	/// <summary>
	/// Compared in Set_Progression with a remainder that lies between 0 and 4.
	/// </summary>
	[System.NonSerialized] public static int level_at_which_limit_increases = 5;
	
	[System.NonSerialized] public static int min_level_15_xp_coin = 7;
	[System.NonSerialized] public static int min_level_30_xp_coin = 13;
	[System.NonSerialized] public static int min_level_50_xp_coin = 20;

	/// <summary>
	/// level_req resets to this value whenever the level is rebuilt from a total.
	/// </summary>
	[System.NonSerialized] public static float starting_level_req = 40;
	[System.NonSerialized] public static float level_req = 40;
	[System.NonSerialized] public static float level_req_early_addition = 60; // level_req = level_req + level_req_early_adddition before a certain level
 	/// <summary>
 	/// Rebuilding and leveling agree: both add 60 up to the level-4 threshold of 220, and after
 	/// that apply req * 1.02 + 80.
 	/// </summary>
 	[System.NonSerialized] public static int highest_early_level = 3; // don't add level_req_early_addition after this level
	[System.NonSerialized] public static float level_req_increase_coefficient = 80;
	[System.NonSerialized] public static float level_req_increase_multiplier = 1.02f;
	
	
	public void  Awake(){
		State.progression_script = this;
	}
	
	public IEnumerator  Start_Progression (){
		// The scale is cached before anything can shrink the text, so it holds the full-size
		// value.
		m_default_level_text_size = current_level_display.transform.localScale.x;
	
		Set_Rendering();
		Draw_Level_Up_Coin();
		yield return new WaitForSeconds (0.1f);
		Display_Current_Progress();
	}
	
	public void  Set_Rendering (){
		// A higher render queue draws later, so the XP text sits over the bar, the bar over the
		// level number, and the number over the star.
		current_xp_display.renderer.material.color = Color.black;
		current_xp_display.renderer.material.renderQueue = 12000;

		current_level_display.renderer.material.color = Color.black;
		current_level_display.renderer.material.renderQueue = 10000;

		OBJ_LEVEL_BAR_PROGRESS.renderer.material.renderQueue = 11000;
		
		OBJ_LEVEL_STAR.renderer.material.renderQueue = 9600;

	}
	
	/// <summary>
	/// Derives the bonus slot and limit increase from the level alone. For example, level 7 gives
	/// (6 % 5) + 1 = 2, the shower, and 6 / 5 = 1 extra limit.
	/// </summary>
	public static void  Set_Progression (){
int bonus_count = 5;
		 	
			level_up_bonus = ((Progression.current_level - 1) % bonus_count) + 1;
			extra_limit_increase= (Progression.current_level - 1) / bonus_count;
			
			if( ((Progression.current_level - 1) % bonus_count) > Progression.level_at_which_limit_increases)
				extra_limit_increase +=(1);
      
	}
	
	/// <summary>
	/// Adds the restored amount to local XP, saves it, then rebuilds level and thresholds from the
	/// new total.
	/// </summary>
	public static void  Restore_XP_From_Server (int xp_to_restore){
		current_xp += xp_to_restore;
		PlayerPrefs.SetInt("current_xp", (int)(current_xp));
		
		Loading_Determine_Level_And_Level_Reqs( (int)current_xp );
	}
	
	
	  
	public void  Display_Current_Progress (){
		// Adding 0.99 before truncating rounds a fractional threshold up for display, so 304.4
		// shows as 305.
		var displayed_xp = (int)(level_req + 0.99f); 
		current_xp_display.text = current_xp + "/"+ displayed_xp;

		current_level_display.text = current_level.ToString();
		
		
		float current_level_display_multiplier; 
		

		// The bar spans 4.25 units across the current level only. With prev 220, req 304.4 and xp
		// 262.2 it is half full, at 2.125.
		float xp_level_bar_progress_scale_x = 4.25f * (current_xp - m_previous_level_req) / (level_req - m_previous_level_req);
		
		Vector3 bar_scale = OBJ_LEVEL_BAR_PROGRESS.localScale;
		bar_scale.x = xp_level_bar_progress_scale_x;
		OBJ_LEVEL_BAR_PROGRESS.localScale = bar_scale;
		
		// Levels below 10 keep whatever scale the text already has.
		if( current_level >= 100 ){
			current_level_display_multiplier = m_default_level_text_size * m_leveL_three_digit_multiplier;
			current_level_display.transform.localScale = new Vector3(current_level_display_multiplier, current_level_display_multiplier, current_level_display_multiplier);
		}else if( current_level >= 10 ){
			current_level_display_multiplier = m_default_level_text_size * m_leveL_two_digit_multiplier;
			current_level_display.transform.localScale = new Vector3(current_level_display_multiplier, current_level_display_multiplier, current_level_display_multiplier);
		}
		

	}
	
	
	/// <summary>
	/// Checks the threshold once per call. Level_Up runs up to its first yield inside
	/// StartCoroutine_Auto, so level and level_req are already updated when the display is redrawn
	/// below.
	/// </summary>
	public void  Add_XP (int XP){
	
		current_xp += XP;
		
		
		if( current_xp >= level_req){
			StartCoroutine_Auto( Level_Up() );
			
			PlayerPrefs.SetInt("current_xp", (int)(current_xp));
		}		
		
		Display_Current_Progress();
		
		
		// Every call asks for a delayed save. Only the first call in a two-second window schedules
		// it, and that save writes the total as it stands when it fires.
		StartCoroutine_Auto( Update_XP_Pref() );
		
	}

	public IEnumerator Update_XP_Pref()
	{
		if( !m_updating_xp_pref){

			m_updating_xp_pref = true;
			yield return new WaitForSeconds(2);
			m_updating_xp_pref = false;
			PlayerPrefs.SetInt("current_xp", (int)(current_xp));
		}
	}
	
	/// <summary>
	/// Rebuilds level, level_req and m_previous_level_req from a total amount of experience. Both
	/// loops use &gt;=, as Add_XP does, so XP exactly equal to a threshold counts as a level-up.
	/// </summary>
	public static void  Loading_Determine_Level_And_Level_Reqs (int experience){
	
	// Example: 170 XP passes 40 and 100 to reach level 3 (req 160), then passes 160 to reach level
	// 4 (req 220), where the early loop stops because level 4 is above highest_early_level.
	m_previous_level_req = 0;
	level_req = starting_level_req;
		
		
		current_level = 1;
		while (current_level <= highest_early_level)
		{
		  if( experience >= level_req){
			m_previous_level_req = level_req;
			level_req += level_req_early_addition; 
			current_level++;
			continue;
		  }
		  break;
		}
		
		// Past the early levels each threshold is req * 1.02 + 80, so 220 becomes 304.4 for level
		// 5.
		while (experience >= level_req)
		{
		  	m_previous_level_req = level_req;
			level_req = level_req * level_req_increase_multiplier + level_req_increase_coefficient;
			current_level++;
		}
	         
        }  
      
   
/// <summary>
/// Called after current_level has already been incremented, so the early branch runs up to level 4,
/// giving the 160 to 220 step, and level 5 starts the multiplied formula.
/// </summary>
public void  Set_Level_Req_When_Leveling_Up (){

	if( current_level <= highest_early_level + 1){
		m_previous_level_req = level_req;
	  
		level_req += level_req_early_addition; 
	}else{
		m_previous_level_req = level_req;
	  
		level_req = level_req * level_req_increase_multiplier + level_req_increase_coefficient;
    }
}
	
	
	/// <summary>
	/// Order matters here. The level is raised before metrics, display and the new threshold. The
	/// bonus fires only after the 1.25-second particle burst, and the coin preview is then redrawn
	/// for the following bonus.
	/// </summary>
	public IEnumerator  Level_Up (){
		if( current_level == 1)
			StartCoroutine_Auto( Tutorial_Message() );
			
		StartCoroutine_Auto( Draw_Level_Up_Message() );
		
		current_level +=1;
		
		if( current_level ==3 && State.instant_effects_script.Is_Enabled() ){
		
			State.instant_effects_script.Close_Menu();
			State.instant_effects_script.Open_Menu();
		}
		// The last stored level is reported alongside the new one, with -1 when nothing was saved
		// yet, and is then overwritten.
		int previous_level = PlayerPrefs.GetInt("previous_level", -1);
		MetricsManager.instance.level_up(current_level, previous_level);
		PlayerPrefs.SetInt("previous_level", current_level);

		Display_Current_Progress();
		
		Set_Level_Req_When_Leveling_Up();
		
		//Play Particle FX
		FX_LEVEL_UP.emit = true;
		
		
		yield return new WaitForSeconds(0.5f);
		
		
		// Start Once Fireworks have begun
		State.sugar_script.Add_Sugar(1);
		
		
		yield return new WaitForSeconds(0.75f);
		
		FX_LEVEL_UP.emit = false;             // parent obj = star
	
                          
		// Each branch fires its bonus and advances the slot, cycling 1 to 5 and back to 1.
		if( level_up_bonus == 1){
		
			State.game_script.StartCoroutine_Auto(State.game_script.Fill_Holes_Start());
			level_up_bonus = 2;
		}else if( level_up_bonus == 2){
		
			State.spawner_script.StartCoroutine_Auto(State.spawner_script.Coin_Shower());
			level_up_bonus = 3;
		}else if( level_up_bonus == 3){
		
			State.spawner_script.StartCoroutine_Auto(State.spawner_script.Spawn_Giant_Coin());
			level_up_bonus = 4;
		}else if( level_up_bonus == 4){
		
			Silver_Coin_Bonus();
			level_up_bonus = 5;
		}else if( level_up_bonus <= 5){
		
			extra_limit_increase++;
			level_up_bonus = 1;
			
			// Picked up by Remove_Level_Up_Message once the level-up popup closes.
			m_will_show_plus_1_regen_message = true;
		}
		
		
		Draw_Level_Up_Coin();
		
		State.machine_script.Update_Pit_Collision_Location();
	}
	
	
	/// <summary>
	/// Only the coin matching level_up_bonus sits at coin_position. The other four are parked at
	/// (0,20,0).
	/// </summary>
	public void  Draw_Level_Up_Coin (){
	
					if(level_up_bonus ==1 )
						OBJ_WALL_COIN.localPosition = coin_position.localPosition;
					else
						OBJ_WALL_COIN.localPosition = new Vector3(0,20,0);
						
					if(level_up_bonus ==2 )
						OBJ_SHOWER_COIN.localPosition = coin_position.localPosition;
					else
						OBJ_SHOWER_COIN.localPosition = new Vector3(0,20,0);
						
					if(level_up_bonus ==3 )
						OBJ_GIANT_COIN.localPosition = coin_position.localPosition;
					else
						OBJ_GIANT_COIN.localPosition = new Vector3(0,20,0);
						
					if(level_up_bonus ==4 )
						OBJ_BONUS_COIN.localPosition = coin_position.localPosition;
					else
						OBJ_BONUS_COIN.localPosition = new Vector3(0,20,0);
						
					if(level_up_bonus ==5 )
						OBJ_EXTRA_LIMIT_COIN.localPosition = coin_position.localPosition;
					else
						OBJ_EXTRA_LIMIT_COIN.localPosition = new Vector3(0,20,0);
	}
	
	/// <summary>
	/// Shows the leveling prompt five seconds after the first level-up and hides it five seconds
	/// later.
	/// </summary>
	public IEnumerator  Tutorial_Message (){

		yield return new WaitForSeconds (5);
		
		S_PROMPT_LEVELING.Display(true);
		
		yield return new WaitForSeconds (5);
		
		S_PROMPT_LEVELING.Hide(true);
	}
	
	/// <summary>
	/// Starts seven conversions of random coins to silver, the first three with true as the last
	/// argument and the other four with false.
	/// </summary>
	public void  Silver_Coin_Bonus (){
	
		
		State.spawner_script.StartCoroutine_Auto(State.spawner_script.Convert_Random_Coin_To_Special(false, State.Silver_Coin_Index, true));
		State.spawner_script.StartCoroutine_Auto(State.spawner_script.Convert_Random_Coin_To_Special(false, State.Silver_Coin_Index, true));
		State.spawner_script.StartCoroutine_Auto(State.spawner_script.Convert_Random_Coin_To_Special(false, State.Silver_Coin_Index, true));
		State.spawner_script.StartCoroutine_Auto(State.spawner_script.Convert_Random_Coin_To_Special(false, State.Silver_Coin_Index, false));
		State.spawner_script.StartCoroutine_Auto(State.spawner_script.Convert_Random_Coin_To_Special(false, State.Silver_Coin_Index, false));
		State.spawner_script.StartCoroutine_Auto(State.spawner_script.Convert_Random_Coin_To_Special(false, State.Silver_Coin_Index, false));
		State.spawner_script.StartCoroutine_Auto(State.spawner_script.Convert_Random_Coin_To_Special(false, State.Silver_Coin_Index, false));
	}


	/// <summary>
	/// Clears only XP. Level and thresholds keep their values until they are rebuilt.
	/// </summary>
	public void  Reset_Progression (){
		current_xp = 0;
		PlayerPrefs.SetInt("current_xp", 0);
	}
	
	private bool m_showing_level_up_popup = false;
	private float LVL_UP_SCALE_SPEED = 2;
	private float LVL_UP_MAX_SCALE_X = 2.0275f;
	public Transform TRANS_LEVEL_UP;
	
	// -----------------------------------------
	
	private bool m_will_show_plus_1_regen_message=false;
	private bool m_showing_plus_1_regen_popup = false;
	private float PLUS_1_REGEN_SCALE_SPEED = 2;
	private float PLUS_1_REGEN_MAX_SCALE_X = 3.5f;
	public Transform TRANS_PLUS_1_REGEN;
	
	
	/// <summary>
	/// Only one popup animates in a frame, with the level-up popup first. Scale grows by scale * 2
	/// * dt each frame, roughly exponentially, so from 0.1 to 2.0275 takes about 1.5 seconds.
	/// </summary>
	public void  Update (){
		float delta_time;
		if( m_showing_level_up_popup){
		
			
			delta_time = Time.deltaTime;
			
			
			TRANS_LEVEL_UP.localScale = TRANS_LEVEL_UP.localScale +  TRANS_LEVEL_UP.localScale * LVL_UP_SCALE_SPEED *  delta_time ;
			
			// Clamps the overshoot to the exact maximum before starting the timed removal.
			if( TRANS_LEVEL_UP.localScale.x >= LVL_UP_MAX_SCALE_X){
				
				TRANS_LEVEL_UP.localScale = new Vector3(LVL_UP_MAX_SCALE_X,LVL_UP_MAX_SCALE_X,LVL_UP_MAX_SCALE_X);
				
				m_showing_level_up_popup = false;
				StartCoroutine_Auto( Remove_Level_Up_Message() );
			}
			
			
		}else if( m_showing_plus_1_regen_popup){
		
			
			delta_time = Time.deltaTime;
			
			
			TRANS_PLUS_1_REGEN.localScale = TRANS_PLUS_1_REGEN.localScale +  TRANS_PLUS_1_REGEN.localScale * PLUS_1_REGEN_SCALE_SPEED *  delta_time ;
			
			if( TRANS_PLUS_1_REGEN.localScale.x >= PLUS_1_REGEN_MAX_SCALE_X){
				
				TRANS_PLUS_1_REGEN.localScale = new Vector3(PLUS_1_REGEN_MAX_SCALE_X,PLUS_1_REGEN_MAX_SCALE_X,PLUS_1_REGEN_MAX_SCALE_X);
				
				m_showing_plus_1_regen_popup = false;
				StartCoroutine_Auto( Remove_Plus_1_Regen_Message() );
			}
			
			
		}

	}
	
	
	
	/// <summary>
	/// Plays the sound, then shows the popup after 0.25 seconds and lets Update grow it.
	/// </summary>
	public IEnumerator  Draw_Level_Up_Message (){
		State.sound_script.play_menu_sfx("collection_unlocked");
		yield return new WaitForSeconds (0.25f);

		TRANS_LEVEL_UP.gameObject.active=true;
		m_showing_level_up_popup = true;
	}
	
	public IEnumerator  Remove_Level_Up_Message (){
		yield return new WaitForSeconds (2);
		// The scale goes back to 0.1, the starting size the growth in Update works from.
		TRANS_LEVEL_UP.localScale = new Vector3(0.1f,0.1f,0.1f);
		TRANS_LEVEL_UP.gameObject.active=false;
		
		// The regen popup waits here so that it never overlaps the level-up popup.
		if( m_will_show_plus_1_regen_message){
		
			StartCoroutine_Auto( Draw_Plus_1_Regen_Message() );
			m_will_show_plus_1_regen_message = false;
		}

	}
	
	// -----------------------
	
	public IEnumerator  Draw_Plus_1_Regen_Message (){
		yield return new WaitForSeconds (0.25f);

		TRANS_PLUS_1_REGEN.gameObject.active=true;
		m_showing_plus_1_regen_popup = true;
	}
	
	/// <summary>
	/// Plays the prize sound, keeps the popup at full size for two seconds, then resets and hides
	/// it.
	/// </summary>
	public IEnumerator  Remove_Plus_1_Regen_Message (){
		State.sound_script.play_character_sfx("prize_recieved");
		yield return new WaitForSeconds (2);
		TRANS_PLUS_1_REGEN.localScale = new Vector3(0.1f,0.1f,0.1f);
		TRANS_PLUS_1_REGEN.gameObject.active=false;
	}

}
