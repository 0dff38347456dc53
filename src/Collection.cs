/*
 * Tracks one collection of trinkets, keeping a count per item in PlayerPrefs under the key
 * "collectable" + collection index + item index, so item 3 of collection 2 is read from
 * "collectable23". The collection's tier is the smallest count across all items, capped at
 * MAX_TIER. Clicked_Collectable picks which item is on display, and the buy or sell path then
 * changes that item's count and the player's sugar or coins. After that, Update_Tier_Status
 * recomputes the tier, changes the lock icon and refreshes the bonus through State. Set_Messages
 * must run before Update_Tier_Status, because it sets the pref key the tier is written to.
 */
using UnityEngine;
using Boo.Lang;
[System.Serializable]
public class Collection : MonoBehaviour
{
	/// <summary>
	/// Appears in every pref key this class reads or writes, so two collections with the same index
	/// share counts.
	/// </summary>
	public int m_collection_index ;
	/// <summary>
	/// Index into the parallel item arrays, set by Clicked_Collectable and used by buying, selling
	/// and unclicking.
	/// </summary>
	private  int m_object_on_display_index ;
	/// <summary>
	/// Coin amount the player gets when selling one item.
	/// </summary>
	public  int TRINKET_VALUE ;
	/// <summary>
	/// Sugar deducted when buying one item.
	/// </summary>
	public  int TRINKET_BUY_PRICE ;
	/// <summary>
	/// Count labels, matched by index with A_COLLECTABLE_OBJECTS.
	/// </summary>
	public  TextMesh[] A_COLLECTABLES_TEXT ;
	public  GameObject[] A_COLLECTABLE_OBJECTS ;
	public  string COLLECTION_TYPE ;
	public  string m_bonus_message ;
	private  string m_sell_message ;
	public  GameObject OBJ_T_TITLE ;
	public  GameObject[] A_TRINKET_PREFABS ;
	public  float BEST_VISIBILITY_POS_Y ;
	public  GameObject OBJ_LOCK ;
	private  string m_bonus_pref_string ;
	/// <summary>
	/// Upper bound on the computed tier; it also indexes TEXTURE_LOCK_AND_TIERS through
	/// Switch_Tier_Icon.
	/// </summary>
	private  int MAX_TIER = 6;

