/*
 * Runs the prize collections menu and the trinkets that fall into the play area. Spawn_Trinket
 * creates a trinket and records it at the same index in two parallel arrays, one for the object
 * and one for its (set, item) pair. When a trinket is collected, Trinket_Recieved adds it to a
 * per-item PlayerPrefs count, and Save_Trinkets_In_Game and Load_Trinkets_In_Game persist the
 * trinkets left in play. Update drives the menu from touch input: drags scroll it, a flick leaves
 * momentum, and Scrolling springs it back inside its bounds. A touch that barely moves is treated
 * as a tap and raycast into Button_Up, which selects items, shows lock bonuses and opens the buy
 * and sell windows.
 */
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class CollectionsManager : MonoBehaviour
{
	/// <summary>
	/// Items per collection. Random item picks, flat-index math in the count displays and the "of
	/// 6" unlock text all depend on it.
	/// </summary>
	private int COLLECTION_SIZE = 6; 
	/// <summary>
	/// Indexed by collection number; the *_INDEX fields below and the saved set values are
	/// positions in this array.
	/// </summary>
	public Collection[] A_COLLECTION_SCRIPTS;
	private Transform TRANS_COLLECTIONS_MENU;
	private float m_scrolling_momentum;
	private float MAX_Y = 3.2f;
	private float MIN_Y = -0.02f;
	private float RETURN_SPEED = 2.5f;
	public Renderer RENDERER_COLLECTIONS_TOP;
	public Transform TRANS_SELECTION_BOX;
	public Transform TRANS_SELECTED_LOCK_BOX;
	public Texture[] TEXTURE_LOCK_AND_TIERS;
	/// <summary>
	/// Local y for the selected-item background: index 0 when State.full_version is false, index 1
	/// when it is true.
	/// </summary>
	private float[] ADS_SELECTED_BACKGROUND_POS_Y = new float[] {-0.09007456f, -0.01f};
	public GameObject PREFAB_FX_NEW_TRINKET_SPARKLE; 
	public ParticleEmitter EMITTER_SPARKLE;
	private float m_delta_y_position_total_this_touch;
	/// <summary>
	/// Screen-space y movement allowed before a touch counts as a scroll rather than a tap. It is
	/// checked per sample and against the running total for the touch.
	/// </summary>
	private float m_max_delta_y_for_button_press = 15; 
	private bool m_scrolling;
	public Transform TRANS_BACKGROUND_1, TRANS_BACKGROUND_2, TRANS_BACKGROUND_3;
	public GameObject OBJ_T_SELLING_WILL_LOCK;
	public GameObject OBJ_SELECTED_BACKGROUND;
	public GameObject OBJ_B_SELL;
	public GameObject OBJ_B_BUY;
	public Transform TRANS_SELECTED_SPAWN_POINT;
	public GameObject OBJ_LINE_1_COLLECTION_BONUS;
	public TextMesh TEXT_LINE_2_BONUS_MESSAGE;
	public TextMesh TEXT_LINE_3_TRADE_MESSAGE;
	public ParticleEmitter EMITTER_PRIZES_FX;
	/// <summary>
	/// Soft scroll limits for the menu's local y. Past them, drags slow down and Scrolling pulls
	/// the menu back; a hard stop sits 0.6 beyond each one.
	/// </summary>
	[UnityEngine.SerializeField] private float COLLECTION_SCROLL_BOUNDRY_MIN_Y = -0.1f;
	[UnityEngine.SerializeField] private float COLLECTION_SCROLL_BOUNDRY_MAX_Y = 3;
	/// <summary>
	/// Counts Trinket_Recieved coroutines still inside their 2 second window, so overlapping
	/// pickups keep the emitter on until the last one ends.
	/// </summary>
	private int m_prizes_recieved_queue = 0; //prizes effect will be disabled at 0
	private GameObject m_object_being_displayed;
	private Collection m_collection_script_of_object_being_displayed;
	private Vector2 position_frame_before_last = new Vector2(0,0); //for checking ending velocity of a swipe
	private Vector2 position_last_frame = new Vector2(0,0); //for checking velocity
	private Vector2 position_this_frame = new Vector2(0,0); //for checking velocity
	/// <summary>
	/// While true, Update returns at once, so touches cannot scroll the menu or press buttons
	/// during the unlock animation.
	/// </summary>
	private bool m_unlocking_display;
	private int m_index_getting_unlocked;
	public GameObject OBJ_REWARD_UNLOCKED;
	public TextMesh TEXT_UNLOCKED;
	public GameObject OBJ_UNLOCKED_TEXT_BACKGROUND;
	/// <summary>
	/// Parallel to a_indices_trinkets_in_play_area: entry i here is the object whose (set, item)
	/// pair is entry i there. Every push and RemoveAt must touch both arrays at the same index.
	/// </summary>
	public Array a_obj_trinkets_in_play_area = new Array();
	public Array a_indices_trinkets_in_play_area = new Array();
	public Transform TRANS_TRINKET_SPAWN;
	/// <summary>
	/// Collection indices that get special spawn rotation or display placement in Spawn_Trinket and
	/// Button_Up.
	/// </summary>
	private int CHEESECAKE_INDEX = 4;
	private int CAKES_INDEX = 5;
	private int SNOWFLAKES_INDEX = 6;
	private int PIES_INDEX = 2;
	/// <summary>
	/// Stays false until Load_Trinkets_In_Game runs, and Save_Trinkets_In_Game does nothing before
	/// then.
	/// </summary>
	private bool m_loaded_saved_trinkets;
	/// <summary>
	/// Box a restored trinket must lie inside; Destroy_If_Out_Of_Bounds removes any that fall
	/// outside it.
	/// </summary>
	private float LOAD_MIN_X = -1.2f; 
	private float LOAD_MAX_X = 1.2f;
	private float LOAD_MIN_Y = -2;
	private float LOAD_MAX_Y = 1.5f;
	private float LOAD_MIN_Z = -3;
	private float LOAD_MAX_Z = 1.6f;

	public virtual void Spawn_Random_Trinket()
	{
		// Runs the coroutine through the manager registered in State by Awake, with random set,
		// item and x position.
		State.collections_manager_script.StartCoroutine_Auto(State.collections_manager_script.Spawn_Trinket(true, 0, 0, 0, 0) );
	}
	
	/// <summary>
	/// The preset index and position arguments are used only when getting_random is false.
	/// </summary>
	public virtual IEnumerator Spawn_Trinket(bool getting_random=true, int preset_collection_index=0, int preset_item_index=0, float x_position=0, float z_position=0)
	{
		int set_index = 0;
		int item_index = 0;
		
		if (getting_random)
		{
			// Random.Range with ints excludes the upper bound, so this gives 0 to Length-1 and the
			// next line gives 0 to 5.
			set_index = Random.Range(0, A_COLLECTION_SCRIPTS.Length);
			item_index= Random.Range(0, COLLECTION_SIZE);
		}
		else
		{
			set_index = preset_collection_index;
			item_index= preset_item_index;
		}
		
		// The result feeds the x velocity below. An index of 0 gives 0.35 and an index of 1 gives
		// -0.35.
		int spawn_position = sTools.Get_Next_Cycle_Pref("trinket_spawn_loc_index", 2);
		
		GameObject obj_trinket = A_COLLECTION_SCRIPTS[set_index].A_TRINKET_PREFABS[item_index];
		
		GameObject spawned_object_instance = (GameObject)Instantiate(obj_trinket, TRANS_TRINKET_SPAWN.position, TRANS_TRINKET_SPAWN.rotation);
		
		// Mass is set to 0.05 for the first second and the original value is restored after the
		// wait. The z velocity of -1.55 starts the trinket moving as it appears.
		Rigidbody rb = spawned_object_instance.rigidbody;
		float mass = rb.mass;
		rb.mass = 0.05f;
		Vector3 velocity = rb.velocity;
		velocity.z = -1.55f;
		rb.velocity = velocity;
		rb.useConeFriction = false;
		
		Transform trans = spawned_object_instance.transform;
		
		Vector3 position = trans.position;
		if (getting_random)
		{
			position.x = Random.Range(-0.3f, 0.3f);
		}
		else
		{
			position.x = x_position;
			position.z = z_position;
		}
		trans.position = position;
		
		// Cheesecake is flipped 180 degrees about z. It still falls into the else branch below and
		// gets the spin, because only cakes skip it.
		if (set_index == CHEESECAKE_INDEX) trans.Rotate(0, 0, 180); //apparently backwards
		
		// Cakes get a random yaw plus the same flip and no spin; every other set gets an x angular
		// velocity of 0.5.
		if (set_index == CAKES_INDEX)
		{
			int rotation = Random.Range(0, 360);
			trans.Rotate(0, rotation, 180); //apparently backwards	
		}
		else
		{
			Vector3 angular_velocity = rb.angularVelocity;
			angular_velocity.x = 0.5f;
			rb.angularVelocity = angular_velocity;
		}
		
		float spawn_index = spawn_position;
		velocity = rb.velocity;
		velocity.x = 0.35f - spawn_index * 0.700f;
		rb.velocity = velocity;
		
		// Both pushes happen together so the object and its indices keep the same position in
		// their arrays.
		a_obj_trinkets_in_play_area.Push(spawned_object_instance);
		a_indices_trinkets_in_play_area.Push(new Vector2(set_index, item_index)); //reason we have another array is to make saving easier
		
		State.sound_script.play_character_sfx("new_prize_appears");
		
		//while animating
		GameObject obj_sparkle = (GameObject)Instantiate(PREFAB_FX_NEW_TRINKET_SPARKLE, trans.position, trans.rotation);
		// Parented so the sparkle follows the trinket and is destroyed with it.
		obj_sparkle.transform.parent = trans;
		State.pan_player_script.Spawned_First_Prize();
		
		// The wait scales with game speed: at speed 2 it lasts 0.5 seconds.
		yield return new WaitForSeconds(1f / State.unpaused_game_speed); //gets clicked, added to collection, destroyed before this runs
		
		// A destroyed Unity object tests false, so the mass and sparkle are only touched if the
		// trinket was not collected during the wait.
		if (spawned_object_instance)
		{
			rb.mass = mass;
			obj_sparkle.particleEmitter.emit = false;
		}
		
		// Saves whether or not the trinket survived the wait, so the saved list reflects what is
		// still in play.
		State.collections_manager_script.Save_Trinkets_In_Game();
		
		//else already destroyed, nothing to reset
	}
	
	/// <summary>
	/// Presents a tier unlock. It opens the menu scrolled to the collection, fades in the banner,
	/// sparkles at the lock while the tier icon switches, then fades everything out.
	/// </summary>
	public virtual IEnumerator Unlocking_Display(int collection_index, int tier)
	{
		yield return new WaitForSeconds(0.85f);

		m_index_getting_unlocked = collection_index;
		Collection collection_script = A_COLLECTION_SCRIPTS[collection_index];
		// Refreshes the counts first, so the newly collected item shows its updated number when
		// the menu opens.
		Set_Collectable_Counts_Display();
		State.menus_script.Open_Collections_Menu();
		Vector3 trans_pos = TRANS_COLLECTIONS_MENU.localPosition;
		TRANS_COLLECTIONS_MENU.localPosition = new Vector3(trans_pos.x, collection_script.BEST_VISIBILITY_POS_Y, trans_pos.z);
		
		// Enabling the component lets Update run, but the flag makes it return early, which
		// freezes the scroll position set just above.
		m_unlocking_display = true;
		enabled = true;
		yield return new WaitForSeconds(0.35f);
		
		OBJ_REWARD_UNLOCKED.SetActiveRecursively(true);
		OBJ_UNLOCKED_TEXT_BACKGROUND.SetActiveRecursively(true);
		TEXT_UNLOCKED.text = "Tier " + tier + " of 6 unlocked!";

		Color op_color = OBJ_REWARD_UNLOCKED.renderer.material.color;
		op_color.a = 1;
		OBJ_REWARD_UNLOCKED.renderer.material.color = op_color;		
		
		// Fades in over roughly ten 0.1 alpha steps, each at least 0.01 seconds apart.
		for (float i = 0; i <= 1f; i += 0.1f)
		{
			Color color = OBJ_REWARD_UNLOCKED.renderer.material.color;
			color.a = i;
			OBJ_REWARD_UNLOCKED.renderer.material.color = color;		
			yield return new WaitForSeconds(0.01f);
		}
		
		yield return new WaitForSeconds(0.25f);
		State.sound_script.play_menu_sfx("collection_unlocked");
		
		yield return new WaitForSeconds(0.95f);		
		EMITTER_SPARKLE.emit = true;
		
		collection_script.Switch_Tier_Icon(tier);
		
		// Places the sparkle on the collection's lock, then nudges it up in local space and toward
		// the camera and left in world space.
		EMITTER_SPARKLE.transform.position = collection_script.OBJ_LOCK.transform.position;
		Vector3 sparkle_local_position = EMITTER_SPARKLE.transform.localPosition;
		sparkle_local_position.y += 0.3f;
		EMITTER_SPARKLE.transform.localPosition = sparkle_local_position;
		Vector3 sparkle_position = EMITTER_SPARKLE.transform.position;
		sparkle_position.z -= 0.3f;
		sparkle_position.y += 0.14f;
		sparkle_position.x -= 0.1f;
		EMITTER_SPARKLE.transform.position = sparkle_position;
		
		yield return new WaitForSeconds(0.6f);
		
		// The fade out uses 0.05 steps, so it takes about twice as many frames as the fade in.
		for (float i = 1f; i >= 0; i -= 0.05f)
		{
			Color color = OBJ_REWARD_UNLOCKED.renderer.material.color;
			color.a = i;
			OBJ_REWARD_UNLOCKED.renderer.material.color = color;		
			yield return new WaitForSeconds(0.01f);
		}
		
		OBJ_REWARD_UNLOCKED.SetActiveRecursively(false);
		// Input handling resumes here, before the sparkle and the text background are turned off.
		m_unlocking_display = false;
		
		yield return new WaitForSeconds(0.15f);		
		EMITTER_SPARKLE.emit = false;
		
		yield return new WaitForSeconds(1f);						
		OBJ_UNLOCKED_TEXT_BACKGROUND.SetActiveRecursively(false);
	}	 
	
	public virtual void Awake()
	{
		TRANS_COLLECTIONS_MENU = transform;
		// Registers this instance in State, where Spawn_Random_Trinket and Spawn_Trinket look it
		// up.
		State.collections_manager_script = this;
		
		if (State.full_version) MAX_Y -= 0.05f; //moves up to get last item next to things like cat bed
	}
	
	public virtual void Start()
	{
		// Reads every saved count and starts each collection's lock icon setup; the same pass
		// assigns the m_collection_index values that Button_Up reads.
		Set_Collectable_Counts_Display_Start();
		
		// Higher render queues draw later, so they appear on top. The unlocked text (20001) covers
		// its background (20000), and the top bar (8000) covers the buttons (7000), the message
		// lines (6000) and the selected background (5000).
		TEXT_UNLOCKED.renderer.material.renderQueue = 20001;
		OBJ_UNLOCKED_TEXT_BACKGROUND.renderer.material.renderQueue = 20000;
		
		RENDERER_COLLECTIONS_TOP.material.renderQueue = 8000;
		OBJ_SELECTED_BACKGROUND.renderer.material.renderQueue = 5000;
		OBJ_LINE_1_COLLECTION_BONUS.renderer.material.renderQueue = 6000;
		TEXT_LINE_2_BONUS_MESSAGE.renderer.material.renderQueue = 6000;
		TEXT_LINE_3_TRADE_MESSAGE.renderer.material.renderQueue = 6000;
		
		OBJ_B_SELL.renderer.material.renderQueue = 7000;
		OBJ_B_BUY.renderer.material.renderQueue = 7000;
		OBJ_T_SELLING_WILL_LOCK.renderer.material.renderQueue = 6000;

		// Reparenting to the menu makes the backgrounds move with it when it scrolls.
		TRANS_BACKGROUND_1.parent = TRANS_COLLECTIONS_MENU;
		TRANS_BACKGROUND_2.parent = TRANS_COLLECTIONS_MENU;
		TRANS_BACKGROUND_3.parent = TRANS_COLLECTIONS_MENU;
		
		// Update stays off until something enables the component, for example Unlocking_Display.
		enabled = false;
	}
	
	public virtual IEnumerator Trinket_Recieved(GameObject trinket)
	{
		// Searches the parallel arrays for the clicked object, counts its (set, item) pair into
		// the collection, then removes both entries at the same index before destroying it.
		for (int i = 0; i < a_obj_trinkets_in_play_area.length; i++)
		{
			if (trinket == (GameObject)a_obj_trinkets_in_play_area[i])
			{		
				Vector2 trinket_values = (Vector2)a_indices_trinkets_in_play_area[i];
				int set_value = (int)trinket_values.x;
				int member_value = (int)trinket_values.y;
				Add_To_Collection(set_value, member_value);
				
				a_obj_trinkets_in_play_area.RemoveAt(i);
				a_indices_trinkets_in_play_area.RemoveAt(i);
				Destroy(trinket);
			}
		}
		
		// Example: two pickups 0.5 seconds apart raise the queue to 2. When the first finishes it
		// drops to 1 and the emitter stays on; it turns off only when the second drops it to 0.
		m_prizes_recieved_queue += 1;
		EMITTER_PRIZES_FX.emit = true;
		State.collections_manager_script.Save_Trinkets_In_Game();
		yield return new WaitForSeconds(2f / State.unpaused_game_speed);
		
		m_prizes_recieved_queue -= 1;
		
		//don't turn off if multiple trinkets getting button clicked at same time
		if (m_prizes_recieved_queue <= 0) EMITTER_PRIZES_FX.emit = false;
	}
	
	/// <summary>
	/// Drops a trinket from both parallel arrays without adding it to any collection, then destroys
	/// it.
	/// </summary>
	public virtual void Remove_Trinket_From_Play(GameObject trinket)
	{
		for (int i = 0; i < a_obj_trinkets_in_play_area.length; i++)
		{
			if (trinket == (GameObject)a_obj_trinkets_in_play_area[i])
			{		
				//for undo, removed trinkets, sold trinkets, fell out of bounds
				
				a_obj_trinkets_in_play_area.RemoveAt(i);
				a_indices_trinkets_in_play_area.RemoveAt(i);
				Destroy(trinket);
			}
		}
	}
	
	public virtual void Add_To_Collection(int set_value, int member_value)
	{
		// Key is "collectable" followed by the set and item numbers, e.g. set 3 item 5 gives
		// "collectable35".
		string pref_key = "collectable" + set_value.ToString() + member_value.ToString();
		int value = sTools.Get_Pref(pref_key, 0);
		PlayerPrefs.SetInt(pref_key, value + 1);
		
		Collection collection_script = A_COLLECTION_SCRIPTS[set_value];
		// Tells the owning collection to recheck its tier once the count has been stored.
		collection_script.Update_Tier_Status();
	}
		
	/// <summary>
	/// Uses the same key scheme as Add_To_Collection and lowers that count by one.
	/// </summary>
	public virtual void Remove_From_Collection(int set_value, int member_value)
	{
		string pref_key = "collectable" + set_value.ToString() + member_value.ToString();
		int value = sTools.Get_Pref(pref_key, 0);
		PlayerPrefs.SetInt(pref_key, value - 1);
	}
	
	public virtual void Set_Collectable_Counts_Display_Start()
	{
		// Walks every item with one flat index. For example, i = 13 gives set 13 / 6 = 2 and item
		// 13 % 6 = 1, so key "collectable21".
		int total_size_count = A_COLLECTION_SCRIPTS.Length * COLLECTION_SIZE; 
		
		for (int i = 0; i < total_size_count; i++)
		{
			string pref_key = "collectable" + (i / COLLECTION_SIZE) + "" + (i % COLLECTION_SIZE);
			int val = sTools.Get_Pref(pref_key, 0);
			int set_index = i / COLLECTION_SIZE; //integer
			Collection collection_script = A_COLLECTION_SCRIPTS[set_index];
			// The lock icon coroutine and m_collection_index are set from inside the per-item
			// loop. Button_Up relies on m_collection_index to choose display placement.
			collection_script.StartCoroutine_Auto(collection_script.Attach_Lock_Icon() );
			collection_script.m_collection_index = set_index;
			collection_script.A_COLLECTABLES_TEXT[i%COLLECTION_SIZE].text = "x" + val;
		}
	}
	
	/// <summary>
	/// Same walk as the Start version but only rewrites the "xN" labels.
	/// </summary>
	public virtual void Set_Collectable_Counts_Display()
	{
		int total_size_count = A_COLLECTION_SCRIPTS.Length * COLLECTION_SIZE; 
		
		for (int i = 0; i < total_size_count; i++)
		{
			string pref_key = "collectable" + (i / COLLECTION_SIZE) + "" + (i % COLLECTION_SIZE);
			int val = sTools.Get_Pref(pref_key, 0);
			int set_index = i / COLLECTION_SIZE; //integer
			A_COLLECTION_SCRIPTS[set_index].A_COLLECTABLES_TEXT[i%COLLECTION_SIZE].text = "x" + val;
		}
	}
	
	public virtual void Button_Up(GameObject touched_object)
	{
		if (touched_object.tag == "Trinket")
		{
			// Selects the background y for the current full_version setting.
			float ad_pos = ADS_SELECTED_BACKGROUND_POS_Y[State.full_version ? 1 : 0];
			Vector3 background_position = OBJ_SELECTED_BACKGROUND.transform.localPosition;
			background_position.y = ad_pos;
			OBJ_SELECTED_BACKGROUND.transform.localPosition = background_position;
		
			// Only one item is displayed at a time; the previous one is unclicked and destroyed
			// first.
			if (m_object_being_displayed) 
			{
				m_collection_script_of_object_being_displayed.Unclick_Collectable();
				Destroy(m_object_being_displayed);
			}
			// The tapped trinket's parent carries the Collection it belongs to;
			// Clicked_Collectable returns the prefab to display.
			m_collection_script_of_object_being_displayed = (Collection)touched_object.transform.parent.GetComponent(typeof(Collection));
			
			GameObject prefab_collectable = m_collection_script_of_object_being_displayed.Clicked_Collectable(touched_object);
			GameObject instance = (GameObject)Instantiate(prefab_collectable, TRANS_SELECTED_SPAWN_POINT.position, touched_object.transform.rotation);
			// Removing the rigidbody and collider keeps the display copy from falling and from
			// catching later raycasts.
			Destroy(instance.rigidbody);
			Destroy(instance.collider);			

			Transform trans = instance.transform;
			// Placement tweaks by collection: index 1 is lowered, cheesecake gets a fixed
			// orientation, cakes and pies are tilted, and donut and snowflake are tilted, lifted
			// and shrunk below.
			int index = m_collection_script_of_object_being_displayed.m_collection_index;

			//translate position on display box
			//if swirl
			if (index == 1)
			{
				Vector3 swirl_position = trans.position;
				swirl_position.y -= 0.1f;
				trans.position = swirl_position;
			}
			else if (index == CHEESECAKE_INDEX) //cheesecake
			{
				trans.eulerAngles = new Vector3(17, 288, 315); //else it comes at displayer really weird
			}
			//else if cake
			else if (index == CAKES_INDEX) trans.eulerAngles = trans.eulerAngles + new Vector3(-20, 0, -20);
			else if (index == PIES_INDEX) trans.eulerAngles = trans.eulerAngles + new Vector3(20, 0, -20);

			//tilt
			if (m_collection_script_of_object_being_displayed.m_collection_index == 0) //donut
			{
				Transform donut_object = trans.Find("DonutArt");
				// Only adjusted when a child named "DonutArt" exists. Its 0.9 shrink combines with
				// the 0.35 below to give 0.315 of the prefab scale.
				if (donut_object) 
				{
					donut_object.renderer.material.renderQueue = 10000;
					trans.localScale = trans.localScale * 0.9f;
					Vector3 donut_angles = trans.eulerAngles;
					donut_angles.x -= 40;
					trans.eulerAngles = donut_angles;
					Vector3 donut_position = trans.position;
					donut_position.y += 0.01f;
					trans.position = donut_position;
					donut_position = trans.position;
					donut_position.z += 0.01f;
					trans.position = donut_position;
				}
			}
			//below may not be working for some displays of snowflakes, but with new bonus effect, will make more glaring and not want to show this off
			else if (index == SNOWFLAKES_INDEX) //snowflake
			{
				// The 0.8 shrink here combines with the later 0.35 to give 0.28 of the prefab
				// scale.
				Transform snowflake_obj = trans.Find("snowflake_art");
				snowflake_obj.renderer.material.renderQueue = 10000;
				Vector3 snowflake_angles = trans.eulerAngles;
				snowflake_angles.x -= 40;
				trans.eulerAngles = snowflake_angles;
				Vector3 snowflake_position = trans.position;
				snowflake_position.y += 0.013f;
				trans.position = snowflake_position;
				trans.localScale = trans.localScale * 0.8f;
			}
			else //don't put trinkets on top of rewards, looks weird if center spins on top of display box, put all on background
			{
				instance.renderer.material.renderQueue = 10000;
			}
			
			// Applied after the per-collection tweaks, so it multiplies any shrink already made.
			trans.localScale = instance.transform.localScale * 0.35f;
				
			m_object_being_displayed = instance;
		} 
		else if (touched_object == OBJ_B_BUY)
		{
			// Buy and sell only open the confirmation window when an item is currently selected.
			if (m_collection_script_of_object_being_displayed) State.prizes_buysell_script.Open_Yes_No_Window(true, m_collection_script_of_object_being_displayed.TRINKET_BUY_PRICE);
		}
		else if (touched_object == OBJ_B_SELL)
		{
			if (m_collection_script_of_object_being_displayed) 
			{
				State.prizes_buysell_script.Open_Yes_No_Window(false, m_collection_script_of_object_being_displayed.TRINKET_VALUE);
				Sell_Warning_Text();
			}
		}
		else if (touched_object == State.prizes_buysell_script.OBJ_B_YES) 
		{
			// Passes whether the open confirmation was for buying, so the selected collection
			// performs the matching trade.
			if (State.prizes_buysell_script.Is_Buying()) m_collection_script_of_object_being_displayed.Clicked_Yes_To_Buy_Sell(true);
			else m_collection_script_of_object_being_displayed.Clicked_Yes_To_Buy_Sell(false);
		}
		else if (touched_object == State.prizes_buysell_script.OBJ_B_NO)
		{
			//reopen
			State.prizes_buysell_script.Open_Buy_Sell_Window(m_collection_script_of_object_being_displayed.COLLECTION_TYPE,
				m_collection_script_of_object_being_displayed.TRINKET_BUY_PRICE, m_collection_script_of_object_being_displayed.TRINKET_VALUE);
		}
		else if (touched_object.tag == "Lock_Icon")
		{
			// Lock taps hide the sell warning, clear any displayed item and close both trade
			// windows before showing that collection's bonus message.
			OBJ_T_SELLING_WILL_LOCK.active = false; //turn off selling warning
			
			//find which set it is over
			for (int i = 0; i < A_COLLECTION_SCRIPTS.Length; i++)
			{
				if (touched_object == A_COLLECTION_SCRIPTS[i].OBJ_LOCK)
				{
				    float ad_pos = ADS_SELECTED_BACKGROUND_POS_Y[State.full_version ? 1 : 0];
					Vector3 background_position = OBJ_SELECTED_BACKGROUND.transform.localPosition;
					background_position.y = ad_pos;
					OBJ_SELECTED_BACKGROUND.transform.localPosition = background_position;
				
					if (m_object_being_displayed) 
					{
						m_collection_script_of_object_being_displayed.Unclick_Collectable();
						Destroy(m_object_being_displayed);
					}
					
					TRANS_SELECTED_LOCK_BOX.gameObject.active = true;
					// The highlight box is moved onto the lock, then moved 0.015 toward the camera
					// in local z.
					TRANS_SELECTED_LOCK_BOX.position = touched_object.transform.position;
					Vector3 lock_box_position = TRANS_SELECTED_LOCK_BOX.localPosition;
					lock_box_position.z -= 0.015f;
					TRANS_SELECTED_LOCK_BOX.localPosition = lock_box_position;
					
					
					State.prizes_buysell_script.Close_Buy_Sell_Window();
					State.prizes_buysell_script.Close_Yes_No_Window();
					
					OBJ_LINE_1_COLLECTION_BONUS.active = true;
					TEXT_LINE_3_TRADE_MESSAGE.text = "";
					TEXT_LINE_2_BONUS_MESSAGE.text = A_COLLECTION_SCRIPTS[i].m_bonus_message;
					
					break;
				}
			}
		
		}
	}
	
	public virtual void Sell_Warning_Text()
	{
		// Shows the warning only when the selected collection reports that selling would lock its
		// bonus.
		if (m_collection_script_of_object_being_displayed.Selling_Will_Lock_Bonus()) 
		{
			OBJ_T_SELLING_WILL_LOCK.active = true;
		}
		else 
		{
			OBJ_T_SELLING_WILL_LOCK.active = false;
		}
	}
	
	public virtual void Close_Bonus_Message()
	{
		OBJ_LINE_1_COLLECTION_BONUS.active = false;
		TEXT_LINE_2_BONUS_MESSAGE.text = "";
	}
	
	public virtual void Reset_Prizes_On_Board()
	{
		// Moves each trinket still alive 0.01 along z, then saves the new positions.
		for (int i = 0; i < a_obj_trinkets_in_play_area.length; i++)
		{
			GameObject trinket = (GameObject)a_obj_trinkets_in_play_area[i];
			if (trinket)
			{
				Vector3 trinket_position = trinket.transform.position;
				trinket_position.z += 0.01f;
				trinket.transform.position = trinket_position;
			}
		}
		
		Save_Trinkets_In_Game();
	}
	
	public virtual void Save_Trinkets_In_Game()
	{
		// Without this guard, a save before loading would write a count of 0 and erase the stored
		// trinkets.
		if (!m_loaded_saved_trinkets) return; //don't save zeros if hasn't loaded yet
		//clear and rewrite
		PlayerPrefs.SetInt("trinks_saved", 0);
		
		int saved_count = 0;
		
		// Entry i is written under keys with suffix i, matching the indices Load_Trinkets_In_Game
		// reads back.
		for (int i = 0; i < a_indices_trinkets_in_play_area.length; i++)
		{
			Vector2 indices = (Vector2)a_indices_trinkets_in_play_area[i];
			
			if (i >= a_obj_trinkets_in_play_area.length) 
			{
				Debug.Log("WARNING a_indices_trinkets_in_play_area.length > a_obj_trinkets_in_play_area.length");
				break;
			}
			
			GameObject trinket_object = (GameObject)a_obj_trinkets_in_play_area[i];
			Transform trans = trinket_object.transform;
			PlayerPrefs.SetInt("s_trink_set" + i, (int)indices.x);	
			PlayerPrefs.SetInt("s_trink_member" + i, (int)indices.y);
			
			PlayerPrefs.SetFloat("s_trink_pos_x" + i, trans.position.x);
			PlayerPrefs.SetFloat("s_trink_pos_y" + i, trans.position.y);
			PlayerPrefs.SetFloat("s_trink_pos_z" + i, trans.position.z);
			
			PlayerPrefs.SetFloat("s_trink_angle_x" + i, trans.eulerAngles.x);
			PlayerPrefs.SetFloat("s_trink_angle_y" + i, trans.eulerAngles.y);
			PlayerPrefs.SetFloat("s_trink_angle_z" + i, trans.eulerAngles.z);
			
			saved_count += 1;
		}
		
		PlayerPrefs.SetInt("trinks_saved", saved_count);
	}
	
	public virtual void Load_Trinkets_In_Game()
	{
		// Set before anything else, so saves triggered from here on are allowed.
		m_loaded_saved_trinkets = true;
		int count = sTools.Get_Pref("trinks_saved", 0);
		
		for (int i = 0; i < count; i++)
		{
			Vector2 indices = new Vector2();
			indices.x = sTools.Get_Pref("s_trink_set" + i, 0);
			indices.y = sTools.Get_Pref("s_trink_member" + i, 0);
			// Pushes the indices and the new object in the same iteration to keep the parallel
			// arrays aligned.
			a_indices_trinkets_in_play_area.Push(indices);
			
			GameObject obj_trinket = A_COLLECTION_SCRIPTS[(int)indices.x].A_TRINKET_PREFABS[(int)indices.y];
			
			GameObject spawned_object_instance = (GameObject)Instantiate(obj_trinket, TRANS_TRINKET_SPAWN.position, TRANS_TRINKET_SPAWN.rotation);
			spawned_object_instance.rigidbody.useConeFriction = false;
			
			a_obj_trinkets_in_play_area.Push(spawned_object_instance);
			
			Transform trans = spawned_object_instance.transform;
			
			Vector3 position = trans.position;
			// A missing key gives 1 for every position and angle component.
			position.x = sTools.Get_Pref("s_trink_pos_x" + i, 1f);
			trans.position = position;
			position = trans.position;
			position.y = sTools.Get_Pref("s_trink_pos_y" + i, 1f);
			trans.position = position;
			position = trans.position;
			position.z = sTools.Get_Pref("s_trink_pos_z" + i, 1f);
			trans.position = position;
			
			Vector3 angles = trans.eulerAngles;
			angles.x = sTools.Get_Pref("s_trink_angle_x" + i, 1f);
			trans.eulerAngles = angles;
			angles = trans.eulerAngles;
			angles.y = sTools.Get_Pref("s_trink_angle_y" + i, 1f);
			trans.eulerAngles = angles;
			angles = trans.eulerAngles;
			angles.z = sTools.Get_Pref("s_trink_angle_z" + i, 1f);
			trans.eulerAngles = angles;
			
			// Restored trinkets outside the load box are removed from play at once.
			Destroy_If_Out_Of_Bounds(trans);
		}
	}
	
	public virtual void Destroy_If_Out_Of_Bounds(Transform trinket_transform)
	{
		bool out_of_bounds = false;
		// The negated <= also treats a NaN coordinate as out of bounds, since every comparison
		// with NaN is false.
		if (trinket_transform.position.x < LOAD_MIN_X || !(trinket_transform.position.x <= LOAD_MAX_X)) 
			out_of_bounds = true;
		if (trinket_transform.position.y < LOAD_MIN_Y || !(trinket_transform.position.y <= LOAD_MAX_Y)) 
			out_of_bounds = true;
		if (trinket_transform.position.z < LOAD_MIN_Z || !(trinket_transform.position.z <= LOAD_MAX_Z)) 
			out_of_bounds = true;
		if (out_of_bounds) Remove_Trinket_From_Play(trinket_transform.gameObject);
	}
	
	public virtual void OnApplicationPause(bool paused)
	{
		// Saves only when the app is going into the background, not when it resumes.
		if (paused) Save_Trinkets_In_Game();
	}
	
	public virtual void OnApplicationQuit()
	{
		Save_Trinkets_In_Game();
	}
	
	public virtual void Update()
	{
		// The unlock animation blocks scrolling, momentum and taps.
		if (m_unlocking_display) return;
		
		Scrolling();
		
		//scroll
		if (InputTools.Get_Touch_Count() > 0)
		{
			Vector2 tap_movement = new Vector2();
			Touch touch_info = new Touch();
			// Shifts the two-frame history; tap_movement compares against the position from two
			// frames back.
			position_frame_before_last = position_last_frame;
			position_last_frame = position_this_frame;
			
			if (State.testing_in_editor)
			{
				position_this_frame = (Vector2)Input.mousePosition;
			}
			else
			{
				touch_info = Input.GetTouch(0);
				position_this_frame = touch_info.position;
			}
			
			if (InputTools.Phase_is_Began(touch_info))
			{
		    	// On the first frame of a touch, both history slots are set to the current
		    	// position so the old finger position does not produce a jump.
		    	position_frame_before_last = position_last_frame; //so movement isn't 20, may want to make bigger frame width after few frames
				position_last_frame = position_this_frame; //so movement isn't 20
			}
			
			tap_movement = (position_this_frame - position_frame_before_last); 
			
			//don't scroll if tapped, otherwise finger-holding button scrolls it
			if (!InputTools.Phase_is_Began(touch_info)) //don't scroll same frame as first touch, won't see finger on ground and frame when just started, seems to cause playess
			{
				// Scrolling starts once one sample moves more than 15 pixels. After that,
				// m_scrolling keeps every move scrolling until the touch ends.
				if (Mathf.Abs(tap_movement.y) > m_max_delta_y_for_button_press || m_scrolling)
				{
				    float converted_speed = 0.0017f; 
				    float y_height = TRANS_COLLECTIONS_MENU.localPosition.y;
				    
				    if (y_height > (COLLECTION_SCROLL_BOUNDRY_MAX_Y ) ) 
				    { 
				        // Past the soft limit, drag speed drops. For example, at y = 3.5 with a
				        // max of 3, speed becomes 0.0017 × 0.2 × 3/3.5 ≈ 0.00029.
				        converted_speed *= 0.2f * (COLLECTION_SCROLL_BOUNDRY_MAX_Y / y_height); 
				    } 
				    else if (y_height < (COLLECTION_SCROLL_BOUNDRY_MIN_Y ) ) 
				    { 
				        // Both values are negative here, so the ratio stays positive. At y = -0.2
				        // with a min of -0.1, speed is 0.0017 × 0.2 × 0.5 = 0.00017.
				        converted_speed *= 0.2f * (COLLECTION_SCROLL_BOUNDRY_MIN_Y / y_height); 
				    } 
				    
					float add_y = (TRANS_COLLECTIONS_MENU.localPosition.y + (tap_movement.y * converted_speed));
					Vector3 menu_position = TRANS_COLLECTIONS_MENU.localPosition;
					menu_position.y = add_y;
					TRANS_COLLECTIONS_MENU.localPosition = menu_position;
					
					// Hard stops at 3.6 and -0.7 with the default limits.
					if (TRANS_COLLECTIONS_MENU.localPosition.y > (COLLECTION_SCROLL_BOUNDRY_MAX_Y + 0.6f) )
					{
						menu_position = TRANS_COLLECTIONS_MENU.localPosition;
						menu_position.y = COLLECTION_SCROLL_BOUNDRY_MAX_Y + 0.6f; 
						TRANS_COLLECTIONS_MENU.localPosition = menu_position;
					}
					else if (TRANS_COLLECTIONS_MENU.localPosition.y < (COLLECTION_SCROLL_BOUNDRY_MIN_Y - 0.6f) )
					{
						menu_position = TRANS_COLLECTIONS_MENU.localPosition;
						menu_position.y = COLLECTION_SCROLL_BOUNDRY_MIN_Y - 0.6f;
						TRANS_COLLECTIONS_MENU.localPosition = menu_position;
					}
					
					m_scrolling = true;
				}
			}
			
			if (InputTools.Phase_is_Ended(touch_info))
			{
				if (Mathf.Abs(tap_movement.y) > m_max_delta_y_for_button_press) //only do momentum when scrolled that far
				{
					// A final 100-pixel move gives 4, which is clamped to 3. Momentum keeps the
					// sign of the swipe.
					m_scrolling_momentum = tap_movement.y * 0.04f;
					float max_momentum = 3;
					
					if (m_scrolling_momentum < 0) m_scrolling_momentum = Mathf.Clamp(m_scrolling_momentum, -max_momentum, 0); 
					else if (m_scrolling_momentum > 0) m_scrolling_momentum = Mathf.Clamp(m_scrolling_momentum, 0, max_momentum);
				}
				
				m_scrolling = false;
			}
			
			//check buttons
			if (InputTools.Phase_is_Began(touch_info))
			{
				// Tap detection sums vertical movement over the touch. It sums only the middle
				// frames, so the first and last samples are not counted.
				m_delta_y_position_total_this_touch = 0;
			}
			else if (InputTools.Phase_is_Ended(touch_info))
			{
				if (m_delta_y_position_total_this_touch <= m_max_delta_y_for_button_press)
				{
					// Raycasts up to 100 units from the touch point and passes the collider's
					// object to Button_Up.
					Ray ray = Camera.main.ScreenPointToRay(InputTools.Get_Position(touch_info) );
					RaycastHit hit = new RaycastHit();
					
					if (Physics.Raycast(ray, out hit, 100))
					{
						Button_Up(hit.collider.gameObject);
					}
				}
				
				//reset 
				m_delta_y_position_total_this_touch = 0;
			}
			else
			{
				m_delta_y_position_total_this_touch += Mathf.Abs(tap_movement.y);
			}
		}
	}

	/// <summary>
	/// Applies flick momentum and the spring back to the soft limits when no finger is down.
	/// </summary>
	public virtual void Scrolling()
	{
		//zero out momentum when touch in case they want to stop right where it is
		if (InputTools.Get_Touch_Count() > 0) 
		{
			// Any touch cancels momentum so the user can stop the menu where it is.
			m_scrolling_momentum = 0;
		}
		else
		{
			float position_y = TRANS_COLLECTIONS_MENU.localPosition.y;
			
			//momentum
			if (Mathf.Abs(m_scrolling_momentum) > 0.025f) //avoid 0.00001 slipping
			{
				//decelerate
				
				if (position_y > COLLECTION_SCROLL_BOUNDRY_MAX_Y) m_scrolling_momentum *= 0.3f;
				else if (position_y < COLLECTION_SCROLL_BOUNDRY_MIN_Y) m_scrolling_momentum *= 0.3f;
				else m_scrolling_momentum *= 0.92f;
				
				//add to position
				float new_y = (TRANS_COLLECTIONS_MENU.localPosition.y + (m_scrolling_momentum * Time.deltaTime));
				Vector3 menu_position = TRANS_COLLECTIONS_MENU.localPosition;
				menu_position.y = new_y;
				TRANS_COLLECTIONS_MENU.localPosition = menu_position;
			}
			else if (position_y > COLLECTION_SCROLL_BOUNDRY_MAX_Y) //return slowly to max y
			{
				// Returns at 2.5 units per second. For example, from y = 3.2 with deltaTime 0.02
				// the next y is 3.15, and the menu snaps to 3 once a step would pass it.
				float next_y = position_y - (RETURN_SPEED * Time.deltaTime);
				Vector3 menu_position = TRANS_COLLECTIONS_MENU.localPosition;
				
				if (next_y > COLLECTION_SCROLL_BOUNDRY_MAX_Y)
				{
					menu_position.y = next_y;
				}
				else
				{
					menu_position.y = COLLECTION_SCROLL_BOUNDRY_MAX_Y;
				}
				TRANS_COLLECTIONS_MENU.localPosition = menu_position;
			}
			else if (position_y < COLLECTION_SCROLL_BOUNDRY_MIN_Y) //return slowly to min y
			{
				// Same spring back from below, clamped so it never overshoots above the minimum.
				float next_y = position_y + (RETURN_SPEED * Time.deltaTime);
				Vector3 menu_position = TRANS_COLLECTIONS_MENU.localPosition;
				
				if (next_y < COLLECTION_SCROLL_BOUNDRY_MIN_Y)
				{
					menu_position.y = next_y;
				}
				else
				{
					menu_position.y = COLLECTION_SCROLL_BOUNDRY_MIN_Y;
				}
				TRANS_COLLECTIONS_MENU.localPosition = menu_position;
			}
		}
	}
}
