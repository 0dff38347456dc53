/*
 * Manages the coins on a Unity play field. At startup it lays out a fresh set of coins or restores
 * a saved one, and during play it adds coins from showers and giant drops, turns gold coins into
 * special ones, shakes everything in an earthquake and saves the field to PlayerPrefs on quit.
 * Every coin is drawn from the GameObjectPool set up in Awake, and each tracked coin sits in one
 * of three UnityScript Arrays: plain gold coins, gold coins drawn with the box flag, and special
 * coins. Remove_Coin is the way out of that bookkeeping: it drops a coin from its list and hands
 * it back to the pool. Save_All_Coins writes only after Start has finished loading and set
 * m_loaded_all_coins, and Save_Special_Coins_In_Game writes only after a load method has set
 * m_loaded_special_coins. Other scripts reach this instance through State.spawner_script.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public partial class Spawner : MonoBehaviour {
	/// <summary>
	/// Origin for the fresh layout, for showers and for restored coins before their saved position
	/// is applied; its rotation is also given to the giant coin at spawn.
	/// </summary>
	public Transform 		TRANS_COIN_SPAWN;
	public GameObject 		PREFAB_GOLD_COIN_1;
	public GameObject 		PREFAB_GOLD_COIN_2;
	public GameObject 		PREFAB_GOLD_COIN_W_BOX_1;
	public GameObject 		PREFAB_GOLD_COIN_W_BOX_2;
	/// <summary>
	/// Both prefab arrays are passed to the pool's init in Awake; this class never instantiates
	/// them itself.
	/// </summary>
	public GameObject[]		A_REGULAR_COINS_PREFABS;
	public GameObject[]		A_SPECIAL_COIN_PREFABS;
	private	int				SILVER_COIN_INDEX = 4;
	/// <summary>
	/// A gold coin goes into one of the first two lists according to its box flag, and special
	/// coins go into the third. Loops below test each entry with !coin before use, because Unity
	/// treats a destroyed GameObject as false there.
	/// </summary>
	public Array			m_gold_coins_in_game = new Array();
	public Array			m_gold_coins_using_box_in_game = new Array();
	public Array			m_special_coins_in_game = new Array();
	/// <summary>
	/// Becomes true only at the end of Start's loading; until then Save_All_Coins returns without
	/// writing anything.
	/// </summary>
	public bool 			m_loaded_all_coins = false;
	public Transform 		TRANS_GIANT_COIN_SPAWN;
	/// <summary>
	/// Uniform local scale given to each restored special that is not a giant coin. Freshly
	/// converted specials instead grow from their pooled scale in Convert_Random_Coin_To_Special.
	/// </summary>
	private	float			SPECIAL_COIN_SIZE = 1.293f;
	private	GameObjectPool	m_coin_pool_script;
	/// <summary>
	/// Parent transform for every coin taken from the pool here; it is also passed to the pool's
	/// init.
	/// </summary>
	public Transform 		COIN_POOL;
	
	//setting up earthquake velocity
	private	Vector3			EARTH_QUAKE_VELOCITY = new Vector3(0.0f, 1.5f, -1.2f);
	private	float			MIN_Z_FOR_QUAKE = -2.1f;
	private float			MAX_Z_FOR_QUAKE = 0.3f;
	private float			QUAKE_YIELD_MULTIPLIER = 1.0f;
	
	//coin shower
	private int				DEFAULT_COIN_ROWS_PER_SHOWER = 3;
	/// <summary>
	/// Used as the outer loop count in Coin_Shower, and each step of that loop moves the coins 0.33
	/// further along z. The default column count it works with is DEFAULT_COIN_ROWS_PER_SHOWER.
	/// </summary>
	private int				COINS_PER_SHOWER_ROW = 3;
	
	//loading special coins
	private bool			m_loaded_special_coins = false;
	
	private float			SPECIAL_COIN_LOADING_SPAWN_POS_Y = 0.1f;
	
	
	/// <summary>
	/// Load bounds checked by Destroy_If_Out_Of_Bounds, one min and max per axis. The comparisons
	/// are strict, so a value equal to a bound still counts as inside.
	/// </summary>
	private float			LOAD_MIN_X 		= -1.3f;
	private float			LOAD_MAX_X 		= 1.3f;
	
	private float			LOAD_MIN_Y 		= -0.5f;
	private float			LOAD_MAX_Y 		= 1.5f;
	
	private float			LOAD_MIN_Z 		= -2.4f;
	private float			LOAD_MAX_Z 		= 1.6f;
	
	/// <summary>
	/// Registers this instance in State before any Start runs, so other scripts' Start code can
	/// already use State.spawner_script. It then initializes the pool with the two 32 arguments,
	/// both prefab arrays and COIN_POOL.
	/// </summary>
	public virtual void Awake () {
		State.spawner_script = this;
		
		m_coin_pool_script = (GameObjectPool) COIN_POOL.GetComponent(typeof(GameObjectPool));
		m_coin_pool_script.init( 32, 32, A_REGULAR_COINS_PREFABS, A_SPECIAL_COIN_PREFABS, COIN_POOL );
	}

	/// <summary>
	/// Coroutine. It plays the falling sound and waits one second. It then draws a plain gold coin
	/// at the giant spawn point, replaces its z velocity with 1.1 and lets Convert_To_Giant_Cookie
	/// change its type. The coin is not pushed onto any list here. After a 0.01 s wait the rotation
	/// is put back to the giant spawn rotation and the special coins are saved.
	/// </summary>
	public virtual IEnumerator Spawn_Giant_Coin () {
		State.sound_script.play_character_sfx("giant_coin_falling");
		yield return new WaitForSeconds(1);
		// The position comes from TRANS_GIANT_COIN_SPAWN but the rotation from TRANS_COIN_SPAWN;
		// the giant rotation is applied later, after the short wait.
		GameObject giant_coin = Spawn_Basic_Coin( TRANS_GIANT_COIN_SPAWN.position, TRANS_COIN_SPAWN.rotation, false );
		float minimum_falling_velocity = 1.1f;
		Vector3 modified_velocity = giant_coin.rigidbody.velocity;
			// Only z is replaced, even when the current z is larger. For example a velocity of
			// (0.2, -1, 0.4) becomes (0.2, -1, 1.1).
			modified_velocity.z = minimum_falling_velocity;
		giant_coin.rigidbody.velocity = modified_velocity;
		
		Coin coin_script = (Coin) giant_coin.GetComponent(typeof(Coin));
		coin_script.Convert_To_Giant_Cookie();
		
		yield return new WaitForSeconds(0.01f);
		giant_coin.transform.rotation = TRANS_GIANT_COIN_SPAWN.rotation; //resetting rotation in the event that it was spawned over a giant dent
		State.spawner_script.Save_Special_Coins_In_Game();
	}
	
	/// <summary>
	/// Adds the same fixed velocity to every tracked coin and to every trinket in the collections
	/// manager's play-area list. It then vibrates the device and starts the camera shake coroutine
	/// on the menus script. Null or destroyed entries are skipped inside Apply_Earthquake_Velocity.
	/// </summary>
	public virtual void Earthquake () {
		foreach( GameObject coin in m_gold_coins_in_game ) {
			Apply_Earthquake_Velocity( coin );
		}
		foreach( GameObject coin in m_gold_coins_using_box_in_game ) {
			Apply_Earthquake_Velocity( coin );
		}
		foreach( GameObject coin in m_special_coins_in_game ) {
			Apply_Earthquake_Velocity( coin );
		}
		foreach( GameObject trinket in State.collections_manager_script.a_obj_trinkets_in_play_area ) {
			Apply_Earthquake_Velocity( trinket );
		}
		Handheld.Vibrate();
		State.menus_script.StartCoroutine_Auto( State.menus_script.Shake_Camera() );
	}
	
	/// <summary>
	/// Draws pool slot 0 with the box flag, places it and parents it under COIN_POOL. It adds the
	/// coin to no list, so callers that want it tracked, saved or shaken call Add_New_Gold_Coin
	/// themselves, as Spawn_Coin and Spawn_Coins do.
	/// </summary>
	public virtual GameObject Spawn_Basic_Coin ( Vector3 spawn_location, Quaternion spawn_rotation, bool use_box ) {
		GameObject coin = m_coin_pool_script.get_object(0, use_box);
		coin.transform.position = spawn_location;
		coin.transform.rotation = spawn_rotation;
		coin.transform.parent = COIN_POOL;
		
		return coin;
	}
	
	/// <summary>
	/// Coroutine. It spawns a grid of gold coins from a point offset from TRANS_COIN_SPAWN by
	/// (0.31, 1.4, 2.6), one every 0.1 s, and then a run of bonus coins, one every 0.2 s. With the
	/// default of 3 columns the grid is 3 by 3 minus the centre cell i=1, j=1, so 8 coins fall.
	/// </summary>
	public virtual IEnumerator Coin_Shower () {
		Vector3 offset_location = new Vector3();
			offset_location.x = TRANS_COIN_SPAWN.position.x + 0.31f;
			offset_location.y = TRANS_COIN_SPAWN.position.y + 1.4f;
			offset_location.z = TRANS_COIN_SPAWN.position.z + 2.6f;
		
		// The column count for each row is read through sTools.Get_Pref, with
		// DEFAULT_COIN_ROWS_PER_SHOWER as the second argument.
		int coins_rows = sTools.Get_Pref("coins_rows_per_shower", DEFAULT_COIN_ROWS_PER_SHOWER) ;
		for (int i = 0; i < COINS_PER_SHOWER_ROW; i++) {
			for ( int j = 0; j < coins_rows; j++ ) {
				if (i == 1 && j == 1) {
					continue;
				}
				
				// Unity's integer Random.Range excludes the upper bound, so this draws -1 to 3 and
				// sets the box flag on one draw in five. The same comparison feeds
				// Add_New_Gold_Coin below, so the list a coin joins always matches the flag it was
				// drawn with.
				int random_prefab_value = Random.Range(-1, 4);
				GameObject new_coin = Spawn_Basic_Coin( offset_location, TRANS_COIN_SPAWN.rotation, random_prefab_value == -1 );
				
				Coin coin_script = (Coin) new_coin.GetComponent(typeof(Coin));
				coin_script.Generate_Chocolate_Chips();	
				coin_script.StartCoroutine_Auto( coin_script.Arrive_From_Shower( false ) );
				
				//adding bonus velocity on Z axis
				Vector3 modified_velocity = new_coin.rigidbody.velocity;
				modified_velocity.z = modified_velocity.z + 0.1f;
				new_coin.rigidbody.velocity = modified_velocity;
				
				//adding shower coin to our gold coins array
				Add_New_Gold_Coin( new_coin, random_prefab_value == -1 );
				
				
				
				// Every grid coin starts at the same offset point, and the moves below are
				// relative to it. Row i=0, column j=0 stays exactly at the shower origin, while
				// i=2, j=2 ends at x +0.92 and z +0.66.
				Transform coin_trans = new_coin.transform;
				
				//positioning coin
				
				
				//#1, adjusting x based on j
				// Columns are 0.46 apart along x. In the middle row the outer coins are pulled
				// 0.25 inward. For example, i=1, j=2 ends at x +0.67 and z +0.33 from the shower
				// origin.
				coin_trans.position = new Vector3(coin_trans.position.x + (j) * 0.46f, 
																   coin_trans.position.y, 
																   coin_trans.position.z);
				
				// Only the middle row is pulled inward. With more than 3 columns, any column j of
				// 3 or more in that row gets no correction.
				if (i == 1) {
					if (j == 0) {
						coin_trans.position = new Vector3(coin_trans.position.x + 0.25f, 
																		   coin_trans.position.y, 
																		   coin_trans.position.z);
					}
					else if (j == 2) {
						coin_trans.position = new Vector3(coin_trans.position.x - 0.25f, 
																		   coin_trans.position.y, 
																		   coin_trans.position.z);
					}
				}
				
				//#2, adjusting z based on i
				coin_trans.position = new Vector3(coin_trans.position.x, 
																   coin_trans.position.y, 
																   coin_trans.position.z + i * 0.33f);
				
				yield return new WaitForSeconds(0.1f);
			}
		}
		
		// The number of extra coins is the bonus amount at the current index minus the amount at
		// index 0. At index 0 the difference is 0 and no bonus coins fall; amounts of 5 and 9 at
		// indices 0 and 2 give 4 extra coins.
		for( int i = 0; i < State.bonus_coin_shower_amount[ State.coin_shower_bonus_index ] - State.bonus_coin_shower_amount[0]; i++ ) {
			yield return new WaitForSeconds(0.2f);
			// Spawn_Coin already lists the coin. These coins get Arrive_From_Shower(true) instead
			// of false, and no chocolate chips are generated for them.
			GameObject new_coin = Spawn_Coin( offset_location, TRANS_COIN_SPAWN.rotation );
			Coin coin_script = (Coin) new_coin.GetComponent(typeof(Coin));
			coin_script.StartCoroutine_Auto( coin_script.Arrive_From_Shower( true ) );
			
			Transform coin_trans = new_coin.transform;
			// The float form of Random.Range includes both ends, so a bonus coin lands anywhere
			// from 0 to 0.92 to the right of the offset point and 0 to 0.5 further along z.
			coin_trans.position = new Vector3(coin_trans.position.x + Random.Range(0,0.92f), coin_trans.position.y, coin_trans.position.z);
			coin_trans.position = new Vector3(coin_trans.position.x, coin_trans.position.y, coin_trans.position.z + Random.Range(0,0.5f));
		}
	}
	
	/// <summary>
	/// Uses the same one-in-five box draw as the shower, places the coin, registers it in the
	/// matching gold list and returns it for further setup.
	/// </summary>
	public virtual GameObject Spawn_Coin ( Vector3 location, Quaternion rotation_to_use ) {
		int random_prefab_value = Random.Range(-1, 4);
		GameObject coin_go = Spawn_Basic_Coin( location, rotation_to_use, random_prefab_value == -1 );
		Add_New_Gold_Coin( coin_go, random_prefab_value == -1 );
		
		return coin_go;
	}
	
	/// <summary>
	/// The !coin test also catches destroyed objects. The velocity is added rather than set, so
	/// repeated quakes stack: two quakes on a coin at rest leave it at (0, 3, -2.4).
	/// </summary>
	public virtual void Apply_Earthquake_Velocity ( GameObject coin ) {
		if ( !coin ) return;
		
		coin.rigidbody.velocity = coin.rigidbody.velocity + EARTH_QUAKE_VELOCITY; 
	}
	
	/// <summary>
	/// There is no duplicate check. Pushing the same coin twice lists it twice, and Remove_Coin
	/// then removes only the first entry.
	/// </summary>
	public virtual void Add_New_Gold_Coin ( GameObject coin, bool using_box_collider ) {
		if( using_box_collider ) m_gold_coins_using_box_in_game.Push( coin );
		else m_gold_coins_in_game.Push( coin );
	}
	
	public virtual void Add_New_Special_Coin ( GameObject coin ) {
		m_special_coins_in_game.Push( coin );
	}
	
	//KEEP IN SPAWNER
	//9/3/13
	public virtual IEnumerator Start () {
		// Start runs as a coroutine. After two short waits it either restores the saved field or
		// lays out 32 fresh coins and restores only the specials. m_loaded_all_coins turns true
		// only after that, so a quit during the waits cannot overwrite saved data. Sugar jars and
		// trinkets then load, and PhysicsAdjuster is sent Adjust_Initial_Spawn with
		// DontRequireReceiver, so no error occurs if nothing there handles it.
		yield return new WaitForSeconds(0.01f);
		yield return new WaitForSeconds(0.01f); //our trinket script wont work unless we wait for it...dont know why.
		
		// Save_All_Coins sets saved_all_coins to 1 and the end of Load_All_Coins sets it back to
		// 0. Each save is therefore restored once, and a run that ends without saving starts fresh
		// next time.
		if( sTools.Get_Pref("saved_all_coins", 0) == 1 ) {
			Load_All_Coins();
		}
		else {
			Spawn_Coins( false );
			// On the fresh path the specials are restored after a short wait and are added on top
			// of the 32 new gold coins.
			yield return new WaitForSeconds(0.01f);
			Load_Special_Coins_In_Game();
		}
		
		m_loaded_all_coins = true;
		State.sugar_script.Load_Sugar_Jars();
		State.collections_manager_script.Load_Trinkets_In_Game();
		
		GameObject.Find("PhysicsAdjuster").SendMessage("Adjust_Initial_Spawn", SendMessageOptions.DontRequireReceiver);
	}
	
	public virtual int Choose_Random_New_Special_Coin() {
		// Draws 1 to 5, and types 1 to 4 are returned as drawn. A 5 is replaced according to
		// level: at or above min_level_50_xp_coin it becomes 6, 7 or 8; below that but at or above
		// min_level_30 it becomes 6 or 7; below that but at or above min_level_15 it becomes 6.
		// Below all three the method calls itself and draws again, which can only end on 1 to 4.
		// For example, a 5 drawn at a level between the 15 and 30 thresholds returns 6.
		int random_coin_type = Random.Range(1, 6);
		
		if (random_coin_type == 5) {
				
			if( Progression.current_level < Progression.min_level_50_xp_coin ) {
				if( Progression.current_level < Progression.min_level_30_xp_coin ) {
					if( Progression.current_level < Progression.min_level_15_xp_coin ) {
						random_coin_type = Choose_Random_New_Special_Coin();
					}
					else random_coin_type = 6;
				}
				else random_coin_type = Random.Range(6, 8);
			}
			else random_coin_type = Random.Range(6, 9);
		}
		
		return random_coin_type;
	}
	
	public virtual void Convert_Random_Coin_To_Random_Special () {
		// Always starts the conversion on State.spawner_script with a random type and the sound
		// on. The 0 passed as coin_type is ignored when random is true.
		State.spawner_script.StartCoroutine_Auto( State.spawner_script.Convert_Random_Coin_To_Special( true, 0, true ) );
	}
	
	public virtual IEnumerator Convert_Random_Coin_To_Special (bool random, int coin_type, bool play_SFX) {
		// Coroutine. It picks the type, then a gold coin to replace: a random one from the plain
		// list, or from the box list only when the plain list is empty. If that pick is gone or
		// lies more than 0.75 from x=0, Find_Coin_Not_On_Edge searches for another. If no coin is
		// found the coroutine ends and nothing changes.
		int active_coin_type = 0;
		if ( random ) active_coin_type = Choose_Random_New_Special_Coin();
		else active_coin_type = coin_type;
		
		
		GameObject location_coin = null;
	
		if(m_gold_coins_in_game.length > 0) {
			int random_gc_index = Random.Range(0, m_gold_coins_in_game.length);
			location_coin = (GameObject) m_gold_coins_in_game[random_gc_index];
			if(!location_coin || Mathf.Abs(location_coin.transform.position.x) > 0.75f) {
				location_coin = (GameObject) Find_Coin_Not_On_Edge( random_gc_index, true );
			}
		}
		else if(m_gold_coins_using_box_in_game.length > 0) {
			int random_gc_index = Random.Range(0, m_gold_coins_using_box_in_game.length);
			location_coin = (GameObject) m_gold_coins_using_box_in_game[random_gc_index];
			if(!location_coin || Mathf.Abs(location_coin.transform.position.x) > 0.75f) {
				location_coin = (GameObject) Find_Coin_Not_On_Edge( random_gc_index, false );
			}
		}
		
		if ( !location_coin ) yield break;
		
		
		
		
		// The special coin takes the gold coin's position and rotation. The gold coin is then
		// removed and returned to the pool, so the number of tracked coins does not change.
		GameObject spawned_coin = m_coin_pool_script.get_object(active_coin_type, false);
		
		spawned_coin.transform.position = location_coin.transform.position;
		spawned_coin.transform.rotation = location_coin.transform.rotation;
		spawned_coin.transform.parent = COIN_POOL;
		
		Remove_Coin( location_coin );
		
		Add_New_Special_Coin( spawned_coin );
		
		Coin spawned_coin_script = (Coin) spawned_coin.GetComponent(typeof(Coin));
		spawned_coin_script.StartCoroutine_Auto( spawned_coin_script.Sparkle() );
		
		if( play_SFX ) State.sound_script.play_character_sfx("create_special_coin");
		
		// Four steps of ×1.095, 0.01 s apart, grow the coin to about 1.44 times the scale it had
		// when it came out of the pool. The null check keeps the loop from touching a coin
		// destroyed in the meantime, though the waits still run.
		for( int i = 0; i < 4; i++ ) {
			if( spawned_coin ) spawned_coin.transform.localScale = spawned_coin.transform.localScale * 1.095f;
			yield return new WaitForSeconds(0.01f);
		}
		
		// The save happens after the growth, so the stored position is the one reached after four
		// short waits.
		State.spawner_script.Save_Special_Coins_In_Game();
	}
	
	//edge coins cause serious physics issues with Sugar, need to pick coins that are more in the center if possible
	//9/3/13
	public virtual object Find_Coin_Not_On_Edge ( int original_index, bool pentagon_list ) {
		
		// Walks forward from original_index, wrapping to 0, for at most 20 steps, and returns the
		// first live coin with |x| at most 0.75. With pentagon_list true it walks the plain list
		// first. In either case it then walks the box list, starting again from original_index. It
		// returns null when both walks fail.
		int new_object_index = original_index;
		int i = 0;
		if( pentagon_list ) {
			while( i < 20 ) {
				i++;
				new_object_index++;
				if( new_object_index >= m_gold_coins_in_game.length ) new_object_index = 0;
				// The walk stops once it comes back to the starting index. For example, in a plain
				// list of 5 with original 3, it visits 4, 0, 1 and 2, then stops.
				if(new_object_index == original_index) {
					//cant find a valid object
					break;
				}
				GameObject candidate = (GameObject) m_gold_coins_in_game[new_object_index];
				if(candidate && Mathf.Abs(candidate.transform.position.x) <= 0.75f) {
					return m_gold_coins_in_game[new_object_index];
				}
			}
		}
		
		i = 0;
		if(m_gold_coins_using_box_in_game.length > 0) {
			new_object_index = original_index;
			while( i < 20 ) {
				i++;
				new_object_index++;
				if(new_object_index >= m_gold_coins_using_box_in_game.length) new_object_index = 0;
				if(m_gold_coins_using_box_in_game.length == 0) {
					//cant find a valid object
					break;
				}
				if(new_object_index == original_index) {
					//cant find a valid object
					break;
				}
				GameObject candidate = (GameObject) m_gold_coins_using_box_in_game[new_object_index];
				if(candidate && Mathf.Abs(candidate.transform.position.x) <= 0.75f) {
					return m_gold_coins_using_box_in_game[new_object_index];
				}
			}
		}
		
		return null;
	}
	
	//9/3/13
	public virtual GameObject Get_Random_Gold_Coin_Index () {
		// Returns the element itself, a GameObject, chosen uniformly from the plain gold list; the
		// box and special lists are not considered.
		int array_index = Random.Range(0, m_gold_coins_in_game.length);
		return (GameObject) m_gold_coins_in_game[array_index];
	}


	//KEEP IN SPAWNER
	//9/3/13
	public virtual void Spawn_Coins ( bool resetting ) {
		// Lays out coins relative to TRANS_COIN_SPAWN: 25 in a 5 by 5 grid, 4 in a row offset by
		// half a step, then 3 in a last row. When resetting it stops after 29 coins, leaving out
		// that last row, and adds 0.02 to each row spacing. Every coin gets a random z rotation
		// and touched_down = 1, and the coins in the two back rows are shrunk to 0.96 in x and y.
		Transform spawner_transform = TRANS_COIN_SPAWN;
	
		int coins_to_spawn = 32;
		if(resetting) coins_to_spawn = 29;
	
		float distance_apart = 0.39f;
		float row_distance_apart = 0;
		if(resetting) row_distance_apart = 0.02f;
	
		for(int i = 0; i < coins_to_spawn; i++) {
			int random_prefab_value = Random.Range(-1, 4);
			GameObject new_coin = Spawn_Basic_Coin(spawner_transform.position, spawner_transform.rotation, random_prefab_value == -1);
			Add_New_Gold_Coin( new_coin, random_prefab_value == -1 );
			
			Transform coin_trans = new_coin.transform;
			//positioning coin
			if(i < 25) {
				// The grid slot comes from i: column i % 5, and row i / 5 by integer division. For
				// i=12 the coin moves x +0.78 and z +0.78; when resetting, z becomes 2 × 0.41 =
				// 0.82.
				coin_trans.position = new Vector3(coin_trans.position.x + (i % 5) * distance_apart, coin_trans.position.y, coin_trans.position.z);
				coin_trans.position = new Vector3(coin_trans.position.x, coin_trans.position.y, coin_trans.position.z + (i / 5) * (distance_apart + row_distance_apart));
				
				//rotation offset
				int desired_angle = Random.Range(0,360);
				coin_trans.eulerAngles = new Vector3( coin_trans.eulerAngles.x, coin_trans.eulerAngles.y, desired_angle );
			}
			else if(i < 29) {
				int opposite_index = i - 25;
				// This row of four is shifted half a step (0.195) in x so its coins sit between
				// the grid columns. Its z is five row steps less 0.078, which is 1.872 when not
				// resetting; for i=27, x moves +0.975.
				coin_trans.position = new Vector3(coin_trans.position.x + ((opposite_index % 5) * distance_apart) + (0.5f * distance_apart), coin_trans.position.y, coin_trans.position.z);
				coin_trans.position = new Vector3(coin_trans.position.x, coin_trans.position.y, coin_trans.position.z + (5) * (distance_apart + row_distance_apart) - (distance_apart * 0.20f));
				
				int desired_angle = Random.Range(0,360);
				coin_trans.eulerAngles = new Vector3( coin_trans.eulerAngles.x, coin_trans.eulerAngles.y, desired_angle );
				
				//scale
				coin_trans.localScale = new Vector3(coin_trans.localScale.x * 0.96f, coin_trans.localScale.y, coin_trans.localScale.z);
				coin_trans.localScale = new Vector3(coin_trans.localScale.x, coin_trans.localScale.y * 0.96f, coin_trans.localScale.z);
			}
			else if(i < 32) {
				int opposite_index = i - 29;
				// The last three coins start one full step in, so i=29 to 31 sit at x +0.39, +0.78
				// and +1.17. Their z is six row steps less 0.117, which is 2.223.
				coin_trans.position = new Vector3(coin_trans.position.x + ((opposite_index * distance_apart) + (1 * distance_apart)), coin_trans.position.y, coin_trans.position.z);
				coin_trans.position = new Vector3(coin_trans.position.x, coin_trans.position.y, coin_trans.position.z + (6) * (distance_apart + row_distance_apart) - (distance_apart * 0.3f));
				
				//rotation offset
				int desired_angle = Random.Range(0,360);
				coin_trans.eulerAngles = new Vector3( coin_trans.eulerAngles.x, coin_trans.eulerAngles.y, desired_angle );
				
				//scale
				coin_trans.localScale = new Vector3(coin_trans.localScale.x * 0.96f, coin_trans.localScale.y, coin_trans.localScale.z);
				coin_trans.localScale = new Vector3(coin_trans.localScale.x, coin_trans.localScale.y * 0.96f, coin_trans.localScale.z);
			}
				
			Coin new_coin_script = (Coin) new_coin.GetComponent(typeof(Coin));
			// Load_All_Coins sets this same flag on the coins it restores.
			new_coin_script.touched_down = 1;
			
			new_coin_script.Generate_Chocolate_Chips();
		}
	}

	//9/3/13
	public virtual void Load_All_Coins () {
		
		//LOAD GOLD COINS - NO BOX
		int num_gc_saved = sTools.Get_Pref("s_nb_coins_saved", 0);
	
		//load number of coins
		for(int i = 0; i < num_gc_saved; i++) {
			// Restores the field written by Save_All_Coins in three passes over its key families:
			// plain gold, box gold, then specials. Each coin is taken at the spawn point, and its
			// position and Euler angles are then overwritten one component at a time from the
			// stored keys.
			GameObject saved_big_coin = Spawn_Basic_Coin( TRANS_COIN_SPAWN.position, TRANS_COIN_SPAWN.rotation, false );
			Coin saved_coin_script = (Coin) saved_big_coin.GetComponent(typeof(Coin));
			saved_coin_script.Generate_Chocolate_Chips();
			saved_coin_script.touched_down = 1;
		
			Transform saved_coin_trans = saved_big_coin.transform;
		
			float coinx = sTools.Get_Pref("s_nbCoinx" + i, 0.0f);
			saved_coin_trans.position = new Vector3(coinx, saved_coin_trans.position.y, saved_coin_trans.position.z);
		
			float coiny = sTools.Get_Pref("s_nbCoiny" + i, 0.0f);
			saved_coin_trans.position = new Vector3(saved_coin_trans.position.x, coiny, saved_coin_trans.position.z);
		
			float coinz = sTools.Get_Pref("s_nbCoinz" + i, 0.0f);
			saved_coin_trans.position = new Vector3(saved_coin_trans.position.x, saved_coin_trans.position.y, coinz);
		
			float coinax = sTools.Get_Pref("s_nbCoinax" + i, 0.0f);
			saved_coin_trans.eulerAngles = new Vector3(coinax, saved_coin_trans.eulerAngles.y, saved_coin_trans.eulerAngles.z);
		
			float coinay = sTools.Get_Pref("s_nbCoinay" + i, 0.0f);
			saved_coin_trans.eulerAngles = new Vector3(saved_coin_trans.eulerAngles.x, coinay, saved_coin_trans.eulerAngles.z);
		
			float coinaz = sTools.Get_Pref("s_nbCoinaz" + i, 0.0f);
			saved_coin_trans.eulerAngles = new Vector3(saved_coin_trans.eulerAngles.x, saved_coin_trans.eulerAngles.y, coinaz);
			
			// The coin is listed before the bounds check because Remove_Coin only returns coins it
			// finds in a list. Checking first would leave an out-of-bounds coin in place and
			// untracked.
			Add_New_Gold_Coin( saved_big_coin, false );
			Destroy_If_Out_Of_Bounds( saved_coin_trans );
		}
	
	
		//LOAD GOLD COINS - WITH BOX
		int num_gc_w_box_saved = sTools.Get_Pref("s_b_coins_saved", 0);
	
		//load number of coins
		for(int i = 0; i < num_gc_w_box_saved; i++) {
			// Same restore for the box list: coins are drawn with the box flag and read from the
			// s_bCoin keys.
			GameObject saved_big_coin = Spawn_Basic_Coin( TRANS_COIN_SPAWN.position, TRANS_COIN_SPAWN.rotation, true );
			Coin saved_coin_script = (Coin) saved_big_coin.GetComponent(typeof(Coin));
			saved_coin_script.Generate_Chocolate_Chips();
			saved_coin_script.touched_down = 1;
		
			Transform saved_coin_trans = saved_big_coin.transform;
		
			float coinx = sTools.Get_Pref("s_bCoinx" + i, 0.0f);
			saved_coin_trans.position = new Vector3(coinx, saved_coin_trans.position.y, saved_coin_trans.position.z);
		
			float coiny = sTools.Get_Pref("s_bCoiny" + i, 0.0f);
			saved_coin_trans.position = new Vector3(saved_coin_trans.position.x, coiny, saved_coin_trans.position.z);
		
			float coinz = sTools.Get_Pref("s_bCoinz" + i, 0.0f);
			saved_coin_trans.position = new Vector3(saved_coin_trans.position.x, saved_coin_trans.position.y, coinz);
		
			float coinax = sTools.Get_Pref("s_bCoinax" + i, 0.0f);
			saved_coin_trans.eulerAngles = new Vector3(coinax, saved_coin_trans.eulerAngles.y, saved_coin_trans.eulerAngles.z);
		
			float coinay = sTools.Get_Pref("s_bCoinay" + i, 0.0f);
			saved_coin_trans.eulerAngles = new Vector3(saved_coin_trans.eulerAngles.x, coinay, saved_coin_trans.eulerAngles.z);
		
			float coinaz = sTools.Get_Pref("s_bCoinaz" + i, 0.0f);
			saved_coin_trans.eulerAngles = new Vector3(saved_coin_trans.eulerAngles.x, saved_coin_trans.eulerAngles.y, coinaz);
			
			Add_New_Gold_Coin( saved_big_coin, true );
			Destroy_If_Out_Of_Bounds( saved_coin_trans );
		}
		
		// Set before the specials are restored so that later calls to Save_Special_Coins_In_Game
		// can write. The saved count is capped at 10, so an eleventh stored special is never
		// restored.
		m_loaded_special_coins = true;
		//LOAD SPECIAL COINS - not including huge gold coins
		int num_sp_coins_saved = sTools.Get_Pref("sp_coins_saved", 0);
		if( num_sp_coins_saved > 10 ) num_sp_coins_saved = 10;
	
		//load number of coins
		for(int i = 0; i < num_sp_coins_saved; i++) {
			int coin_type = sTools.Get_Pref("s_sp_coin_type" + i, 1);
			GameObject saved_sp_coin = null;
			// A giant cookie is taken from pool slot 0 and then given its type by Set_Coin_Type.
			if( coin_type != State.Giant_Coin_Index) { //normal gold coins don't get converted to gold cookies.
				saved_sp_coin = m_coin_pool_script.get_object( coin_type, false );
			}
			else {
				saved_sp_coin = m_coin_pool_script.get_object(0, false);
			}
			saved_sp_coin.transform.position = TRANS_COIN_SPAWN.position;
			saved_sp_coin.transform.rotation = TRANS_COIN_SPAWN.rotation;
			saved_sp_coin.transform.parent = COIN_POOL;
			
			Coin spawned_coin_script = (Coin) saved_sp_coin.GetComponent(typeof(Coin));
			spawned_coin_script.Set_Coin_Type( coin_type );
			// A giant coin is converted rather than listed here. Every other special is pushed
			// onto the special list and set to SPECIAL_COIN_SIZE on every axis.
			if( spawned_coin_script.Is_Giant_Coin() ) {
				spawned_coin_script.touched_down = 1;
				spawned_coin_script.Convert_To_Giant_Cookie();
			}
			else {
				Add_New_Special_Coin( saved_sp_coin );
				saved_sp_coin.transform.localScale = new Vector3(SPECIAL_COIN_SIZE, SPECIAL_COIN_SIZE, SPECIAL_COIN_SIZE);
			}
		
			Transform saved_coin_trans = saved_sp_coin.transform;
		
			float coinx = sTools.Get_Pref("s_sp_coin_x" + i, 0.0f);
			saved_coin_trans.position = new Vector3(coinx, saved_coin_trans.position.y, saved_coin_trans.position.z);
		
			float coiny = sTools.Get_Pref("s_sp_coin_y" + i, 0.0f);
			saved_coin_trans.position = new Vector3(saved_coin_trans.position.x, coiny, saved_coin_trans.position.z);
		
			float coinz = sTools.Get_Pref("s_sp_coin_z" + i, 0.0f);
			saved_coin_trans.position = new Vector3(saved_coin_trans.position.x, saved_coin_trans.position.y, coinz);
		
			float coinax = sTools.Get_Pref("s_sp_coin_ax" + i, 0.0f);
			saved_coin_trans.eulerAngles = new Vector3(coinax, saved_coin_trans.eulerAngles.y, saved_coin_trans.eulerAngles.z);
		
			float coinay = sTools.Get_Pref("s_sp_coin_ay" + i, 0.0f);
			saved_coin_trans.eulerAngles = new Vector3(saved_coin_trans.eulerAngles.x, coinay, saved_coin_trans.eulerAngles.z);
		
			float coinaz = sTools.Get_Pref("s_sp_coin_az" + i, 0.0f);
			saved_coin_trans.eulerAngles = new Vector3(saved_coin_trans.eulerAngles.x, saved_coin_trans.eulerAngles.y, coinaz);
		
			Destroy_If_Out_Of_Bounds( saved_coin_trans );
		}
		
		// Cleared so that the next Start restores a saved set only if Save_All_Coins has run again
		// since, for example on quit.
		PlayerPrefs.SetInt("saved_all_coins", 0);
	}
	
	//KEEP IN SPAWNER
	//9/3/13
	public virtual void OnApplicationQuit () {
		// Only saves. On a quit before Start has finished loading, Save_All_Coins returns without
		// writing.
		Save_All_Coins();
	}
	
	/// <summary>
	/// Destroys every tracked coin with Destroy rather than returning it to the pool and replaces
	/// each list with a new empty Array. It then lays out 29 fresh gold coins through
	/// Spawn_Coins(true); no specials are created.
	/// </summary>
	public virtual void Reset_All_Coins () {
		for( int i = 0; i < m_gold_coins_in_game.length; i++ ) {
			GameObject active_coin = (GameObject) m_gold_coins_in_game[i];
			Destroy( active_coin );
		}
		m_gold_coins_in_game = new Array();
		for( int i = 0; i < m_gold_coins_using_box_in_game.length; i++ ) {
			GameObject active_coin = (GameObject) m_gold_coins_using_box_in_game[i];
			Destroy( active_coin );
		}
		m_gold_coins_using_box_in_game = new Array();
		for( int i = 0; i < m_special_coins_in_game.length; i++ ) {
			GameObject active_coin = (GameObject) m_special_coins_in_game[i];
			Destroy( active_coin );
		}
		m_special_coins_in_game = new Array();
		Spawn_Coins( true );
	}
	
	public virtual void Save_All_Coins () {
		//Don't attempt to save or we may overwrite our saved data with an empty set
		if( !m_loaded_all_coins ) return;
		
		// Writes each list under its own key family, indexed by a running count that skips entries
		// failing !coin so the keys stay dense. For example, [A, destroyed, B] writes A at 0, B at
		// 1 and a count of 2. Keys above the count keep their old values, and the loader never
		// reads them.
		int num_coins_saved = 0;
		//save the size of our normal gc array, also the x y z positions of each coin diff.
		for( int i = 0; i < m_gold_coins_in_game.length; i++ ) {
			GameObject active_coin = (GameObject) m_gold_coins_in_game[i];
			//if coin is null we cant do this
			if( !active_coin ) continue; //dont save coins that have been popped.
			
			Transform active_coin_transform = active_coin.transform;
			
			PlayerPrefs.SetFloat("s_nbCoinx" + num_coins_saved, active_coin_transform.position.x);
			PlayerPrefs.SetFloat("s_nbCoiny" + num_coins_saved, active_coin_transform.position.y);
			PlayerPrefs.SetFloat("s_nbCoinz" + num_coins_saved, active_coin_transform.position.z);
			PlayerPrefs.SetFloat("s_nbCoinax" + num_coins_saved, active_coin_transform.eulerAngles.x);
			PlayerPrefs.SetFloat("s_nbCoinay" + num_coins_saved, active_coin_transform.eulerAngles.y);
			PlayerPrefs.SetFloat("s_nbCoinaz" + num_coins_saved, active_coin_transform.eulerAngles.z);	
			num_coins_saved++;
		}
		PlayerPrefs.SetInt("s_nb_coins_saved", num_coins_saved);
		
		
		//gold coins using box collider
		num_coins_saved = 0;
		//save the size of our normal gc array, also the x y z positions of each coin diff.
		for( int i = 0; i < m_gold_coins_using_box_in_game.length; i++ ) {
			GameObject active_coin = (GameObject) m_gold_coins_using_box_in_game[i];
			//if coin is null we cant do this
			if( !active_coin ) continue; //dont save coins that have been popped.
			
			Transform active_coin_transform = active_coin.transform;
			
			PlayerPrefs.SetFloat("s_bCoinx" + num_coins_saved, active_coin_transform.position.x);
			PlayerPrefs.SetFloat("s_bCoiny" + num_coins_saved, active_coin_transform.position.y);
			PlayerPrefs.SetFloat("s_bCoinz" + num_coins_saved, active_coin_transform.position.z);
			PlayerPrefs.SetFloat("s_bCoinax" + num_coins_saved, active_coin_transform.eulerAngles.x);
			PlayerPrefs.SetFloat("s_bCoinay" + num_coins_saved, active_coin_transform.eulerAngles.y);
			PlayerPrefs.SetFloat("s_bCoinaz" + num_coins_saved, active_coin_transform.eulerAngles.z);	
			num_coins_saved++;
		}
		PlayerPrefs.SetInt("s_b_coins_saved", num_coins_saved);
		
		
		num_coins_saved = 0;
		//save the size of our normal gc array, also the x y z positions of each coin diff.
		Coin active_coin_script;
		for( int i = 0; i < m_special_coins_in_game.length; i++ ) {
			GameObject active_coin = (GameObject) m_special_coins_in_game[i];
			//if coin is null we cant do this
			if( !active_coin ) continue; //dont save coins that have been popped.
			
			Transform active_coin_transform = active_coin.transform;
			active_coin_script = (Coin) active_coin.GetComponent(typeof(Coin));
			
			// The type is stored from the coin script so that the loaders can draw the matching
			// pool slot; position and all three angles follow.
			PlayerPrefs.SetInt("s_sp_coin_type" + num_coins_saved, active_coin_script.m_coin_type);
			PlayerPrefs.SetFloat("s_sp_coin_x" + num_coins_saved, active_coin_transform.position.x);
			PlayerPrefs.SetFloat("s_sp_coin_y" + num_coins_saved, active_coin_transform.position.y);
			PlayerPrefs.SetFloat("s_sp_coin_z" + num_coins_saved, active_coin_transform.position.z);
			PlayerPrefs.SetFloat("s_sp_coin_ax" + num_coins_saved, active_coin_transform.eulerAngles.x);
			PlayerPrefs.SetFloat("s_sp_coin_ay" + num_coins_saved, active_coin_transform.eulerAngles.y);
			PlayerPrefs.SetFloat("s_sp_coin_az" + num_coins_saved, active_coin_transform.eulerAngles.z);	
			num_coins_saved++;
		}
		PlayerPrefs.SetInt("sp_coins_saved", num_coins_saved);
		// Set only after every count has been written; it is what makes Start choose
		// Load_All_Coins next time.
		PlayerPrefs.SetInt("saved_all_coins", 1);
	}
	
	public virtual void Save_Special_Coins_In_Game () {
		//Don't attempt to save or we may overwrite our saved data with an empty set
		if( !m_loaded_special_coins ) return;
		
		// A lighter save of the special list only: type, x, z and the count. The y and angle keys
		// keep whatever Save_All_Coins last wrote, and Load_Special_Coins_In_Game does not read
		// them.
		int num_coins_saved = 0;
		//save the size of our normal gc array, also the x y z positions of each coin diff.
		Coin active_coin_script;
		for( int i = 0; i < m_special_coins_in_game.length; i++ ) {
			GameObject active_coin = (GameObject) m_special_coins_in_game[i];
			//if coin is null we cant do this
			if( !active_coin ) continue; //dont save coins that have been popped.
			
			active_coin_script = (Coin) active_coin.GetComponent(typeof(Coin));
			Transform active_coin_transform = active_coin.transform;
			
			PlayerPrefs.SetInt("s_sp_coin_type" + num_coins_saved, active_coin_script.m_coin_type);
			PlayerPrefs.SetFloat("s_sp_coin_x" + num_coins_saved, active_coin_transform.position.x);
			PlayerPrefs.SetFloat("s_sp_coin_z" + num_coins_saved, active_coin_transform.position.z);		
			num_coins_saved++;
		}
		PlayerPrefs.SetInt("sp_coins_saved", num_coins_saved);
	}
	
	public virtual void Load_Special_Coins_In_Game () {
		// Restores up to 10 specials from the keys written by either save, using stored x and z.
		// Unlike Load_All_Coins, it sets no rotation, no parent and no start at the spawn point.
		// The flag is set first, so saves are allowed from then on.
		m_loaded_special_coins = true;
		//LOAD SPECIAL COINS - not including huge gold coins
		int num_sp_coins_saved = sTools.Get_Pref("sp_coins_saved", 0);
		if( num_sp_coins_saved > 10 ) num_sp_coins_saved = 10;
	
		//load number of coins
		for(int i = 0; i < num_sp_coins_saved; i++) {
			int coin_type = sTools.Get_Pref("s_sp_coin_type" + i, 1);
			GameObject saved_sp_coin = null;
			if( coin_type != State.Giant_Coin_Index) { //normal gold coins don't get converted to gold cookies.
				saved_sp_coin = m_coin_pool_script.get_object( coin_type, false );
			}
			else {
				saved_sp_coin = m_coin_pool_script.get_object(0, false);
			}
			
			
			Coin spawned_coin_script = (Coin) saved_sp_coin.GetComponent(typeof(Coin));
			Transform saved_coin_trans = saved_sp_coin.transform;
			spawned_coin_script.Set_Coin_Type( coin_type );
			if( spawned_coin_script.Is_Giant_Coin() ) {
				spawned_coin_script.touched_down = 1;
				spawned_coin_script.Convert_To_Giant_Cookie();
			}
			else {
				Add_New_Special_Coin( saved_sp_coin );
				saved_sp_coin.transform.localScale = new Vector3(SPECIAL_COIN_SIZE, SPECIAL_COIN_SIZE, SPECIAL_COIN_SIZE);
			}
		
			float coinx = sTools.Get_Pref("s_sp_coin_x" + i, 0.0f);
			saved_coin_trans.position = new Vector3(coinx, saved_coin_trans.position.y, saved_coin_trans.position.z);
			
			// y is 0.27 whatever was saved.
			float coiny = 0.27f;
			saved_coin_trans.position = new Vector3( saved_coin_trans.position.x, coiny, saved_coin_trans.position.z );
		
			float coinz = sTools.Get_Pref("s_sp_coin_z" + i, 0.0f);
			saved_coin_trans.position = new Vector3(saved_coin_trans.position.x, saved_coin_trans.position.y, coinz);
			
			Destroy_If_Out_Of_Bounds( saved_coin_trans );
		}
	}
	
	
	public virtual void Destroy_If_Out_Of_Bounds ( Transform coin_transform ) {
		// Removes the coin through Remove_Coin, which hands it back to the pool, when any axis
		// lies outside the LOAD bounds. For example, (1.35, 0.2, 0) fails the x range and is
		// removed, while (1.3, 0.2, 0) stays.
		bool outside = false;
		if( coin_transform.position.x < LOAD_MIN_X || coin_transform.position.x > LOAD_MAX_X ) outside = true;
		if( coin_transform.position.y < LOAD_MIN_Y || coin_transform.position.y > LOAD_MAX_Y ) outside = true;
		if( coin_transform.position.z < LOAD_MIN_Z || coin_transform.position.z > LOAD_MAX_Z ) outside = true;
		
		if ( outside ) Remove_Coin( coin_transform.gameObject );
	}
	
	/// <summary>
	/// Takes the coin out of whichever list holds it and hands it back to the pool.
	/// </summary>
	public virtual void Remove_Coin ( GameObject coin ) {
		// The lists are searched in the order plain, box, special, and only the first match is
		// removed before the method returns, so removing an entry mid-loop never skips another. A
		// coin found in no list is neither removed nor returned to the pool.
		foreach( Array coins in new Array[] { m_gold_coins_in_game, m_gold_coins_using_box_in_game, m_special_coins_in_game } ) {
			for( int i = 0; i < coins.length; i++ ) {
				if( (GameObject) coins[i] == coin ) {
					coins.RemoveAt(i);
					m_coin_pool_script.return_object( coin );
					return;
				}
			}
		}
	}
}