	public virtual void Start()
	{
		// Runs first so m_bonus_pref_string and the messages exist before any tier update.
		Set_Messages();
		Switch_Tier_Icon(Get_Tier());
		Set_Rendering();
	}
	public virtual void Set_Rendering()
	{
		for ( int i = 0; i < A_COLLECTABLES_TEXT.Length; i++ ) {
			A_COLLECTABLES_TEXT[i].gameObject.GetComponent<Renderer>().material.color = Color.black;
		}
		OBJ_T_TITLE.GetComponent<Renderer>().material.color = Color.black;
	}
	public virtual System.Collections.IEnumerator Attach_Lock_Icon()
	{
		// Waits 0.1 seconds before reparenting the lock under this object.
		yield return new WaitForSeconds( 0.1f );
		OBJ_LOCK.transform.parent = transform;
	}
	public virtual void Switch_Tier_Icon( int tier )
	{
		// Tier 0 picks the first texture in the manager's array, so that array needs MAX_TIER + 1
		// entries.
		OBJ_LOCK.GetComponent<Renderer>().material.mainTexture = State.collections_manager_script.TEXTURE_LOCK_AND_TIERS[tier];
	}
	public virtual bool Update_Tier_Status()
	{
		// The current tier comes from the bonus index in State, not from the counts, so it can
		// differ from the tier computed below.
		int tier = Get_Tier();
		// Starts from item 0's count and keeps the lowest count. For counts 3, 1 and 2 the tier is
		// 1, and for counts 8, 9 and 7 it is 7, capped to 6.
		int new_tier = sTools.Get_Pref( "collectable" + m_collection_index + "0", 0 );
		for ( int i = 1; i < A_COLLECTABLE_OBJECTS.Length; i++ ) {
			int val = sTools.Get_Pref( "collectable" + m_collection_index + i, 0 );
			if ( val < new_tier ) {
				new_tier = val;
			}
		}
		if ( new_tier > MAX_TIER ) {
			new_tier = MAX_TIER;
		}
		// A drop swaps the icon after a 0.5 second delay, while a raise hands off to the manager's
		// unlocking display. An equal tier only rewrites the pref and the bonus.
		if ( tier > new_tier ) {
			StartCoroutine_Auto( Drop_Tier( new_tier ) );
		} else {
			if ( new_tier > tier ) {
				Raise_Tier( new_tier );
			}
		}
		// Stores the new tier under the key Set_Messages chose, then lets State reapply the bonus.
		PlayerPrefs.SetInt( m_bonus_pref_string, new_tier );
		Apply_Collection_Bonus( new_tier );
		return true;
	}
	public virtual System.Collections.IEnumerator Drop_Tier( int new_tier )
	{
		yield return new WaitForSeconds(.5f);
		Switch_Tier_Icon( new_tier );
		State.sound_script.play_menu_sfx( "collection_relocked" );
	}
	public virtual void Raise_Tier( int tier )
	{
		State.collections_manager_script.StartCoroutine_Auto( State.collections_manager_script.Unlocking_Display( m_collection_index, tier ) );
	}
	public virtual int Get_Tier( )
	{
		 // Maps each collection type to its bonus index in State; any unmatched type counts as
		 // tier 0.
		 if (COLLECTION_TYPE == "Chocolates") {
			return State.coin_regen_bonus_index;
		}
		if (COLLECTION_TYPE == "Pies") {
			return State.coin_walls_bonus_index;
		}
		if (COLLECTION_TYPE == "Cupcakes") {
			return State.special_coin_value_bonus_index;
		}
		if (COLLECTION_TYPE == "Donuts") {
			return State.drop_frequency_bonus_index;
		}
		if (COLLECTION_TYPE == "Snowflake Cookies") {
			return State.save_from_sides_bonus_index;
		}
		if (COLLECTION_TYPE == "Cheesecakes") {
			return State.coin_shower_bonus_index;
		}
		if (COLLECTION_TYPE == "Cakes") {
			return State.bonus_xp_for_prizes_and_special_coins;
		}
		return 0;
	}
	public virtual void Clicked_Yes_To_Buy_Sell( bool buying )
	{
		bool show_lock_warning = Selling_Will_Lock_Bonus();
		// Same key form as elsewhere; the empty string only forces string concatenation.
		string pref_string = "collectable" + m_collection_index + string.Empty + m_object_on_display_index;
		int previous_sell_count = sTools.Get_Pref( pref_string, 0 );
		//buy new one
		if (buying) {
			// Without enough sugar, nothing changes and only the refusal sound plays.
			if (Sugar.player_sugar >= TRINKET_BUY_PRICE) {
				// The tier is recomputed before the count goes up so the metrics event can report
				// the tier from before the purchase.
				int prior_tier = sTools.Get_Pref( "collectable" + m_collection_index + "0", 0 );
				for ( int i = 1; i < A_COLLECTABLE_OBJECTS.Length; i++ ) {
					int val = sTools.Get_Pref( "collectable" + m_collection_index + i, 0 );
					if (val < prior_tier) { prior_tier = val; }
				}
				
				// Sugar and level are captured before Add_Sugar runs and before the tier changes.
				int priorSugar = Sugar.player_sugar;
				int priorLevel = Progression.current_level;
				
				State.sound_script.play_menu_sfx( "sell" );
				previous_sell_count += 1;
				PlayerPrefs.SetInt( pref_string, previous_sell_count );
				A_COLLECTABLES_TEXT[m_object_on_display_index].text = "x" + previous_sell_count;
				State.sugar_script.Add_Sugar( - TRINKET_BUY_PRICE );
				State.prizes_buysell_script.Open_Buy_Sell_Window( COLLECTION_TYPE, TRINKET_BUY_PRICE, TRINKET_VALUE );
				// Runs after the pref write, so the new count is part of the minimum.
				Update_Tier_Status();
				// Must come after the pref write, because it reads the counts again to get the
				// tier after the purchase.
				GatherEventParametersPrizePurchase(priorLevel,prior_tier,priorSugar);
			} else {
				State.sound_script.play_menu_sfx( "cant_sell" );
			}
		}
		//sell trinket
		else {
			// A count of 0 refuses the sale, so counts never go below 0 through this path.
			if (previous_sell_count > 0) {
				State.sound_script.play_menu_sfx( "sell" );
				previous_sell_count -= 1;
				PlayerPrefs.SetInt( pref_string, previous_sell_count );
				A_COLLECTABLES_TEXT[m_object_on_display_index].text = "x" + previous_sell_count;
				// Adds the coins through a coroutine on the player script, not on this object.
				State.pan_player_script.StartCoroutine_Auto( State.pan_player_script.Add_Coin_To_Player( TRINKET_VALUE, true ) );
				State.prizes_buysell_script.Open_Buy_Sell_Window( COLLECTION_TYPE, TRINKET_BUY_PRICE, TRINKET_VALUE );
				Update_Tier_Status();
			} else {
				State.sound_script.play_menu_sfx( "cant_sell" );
			}
		}
	}
	public virtual void Sell_Trinket()
	{
		Update_Tier_Status();
	}
	public virtual void Unclick_Collectable()
	{
		// Moves the selection box 100 units lower and turns the label black again.
		float new_pos_y = State.collections_manager_script.TRANS_SELECTION_BOX.position.y - 100;
		var new_pos = State.collections_manager_script.TRANS_SELECTION_BOX.position;
		new_pos.y = new_pos_y;
		State.collections_manager_script.TRANS_SELECTION_BOX.position = new_pos;
		A_COLLECTABLES_TEXT[m_object_on_display_index].GetComponent<Renderer>().material.color = Color.black;
	}
	public virtual GameObject Clicked_Collectable( GameObject clicked_object )
	{
		int i = 0;
		// If nothing matches, the loop ends with i equal to the array length and the display index
		// keeps its old value.
		for( ; i<A_COLLECTABLE_OBJECTS.Length; i++ ) {
			if ( clicked_object == A_COLLECTABLE_OBJECTS[i] ) {
				m_object_on_display_index = i;
				break;
			}
		}
		Set_Messages();
		State.collections_manager_script.TRANS_SELECTED_LOCK_BOX.gameObject.active = false;
		A_COLLECTABLES_TEXT[m_object_on_display_index].GetComponent<Renderer>().material.color = Color.white;
		// Label queue 3400 is above the box's 3300, so Unity draws the label after the box and it
		// shows on top.
		A_COLLECTABLES_TEXT[m_object_on_display_index].GetComponent<Renderer>().material.renderQueue = 3400;
		State.collections_manager_script.TRANS_SELECTION_BOX.position = A_COLLECTABLES_TEXT[m_object_on_display_index].transform.position;
		State.collections_manager_script.TRANS_SELECTION_BOX.parent = State.collections_manager_script.transform;
		State.collections_manager_script.TRANS_SELECTION_BOX.GetComponent<Renderer>().material.renderQueue = 3300;
		State.prizes_buysell_script.Open_Buy_Sell_Window( COLLECTION_TYPE, TRINKET_BUY_PRICE, TRINKET_VALUE );
		// Returns the prefab at the matched index, so A_TRINKET_PREFABS lines up with
		// A_COLLECTABLE_OBJECTS.
		return A_TRINKET_PREFABS[i];
	}
	public virtual bool Selling_Will_Lock_Bonus()
	{
		// Returns true only when the displayed item has exactly 1 copy and every item has at least
		// 1. Selling that copy would then drop the minimum, and so the tier, to 0.
		if (sTools.Get_Pref( "collectable" + m_collection_index + m_object_on_display_index, 0 ) != 1) {
			return false;
		}
		for ( int i = 0; i < A_COLLECTABLE_OBJECTS.Length; i++ ) {
			if (sTools.Get_Pref( "collectable" + m_collection_index + i, 0 ) < 1) {
				return false;
			}
		}
		return true;
	}
	public virtual void Apply_Collection_Bonus( int completed_value )
	{
		//applies enhancements as player collects
		if (COLLECTION_TYPE == "Donuts") {
			State.Set_Current_Drop_Frequency_Index();
		}else {
			if (COLLECTION_TYPE == "Cupcakes") {
				State.Set_Current_Special_Coin_Value_Index();
			}else {
				if (COLLECTION_TYPE == "Pies") {
					State.Set_Current_Barrier_Duration_Index();
				}else {
					if (COLLECTION_TYPE == "Chocolates") {
						State.Set_Coin_Regeneration_Index();
					}else {
						if (COLLECTION_TYPE == "Cheesecakes") {
							State.Set_Current_Coin_Shower_Index();
						}else {
							if (COLLECTION_TYPE == "Cakes") {
								State.Set_Current_XP_Bonus_Value();
							}else {
								if (COLLECTION_TYPE == "Snowflake Cookies") {
									State.Set_Current_Chance_To_Save_Index();
								}
							}
						}
					}
				}
			}
		}
	}
	
