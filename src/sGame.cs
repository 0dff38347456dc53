/*
 * Runs the coin-drop table. Awake registers the component in State.game_script. Update damps
 * trinkets near the edges, ticks coin regeneration, moves the hole-filler barriers and refreshes
 * the remaining-drops text, in that order, on every frame. Button_Down turns a tap on a drop
 * location into Drop_Coin, which refuses the drop when the player has no coins or when the
 * four-slot drop-time ring buffer shows four drops inside COIN_LIMIT_DURATION. Otherwise it spawns
 * a coin through State.spawner_script and charges one coin. The arrow-flash coroutines share
 * counters, so repeated taps extend one running flash instead of starting new ones.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class sGame : MonoBehaviour
{
	public Transform TRANS_COIN_SPAWNER;
	public GameObject OBJ_DOT_ARROWS_PARENT;
	/// <summary>
	/// Counts Manage_Dot_Arrows_Count coroutines still inside their 0.5 s window. Flash_Dot_Arrows
	/// keeps blinking while this is above zero.
	/// </summary>
	private int m_dot_arrow_count = 0;
	public GameObject OBJ_NO_COINS_ARROWS_PARENT;
	private int m_no_coins_arrow_count = 0;
	public GameObject OBJ_FLOOR_BUTTON;
	public GameObject OBJ_PLOW;
	public GameObject[] COIN_DROP_LOCATION_OBJECTS;
	/// <summary>
	/// Button_Down raises tap points below this z up to it. Drop_Coin refuses hits below it unless
	/// they land on the floor button or the plow.
	/// </summary>
	private float MINIMUM_SPAWN_POSITION_Z = 0.6f;
	public GameObject OBJ_T_TAP_HERE_LARGE;
	/// <summary>
	/// The drop window in seconds. Start scales it by Time.timeScale.
	/// </summary>
	private float COIN_LIMIT_DURATION = 3.55f;
	/// <summary>
	/// Ring buffer of recent drop times, one slot per allowed drop. m_droped_time_index points at
	/// the oldest slot, which is checked and then overwritten by the next drop.
	/// </summary>
	private float[] a_coin_dropped_times;
	private int m_droped_time_index = 0;
	private int m_dropped_coins_count = 0;
	private int MAX_COINS_DROPPED = 4;
	public TextMesh TEXT_DROP_LIMIT_COUNT;
	public TextMesh TEXT_REGEN_TIMER;
	public TutorialPopup S_TUTORIAL_POPUP;
	public ArrowPrompt S_PROMPT_COIN_SHOP;
	private bool m_coin_shop_popup_shown = false;
	/// <summary>
	/// Rising moves the barriers' z down toward this value, and dropping moves it back up to the
	/// inactive value.
	/// </summary>
	private float HOLE_FILLERS_ACTIVE_POSITION_Z = -0.95f;
	private float HOLE_FILLERS_INACTIVE_POSITION_Z = 1.2f;
	private float HOLE_FILLERS_MOVE_SPEED = 1f;
	private float m_hole_fillers_start_time;
	public Transform TRANS_HOLE_FILLERS;
	private bool m_hole_fillers_rising = false;
	private bool m_hole_fillers_dropping = false;
	/// <summary>
	/// The last whole second in which the regen sound or regen coin fired. It keeps each event to
	/// once per second across the many frames in that second.
	/// </summary>
	private int m_last_update_time = 0;
	
	public sGame()
	{
		// Seeding each slot with minus the window makes every slot look expired at time zero, so
		// the first four drops are allowed.
		a_coin_dropped_times = new float[] {-COIN_LIMIT_DURATION, -COIN_LIMIT_DURATION, -COIN_LIMIT_DURATION, -COIN_LIMIT_DURATION};
	}
	
	public virtual void Awake()
	{
		State.game_script = this;
	}
	
	public virtual void Start ()
	{
		// A render queue of 10000 draws this text after objects in lower queues.
		TEXT_REGEN_TIMER.renderer.material.renderQueue = 10000;
		TEXT_DROP_LIMIT_COUNT.renderer.material.color = Color.black;
		// Time.time advances with timeScale, so scaling keeps the window at 3.55 real seconds. For
		// example, at timeScale 2 the window becomes 7.1 game seconds.
		COIN_LIMIT_DURATION *= Time.timeScale;
		
		// Re-seeds the slots because the constructor used the unscaled window.
		for (int i = 0; i < a_coin_dropped_times.Length; i++)
			a_coin_dropped_times[i] = -COIN_LIMIT_DURATION;
		
		OBJ_T_TAP_HERE_LARGE.active = true;
		OBJ_T_TAP_HERE_LARGE.renderer.material.color = Color.black;
		OBJ_T_TAP_HERE_LARGE.renderer.material.renderQueue = 10000;
	}
	
	public virtual void Coin_Shower()
	{
		State.spawner_script.StartCoroutine_Auto(State.spawner_script.Coin_Shower());
	}
	
	public virtual IEnumerator Drop_Giant_Coin()
	{
		yield return new WaitForSeconds(.25f);
		
		State.spawner_script.StartCoroutine_Auto(State.spawner_script.Spawn_Giant_Coin());
	}
	
	public virtual IEnumerator Fill_Holes_Start()
	{
		TRANS_HOLE_FILLERS.gameObject.SetActiveRecursively(true);
		
		// Only a barrier above the active position starts rising, and this also reverses a drop in
		// progress. When the barrier is already lowered, only the start time is reset, which
		// extends the active period.
		if ( TRANS_HOLE_FILLERS.localPosition.z > HOLE_FILLERS_ACTIVE_POSITION_Z )
		{
			m_hole_fillers_dropping = false;
			m_hole_fillers_rising = true;
		}
		
		m_hole_fillers_start_time = Time.time;
		
		yield return new WaitForSeconds(.25f);
		
		State.sound_script.play_character_sfx("barriers");
	}
	
	public virtual void Hole_Filling()
	{
		// Rising lowers z by HOLE_FILLERS_MOVE_SPEED units per second and clamps at the active
		// position. Going from 1.2 to -0.95 is 2.15 units, which takes about 2.15 s.
		if ( m_hole_fillers_rising )
		{
			float dist = Time.deltaTime * HOLE_FILLERS_MOVE_SPEED;
			float new_z = TRANS_HOLE_FILLERS.localPosition.z - dist;
			
			if ( new_z <= HOLE_FILLERS_ACTIVE_POSITION_Z )
			{
				Vector3 pos = TRANS_HOLE_FILLERS.localPosition;
				pos.z = HOLE_FILLERS_ACTIVE_POSITION_Z; 
				TRANS_HOLE_FILLERS.localPosition = pos;
				m_hole_fillers_rising = false;
			}
			else
			{
				Vector3 pos = TRANS_HOLE_FILLERS.localPosition;
				pos.z = new_z;
				TRANS_HOLE_FILLERS.localPosition = pos;
			}
		}
		else if ( m_hole_fillers_dropping )
		{
			float dist = Time.deltaTime * HOLE_FILLERS_MOVE_SPEED;
			float new_z = TRANS_HOLE_FILLERS.localPosition.z + dist;
			
			if ( new_z >= HOLE_FILLERS_INACTIVE_POSITION_Z )
			{
				Vector3 pos = TRANS_HOLE_FILLERS.localPosition;
				pos.z = HOLE_FILLERS_INACTIVE_POSITION_Z;
				TRANS_HOLE_FILLERS.localPosition = pos;
				m_hole_fillers_dropping = false;
				// The barriers are hidden once fully raised. Fill_Holes_Start activates them
				// again.
				TRANS_HOLE_FILLERS.gameObject.SetActiveRecursively(false);
			}
			else
			{
				Vector3 pos = TRANS_HOLE_FILLERS.localPosition;
				pos.z = new_z;
				TRANS_HOLE_FILLERS.localPosition = pos;
			}
		}
		else
		{
			// When idle and fully lowered, the barriers start dropping once the bonus duration for
			// State.coin_walls_bonus_index has passed since Fill_Holes_Start. Idle barriers at the
			// inactive position never pass the z test.
			if ( TRANS_HOLE_FILLERS.localPosition.z <= HOLE_FILLERS_ACTIVE_POSITION_Z &&
				Time.time - m_hole_fillers_start_time >= State.bonus_barrier_duration[State.coin_walls_bonus_index] )
			{
				m_hole_fillers_dropping = true;
				State.sound_script.play_character_sfx("barriers");
			}
		}
	}
	
	public virtual void Drop_Coin( GameObject touched_object, Vector3 hit_position )
	{
		// The tap hint is destroyed on the first tap, whether or not a coin drops. After that the
		// destroyed reference tests false.
		if ( OBJ_T_TAP_HERE_LARGE )
			Destroy( OBJ_T_TAP_HERE_LARGE );
		
		if ( State.player_coins < 1 )
		{
			StartCoroutine_Auto( Flash_No_Coins_Arrows() );
			State.sound_script.play_collision_sfx( "coin_side_drop" );
		}
		else if ( Time.time - a_coin_dropped_times[m_droped_time_index] < COIN_LIMIT_DURATION )
		{
			StartCoroutine_Auto( Flash_Dot_Arrows() );
		}
		else
		{
			Transform touched_transform = touched_object.transform;
			
			// Make sure we can only hit either the main floor or the plow
			if ( hit_position.z < MINIMUM_SPAWN_POSITION_Z && touched_object != OBJ_FLOOR_BUTTON && touched_object != OBJ_PLOW )
			{
				return;
			}
				
			a_coin_dropped_times[m_droped_time_index] = Time.time;
			// With four slots the index cycles 0, 1, 2, 3, 0.
			m_droped_time_index = (m_droped_time_index + 1) % a_coin_dropped_times.Length;
			
			GameObject new_coin;
			// Range(int,int) excludes the upper bound, so this yields -1, 0, 1 or 2. That makes -1
			// a 1-in-4 box-collider cookie.
			int coin_num = UnityEngine.Random.Range( -1, 3 );
			bool use_box = false;
			if ( coin_num == -1 )
				use_box = true;
			
			new_coin = State.spawner_script.Spawn_Basic_Coin(hit_position, OBJ_PLOW.transform.rotation, use_box);
			State.spawner_script.Add_New_Gold_Coin( new_coin, use_box );
			
			// occaisionally flip the coin over so you can see the other side
			if ( UnityEngine.Random.Range(0,10) == 0 )
			{
				Vector3 flipped_angles = new_coin.transform.eulerAngles;
				flipped_angles.x += 180;
				new_coin.transform.eulerAngles = flipped_angles;
			}
				
			int yaw = UnityEngine.Random.Range(0,360);
			Vector3 yaw_angles = new_coin.transform.eulerAngles;
			yaw_angles.y = yaw;
			new_coin.transform.eulerAngles = yaw_angles;
			
			Vector3 coin_position = new_coin.transform.position;
			// Lifts the coin 0.65 above the hit point so it falls onto the surface.
			coin_position.y = new_coin.transform.position.y + 0.65f; 
			new_coin.transform.position = coin_position;
			
			// Passing -1 charges the player one coin for this drop.
			State.pan_player_script.StartCoroutine_Auto(State.pan_player_script.Add_Coin_To_Player(-1, false));
			
			// When the balance is below one here, this schedules the delayed coin-shop prompt and
			// the promo zero-coins count.
			if (State.player_coins < 1)
			{
				StartCoroutine_Auto(No_Coins_Coin_Shop_Message());
				State.promo_script.StartCoroutine_Auto(State.promo_script.Zero_Coins_Popup_Count());
			}
			
			State.promo_script.Reset_Coin_Drop_Timer();
			
			Coin new_coin_script = (Coin)new_coin.GetComponent(typeof(Coin));
			new_coin_script.Generate_Chocolate_Chips();
		}
	}
	
	public virtual void Coins_Dropped_Limiting()
	{
		// Counts down from four, once for each slot still inside the window. For example, with
		// drops at 1.0 and 2.0, a current time of 3.0 and a window of 3.55, the count is 2.
		m_dropped_coins_count = MAX_COINS_DROPPED;
			
		for (int i = 0; i < a_coin_dropped_times.Length; i++)
			if ( Time.time - a_coin_dropped_times[i] < COIN_LIMIT_DURATION ) m_dropped_coins_count--;
		
		TEXT_DROP_LIMIT_COUNT.text = m_dropped_coins_count.ToString();
	}
	
	public virtual IEnumerator Flash_Dot_Arrows()
	{
		StartCoroutine_Auto( Manage_Dot_Arrows_Count() );
		
		State.sound_script.play_menu_sfx("max_coins_placed");
		
		// StartCoroutine_Auto runs Manage_Dot_Arrows_Count up to its first yield before this
		// check, so the counter already includes this call. A value above 1 means a flash is
		// already running, and the increment just extends it by 0.5 s.
		if (m_dot_arrow_count > 1)
			yield break;
					
		while (m_dot_arrow_count > 0) 
		{
			// Toggles the arrows every 0.25 s until the counter reaches zero, then forces them
			// hidden.
			OBJ_DOT_ARROWS_PARENT.SetActiveRecursively(!OBJ_DOT_ARROWS_PARENT.active);
			
			yield return new WaitForSeconds(0.25f);
		}

		OBJ_DOT_ARROWS_PARENT.SetActiveRecursively(false);
	}
	
	public virtual IEnumerator Manage_Dot_Arrows_Count()
	{
		m_dot_arrow_count += 1;
		
		yield return new WaitForSeconds(0.5f);
	
		m_dot_arrow_count -= 1;
	}
	
	/// <summary>
	/// Works the same way as Flash_Dot_Arrows, using its own counter and no sound.
	/// </summary>
	public virtual IEnumerator Flash_No_Coins_Arrows()
	{
		StartCoroutine_Auto( Manage_No_Coins_Arrows_Count() );
		
		if (m_no_coins_arrow_count > 1)
			yield break;
					
		while (m_no_coins_arrow_count > 0) 
		{
			OBJ_NO_COINS_ARROWS_PARENT.SetActiveRecursively(!OBJ_NO_COINS_ARROWS_PARENT.active);
			
			yield return new WaitForSeconds(0.25f);
		}

		OBJ_NO_COINS_ARROWS_PARENT.SetActiveRecursively(false);
	}
	
	public virtual IEnumerator Manage_No_Coins_Arrows_Count()
	{
		m_no_coins_arrow_count += 1;
		
		yield return new WaitForSeconds(0.5f);
	
		m_no_coins_arrow_count -= 1;
	}
	
	public virtual void Regenerate_Coins()
	{
		int time = (int)Time.time;
		int timer_seconds = State.bonus_online_seconds_per_coin[State.coin_regen_bonus_index];
		// Seconds until the next regen coin. For example, with a 60 s timer at time 125 this gives
		// 55; at an exact multiple it shows the full 60.
		int regen_remaining = timer_seconds - (time % timer_seconds);
		
		if (State.player_coins < State.Get_Coin_Regen_Limit())
			if (regen_remaining < 10)
				TEXT_REGEN_TIMER.text = ":0"+regen_remaining;
			else
				TEXT_REGEN_TIMER.text = ":"+regen_remaining;
		else
			TEXT_REGEN_TIMER.text = string.Empty;
		
		
		// The sound plays one second before the coin. With a 60 s timer, the sound fires at 119
		// and the coin at 120, and the guard lets each fire once.
		if ((time +1) % timer_seconds == 0 && time != m_last_update_time)
		{
			m_last_update_time = time;
			if (State.player_coins < State.Get_Coin_Regen_Limit())
				StartCoroutine_Auto(Regen_Sound());
		}
			
		if (time % timer_seconds == 0 && time != m_last_update_time)
		{
			m_last_update_time = time;
			
			// A coin is added only while the balance is below the regen limit, and the full-regen
			// message is passed false.
			if (State.player_coins < State.Get_Coin_Regen_Limit())
			{			
				State.pan_player_script.StartCoroutine_Auto(State.pan_player_script.Add_Coin_To_Player(1, true));
				State.menus_script.Full_Regen_Message(false);
			}
		}
	}
	
	public virtual IEnumerator Regen_Sound()
	{
		yield return new WaitForSeconds(.25f);
		
		State.sound_script.play_character_sfx("coin_regenerating");
	}
	
	public virtual void Update ()
	{
		// LOOK THROUGH ALL OBJECTS IN PLAY AND SLOW THEM DOWN WHEN NEAR A SIDE
		for (int i = 0; i < State.collections_manager_script.a_obj_trinkets_in_play_area.length; i++)
		{
			GameObject gameobject = (GameObject)State.collections_manager_script.a_obj_trinkets_in_play_area[i];
			Vector3 pos = gameobject.transform.position;
			
			// Sets drag to 1 below y -0.1 and to 10 past z -1.6. Drag is never reset here once it
			// has been raised.
			if (pos.y < -0.1f)
			{
				gameobject.rigidbody.drag = 1;
			}
			else if ( pos.z < -1.6f )
			{
				gameobject.rigidbody.drag = 10;
			}
		}
		
		Regenerate_Coins();
		Hole_Filling();
		Coins_Dropped_Limiting();
	}
	
	public virtual void Button_Down( GameObject touched_object )
	{
		foreach ( GameObject drop_object in COIN_DROP_LOCATION_OBJECTS )
		{
			if ( ( touched_object == drop_object ) && !State.paused )
			{
				// Moves the shared InputTools.hit point 0.2 forward in z and then clamps it, so
				// later readers of that static field see the adjusted point.
				Vector3 temp_pos = InputTools.hit.point;
				temp_pos.z = InputTools.hit.point.z + .2f;
				InputTools.hit.point = temp_pos;
				
				if ( InputTools.hit.point.z < MINIMUM_SPAWN_POSITION_Z )
				{
					Vector3 temp_pos1 = InputTools.hit.point;
					temp_pos1.z = MINIMUM_SPAWN_POSITION_Z;
					InputTools.hit.point = temp_pos1;
				}
				Drop_Coin( touched_object, InputTools.hit.point );
				// The count passed here is the one computed in the last Update, before this drop
				// is reflected in it.
				S_TUTORIAL_POPUP.Check_Tutorial( -1, m_dropped_coins_count );
			}
		}
	}
	
	public virtual IEnumerator No_Coins_Coin_Shop_Message()
	{
		// The prompt shows at most once until OnApplicationPause clears the flag.
		if ( m_coin_shop_popup_shown == true ) { yield break; }
		
		yield return new WaitForSeconds(5);
		
		if ( State.player_coins > 0 ) { yield break; } // return without setting any to repeat check and wait 5 sec
		
		if ( S_PROMPT_COIN_SHOP ) S_PROMPT_COIN_SHOP.Display(true);
		
		m_coin_shop_popup_shown = true;
		
		yield return new WaitForSeconds(4);
		
		if ( S_PROMPT_COIN_SHOP ) S_PROMPT_COIN_SHOP.Hide(false);
	}
	
	public virtual void OnApplicationPause(bool paused)
	{
		// An unexpected pause clears the flag so the shop prompt can appear again later. A pause
		// flagged in State.m_expecting_pause leaves it set.
		if (!State.m_expecting_pause)
		{
			if (paused)
				m_coin_shop_popup_shown = false;
		}
	}
					
	// unused -----------------------------------------------------------------
	
	public virtual void Main() {}
}