	public virtual void Set_Messages( )
	{
		// For unmatched types the fields keep whatever values they held before.
		int value = TRINKET_VALUE;
		if (COLLECTION_TYPE == "Donuts") {
			m_bonus_pref_string = "donuts_cbonus";
			m_bonus_message = "Special Cookies and Treats appear\nmore often.  Higher tiers make\nthem appear even more often.";
			m_sell_message = "Sell 1 Donut for " + value + " Cookies.";
		} else {
			if (COLLECTION_TYPE == "Cupcakes") {
				m_bonus_pref_string = "cupcakes_cbonus";
				m_bonus_message = "Get extra Cookies whenever\na Special Cookie drops.  Higher tiers\ngive even more Cookies";
				m_sell_message = "Sell 1 Cupcake for " + value + " Cookies.";
			} else {
				if (COLLECTION_TYPE == "Pies") {
					m_bonus_pref_string = "pies_cbonus";
					m_bonus_message = "Candy Cane Walls stay up longer.\nHigher tiers make Candy Cane\nWalls stay up even longer";
					m_sell_message = "Sell 1 Pie for " + value + " Cookies.";
				} else {
					if (COLLECTION_TYPE == "Chocolates") {
						m_bonus_pref_string = "chocolates_cbonus";
						m_bonus_message = "Cookies regenerate faster.\nHigher tiers give even faster\nregeneration.";
						m_sell_message = "Sell 1 Chocolate for " + value + " Cookies.";
					} else {
						if (COLLECTION_TYPE == "Cheesecakes") {
							m_bonus_pref_string = "cheesecakes_cbonus";
							m_bonus_message = "Cookie Showers drop more Cookies\nHigher tiers make them\ndrop even more Cookies.";
							m_sell_message = "Sell 1 Cheesecake for " + value + " Cookies.";
						} else {
							if (COLLECTION_TYPE == "Cakes") {
								m_bonus_pref_string = "cakes_cbonus";
								m_bonus_message = "Special Cookies and Treats give\nmore XP. Higher tiers will\ngive even more XP.";
								m_sell_message = "Sell 1 Cake for " + TRINKET_VALUE + " Cookies.";
							} else {
								if (COLLECTION_TYPE == "Snowflake Cookies") {
									m_bonus_pref_string = "snowflakes_cbonus";
									m_bonus_message = "You get the Treats that fall off\nthe sides! Higher tiers give you a\nchance to save Special Cookies too!";
									m_sell_message = "Sell 1 Snowflake Cookie for " + TRINKET_VALUE + " Cookies.";
								}
							}
						}
					}
				}
			}
		}
	}
	public virtual void GatherEventParametersPrizePurchase( int priorPlayerLevel, int priorTierLevel, int priorSugar )
	{
		// All values go into the Hash as strings; CurrentSugar gets the sugar captured before the
		// purchase.
		var eventParameters = new Hash();
		eventParameters["CollectionType"] = COLLECTION_TYPE;
		eventParameters["SugarCost"] = TRINKET_BUY_PRICE.ToString();
		eventParameters["SellValue"] = TRINKET_VALUE.ToString();
		eventParameters["PlayerLevel"] = priorPlayerLevel.ToString();
		eventParameters["CurrentTierBefore"] = priorTierLevel.ToString();
		// Recomputes the minimum count, which the purchase has already raised, to report the tier
		// after the purchase.
		int new_tier = sTools.Get_Pref( "collectable" + m_collection_index + "0", 0 );
		for ( int i = 1; i < A_COLLECTABLE_OBJECTS.Length; i++ ) {
			int val = sTools.Get_Pref( "collectable" + m_collection_index + i, 0 );
			if (val < new_tier) { new_tier = val; }
		}
		eventParameters["CurrentTierAfter"] = new_tier.ToString();
		eventParameters["CurrentSugar"] = priorSugar.ToString();
		MetricsManager.instance.bought_prize(eventParameters);
	}
	/// <summary>
	/// Has an empty body, and nothing in this class calls it.
	/// </summary>
	public virtual void Main()
	{
	}
}
