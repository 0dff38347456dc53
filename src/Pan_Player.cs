/*
 * Tracks the player's cookie total and the reactions to everything that falls into the collection
 * tray, driven by Unity trigger callbacks and the per-frame Update. OnTriggerEnter sorts each
 * arrival into a coin, trinket or sugar jar; it grants XP and cookies, fires special-coin effects
 * and feeds a combo counter. Update floats the combo and special-coin messages upward and closes a
 * combo once coins stop arriving. A closed combo adds points to a bonus meter, and a full meter
 * picks a reward via Determine_Bonus_Type. Coin totals, the first-prize flag and the drop-cycle
 * counter are saved in PlayerPrefs, and other scripts are reached through static fields on State.
 */
#pragma warning disable 109, 114, 219, 429, 168, 162
using Boo.Lang.Runtime;
using UnityScript.Lang;
using System;
using System.Runtime.CompilerServices;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class Pan_Player : MonoBehaviour
{
	public TextMesh TEXT_TOTAL_COINS;
	private float MAX_DELAY_BETWEEN_COINS;
	/// <summary>
	/// Time.time of the latest collected item; Update ends the combo once more than
	/// MAX_DELAY_BETWEEN_COINS seconds pass without a newer one.
	/// </summary>
	private float m_time_of_last_coin;
	/// <summary>
	/// Length of the current combo, capped at TRANS_BONUS_MESSAGES.Length; it also selects which
	/// combo message transform Update moves.
	/// </summary>
	private int m_coin_bonus_count;
	public Transform OBJ_POPUPS;
	public Transform[] TRANS_BONUS_MESSAGES;
	public Transform TRANS_BLUE_COIN_MESSAGE;
	public Transform TRANS_RED_COIN_MESSAGE;
	public Transform TRANS_SILVER_COIN_MESSAGE;
	public Transform TRANS_TEAL_COIN_MESSAGE;
	public Transform TRANS_BONUS_XP_MESSAGE;
	private bool m_floating_special_message_up;
	/// <summary>
	/// Special message currently rising, or null when none is shown; a newer special message
	/// replaces it and takes over its height.
	/// </summary>
	private Transform m_special_recieved_message_trans;
	private float m_time_of_special_message_start;
	private float BONUS_MSG_START_POS_Y;
	private float BONUS_MSG_MAX_POS_Y;
	private bool m_floating_bonus_message_up;
	private bool m_prize_message_floating_up;
	private bool m_prize_waiting;
	private bool m_prize_message_floating_to_button;
	private bool m_prize_message_expanding;
	private bool m_prize_message_shrinking;
	private int m_got_prize_once;
	private TutorialPopup tutorial_popup_script;
	private float m_coin_text_default_size;
	private float m_coin_text_3_digit_multiplier;
	private float m_coin_text_4_digit_multiplier;
	public GameObject CLONE_POPUP_PRIZE;
	public GameObject CLONE_POPUP_BONUS_COINS;
	public GameObject CLONE_POPUP_SUGAR;
	private Vector2 TREAT_POPUP_TARGET_POS;
	private Vector2 BONUS_COINS_POPUP_TARGET_POS;
	private Vector2 SUGAR_POPUP_TARGET_POS;
	private float BONUS_MESSAGE_SPEED;
	public ParticleEmitter EMITTER_PLUS_COIN_FX;
	/// <summary>
	/// Bonus meter filled by Apply_Coin_Bonus and reset to zero whenever it reaches the
	/// requirement.
	/// </summary>
	private int m_bonus_count;
	private int m_bonus_count_requirement;
	private int[] a_bonus_increments;
	/// <summary>
	/// True while one delayed save of total_coins is pending, so overlapping calls to
	/// Add_Coin_To_Player schedule only one write.
	/// </summary>
	private bool m_updating_coins_pref;
	/// <summary>
	/// Number of Pop_Up_Coin_Income coroutines still running; the income text and particles are
	/// cleared only when it falls to zero.
	/// </summary>
	private int pop_up_count;
	public TextMesh TEXT_COIN_INCOME_POPUP;
	public Renderer RENDERER_COOKIE_JAR;
	public Texture[] A_COOKIE_JAR_TEXTURES;
	private int MAX_TRINKETS_IN_PLAY;
	private int MAX_NON_SILVER_SPECIAL_COINS_IN_PLAY;
	private int TRINKET_DROP_FREQUENCY;
	private float m_sepcial_message_display_time;
	private int m_next_special_message_index;
	private int m_next_bonus_message_count;
	public Pan_Player() : base()
	{
		MAX_DELAY_BETWEEN_COINS = 1;
		BONUS_MSG_START_POS_Y = -0.3f;
		BONUS_MSG_MAX_POS_Y = -0.1f;
		m_coin_text_3_digit_multiplier = 0.9f;
		m_coin_text_4_digit_multiplier = 0.7f;
		TREAT_POPUP_TARGET_POS = new Vector2(0.2713406f, 0.4110337f);
		BONUS_COINS_POPUP_TARGET_POS = new Vector2(-0.281257f, 0.3850765f);
		SUGAR_POPUP_TARGET_POS = new Vector2(0.3105652f, 0.2736286f);
		BONUS_MESSAGE_SPEED = 0.5f;
		// Lowered to 40 by Set_Bonus_Count_Requirement until the first prize has spawned.
		m_bonus_count_requirement = 80;
		// Meter points gained for a combo of length 0 to 6, indexed by that length; a combo of 3
		// adds 40, so two of them fill the normal requirement of 80.
		a_bonus_increments = new int[]{0, 11, 23, 40, 57, 69, 81};
		MAX_TRINKETS_IN_PLAY = 2;
		MAX_NON_SILVER_SPECIAL_COINS_IN_PLAY = 4;
		TRINKET_DROP_FREQUENCY = 3;
		m_sepcial_message_display_time = 3;
	}
	public virtual void Awake()
	{
		// Runs before any Start, so scripts that use State.pan_player_script during their own
		// Start find it set.
		State.pan_player_script = this;
	}
	public virtual IEnumerator Start()
	{
		// Has to be read before Set_Total_Coin_Display, which scales the text as a multiple of
		// this default size.
		m_coin_text_default_size = TEXT_TOTAL_COINS.transform.localScale.x;
		int starting_cookies = 50;
		if (State.full_version) starting_cookies = 100;
		// Only a first run writes the starting amount, 50 or 100 in the full version; after that
		// the saved total is kept.
		if (!(PlayerPrefs.HasKey("total_coins"))) PlayerPrefs.SetInt("total_coins", starting_cookies);
		State.player_coins = sTools.Get_Pref("total_coins", starting_cookies);
		Set_Total_Coin_Display(State.player_coins);
		Set_Rendering();
		m_got_prize_once = sTools.Get_Pref("got_prize_once", 0);
		Set_Bonus_Count_Requirement();
		tutorial_popup_script = (TutorialPopup)this.gameObject.GetComponent(typeof(TutorialPopup));
		tutorial_popup_script.Start_Tutorial_Script();
		yield return new WaitForSeconds(2);
		while (OBJ_POPUPS.transform.childCount > 0) OBJ_POPUPS.transform.GetChild(0).parent = OBJ_POPUPS.transform.parent;
	}
	public virtual void Set_Rendering()
	{
		TEXT_TOTAL_COINS.renderer.material.renderQueue = 12500;
	}
	public virtual void Spawned_First_Prize()
	{
		// Runs once per save: the flag is stored so the bonus requirement stays at 80 on later
		// launches.
		if (m_got_prize_once == 0)
		{
			m_got_prize_once = 1;
			PlayerPrefs.SetInt("got_prize_once", 1);
			Set_Bonus_Count_Requirement();
		}
	}
	public virtual void Set_Bonus_Count_Requirement()
	{
		if (m_got_prize_once == 0) m_bonus_count_requirement = 40; else m_bonus_count_requirement = 80;
	}
	/// <summary>
	/// Handles one item entering the tray: a Coin component, a Trinket tag or a Sugar_Jar tag.
	/// Anything else is ignored.
	/// </summary>
	public virtual void OnTriggerEnter(Collider other_collider)
	{
		GameObject go = other_collider.gameObject;
		Coin other_coin = (Coin)go.GetComponent(typeof(Coin));
		if (other_coin)
		{
			// Basic coins (type 0) give basic XP only. Special coins fire their effect, then give
			// silver XP or special XP; types 6 to 8 get no extra XP here because
			// Special_Coin_Effect already grants theirs.
			if (other_coin.m_coin_type == 0) State.progression_script.Add_XP(Progression.basic_coin_xp); else
			{
				Special_Coin_Effect(other_coin.m_coin_type);
				if (other_coin.m_coin_type == State.Silver_Coin_Index) State.progression_script.Add_XP(Progression.silver_coin_xp); else if (other_coin.m_coin_type != 6 && other_coin.m_coin_type != 7 && other_coin.m_coin_type != 8) State.progression_script.Add_XP(Progression.special_non_silver_coin_xp);
				// Any nonzero bonus is applied one higher; a bonus of 2 adds 3 XP.
				if (State.bonus_xp_for_prizes_and_special_coins > 0) State.progression_script.Add_XP(State.bonus_xp_for_prizes_and_special_coins + 1);
			}
			// Every coin, basic or special, extends the combo and adds one cookie, with the save
			// delayed.
			Coin_Drop_Bonus(other_coin.m_coin_type);
			StartCoroutine_Auto(Add_Coin_To_Player(1, false));
			State.sound_script.play_collision_sfx("new_coin");
			State.spawner_script.Remove_Coin(go);
			// The list of special coins in play is saved again only when a special coin has just
			// been removed.
			if (other_coin.m_coin_type != 0) State.spawner_script.Save_Special_Coins_In_Game();
		}
		else if (go.tag == "Trinket")
		{
			State.progression_script.Add_XP(Progression.prize_coin_xp);
			if (State.bonus_xp_for_prizes_and_special_coins > 0) State.progression_script.Add_XP(State.bonus_xp_for_prizes_and_special_coins + 1);
			State.collections_manager_script.StartCoroutine_Auto(State.collections_manager_script.Trinket_Recieved(go));
			State.sound_script.play_character_sfx("prize_recieved");
			Prize_Message_Start();
		}
		else if (go.tag == "Sugar_Jar")
		{
			Recieved_Sugar_Jar();
			State.sugar_script.Remove_Sugar_Jar(go);
			State.progression_script.Add_XP(Progression.special_non_silver_coin_xp);
		}
	}
	public virtual void Prize_Message_Start()
	{
		GameObject popup_trans = (GameObject)UnityEngine.Object.Instantiate(CLONE_POPUP_PRIZE, CLONE_POPUP_PRIZE.transform.position, CLONE_POPUP_PRIZE.transform.rotation);
		FloatingPopup target_script = (FloatingPopup)popup_trans.GetComponent(typeof(FloatingPopup));
		// Re-parented to the same parent that Start moves OBJ_POPUPS' initial children to.
		popup_trans.transform.parent = OBJ_POPUPS.transform.parent;
		target_script.Setup_Popup(3.2f, 4, 0.47f, 0.15f, 1, 0.9f, TREAT_POPUP_TARGET_POS, 0, string.Empty);
	}
	public virtual void Sugar_Message_Start(int sugar_amount)
	{
		GameObject popup_trans = (GameObject)UnityEngine.Object.Instantiate(CLONE_POPUP_SUGAR, CLONE_POPUP_SUGAR.transform.position, CLONE_POPUP_SUGAR.transform.rotation);
		FloatingPopup target_script = (FloatingPopup)popup_trans.GetComponent(typeof(FloatingPopup));
		popup_trans.transform.parent = OBJ_POPUPS.transform.parent;
		State.sound_script.play_character_sfx("clapping");
		target_script.Setup_Popup(1, 1, 0.3f, 0.03f, 1.5f, 0.6f, SUGAR_POPUP_TARGET_POS, sugar_amount, "Sugar");
	}
	/// <summary>
	/// Adds amount to State.player_coins and refreshes the display straight away. With
	/// update_pref_now set, the total is saved at once. Otherwise only the first call saves, after
	/// 1.5 s, and it reads the total at that moment. If three coins arrive within those 1.5 s, one
	/// write stores all three. A zero amount does nothing.
	/// </summary>
	public virtual IEnumerator Add_Coin_To_Player(int amount, bool update_pref_now)
	{
		if (amount != 0)
		{
			State.player_coins += amount;
			Set_Total_Coin_Display(State.player_coins);
			if (update_pref_now) PlayerPrefs.SetInt("total_coins", State.player_coins); else
			{
				if (m_updating_coins_pref) yield break;
				m_updating_coins_pref = true;
				yield return new WaitForSeconds(1.5f);
				m_updating_coins_pref = false;
				PlayerPrefs.SetInt("total_coins", State.player_coins);
			}
		}
	}
	/// <summary>
	/// Each call shows its own amount for 3 s. The counter keeps the emitter running while any
	/// newer popup is still active.
	/// </summary>
	public virtual IEnumerator Pop_Up_Coin_Income(int amount)
	{
		pop_up_count++;
		TEXT_COIN_INCOME_POPUP.text = "+" + amount + " Cookies!";
		EMITTER_PLUS_COIN_FX.emit = true;
		yield return new WaitForSeconds(3);
		pop_up_count--;
		if (pop_up_count <= 0)
		{
			EMITTER_PLUS_COIN_FX.emit = false;
			// After the short wait the counter is checked again, so a popup that started during
			// the wait keeps its text.
			yield return new WaitForSeconds(0.01f);
			if (pop_up_count <= 0) TEXT_COIN_INCOME_POPUP.text = string.Empty;
		}
	}
	/// <summary>
	/// Picks the cookie-jar texture from six bands: 0, 1 to 9, 10 to 19, 20 to 29, 30 to 39, and 40
	/// or more. For example 35 uses texture 4. At 100 or more digits the text shrinks to 0.9 of its
	/// default size, and to 0.7 at 1000 or more.
	/// </summary>
	public virtual void Set_Total_Coin_Display(int amount)
	{
		TEXT_TOTAL_COINS.text = amount.ToString();
		if (amount >= 40)
		{
			RENDERER_COOKIE_JAR.material.mainTexture = A_COOKIE_JAR_TEXTURES[5];
			if (amount >= 1000)
			{
				float new_size_pos = m_coin_text_default_size * m_coin_text_4_digit_multiplier;
				TEXT_TOTAL_COINS.transform.localScale = new Vector3(new_size_pos, new_size_pos, new_size_pos);
			}
			else if (amount >= 100)
			{
				float new_size_pos = m_coin_text_default_size * m_coin_text_3_digit_multiplier;
				TEXT_TOTAL_COINS.transform.localScale = new Vector3(new_size_pos, new_size_pos, new_size_pos);
			}
		}
		else if (amount >= 30) RENDERER_COOKIE_JAR.material.mainTexture = A_COOKIE_JAR_TEXTURES[4]; else if (amount >= 20) RENDERER_COOKIE_JAR.material.mainTexture = A_COOKIE_JAR_TEXTURES[3]; else if (amount >= 10) RENDERER_COOKIE_JAR.material.mainTexture = A_COOKIE_JAR_TEXTURES[2]; else if (amount >= 1) RENDERER_COOKIE_JAR.material.mainTexture = A_COOKIE_JAR_TEXTURES[1]; else RENDERER_COOKIE_JAR.material.mainTexture = A_COOKIE_JAR_TEXTURES[0];
	}
	/// <summary>
	/// Each collected item extends the combo. Past the number of message transforms the count stays
	/// at the maximum and no new message is shown, while the delay timer still restarts.
	/// </summary>
	public virtual void Coin_Drop_Bonus(int coin_type)
	{
		m_time_of_last_coin = Time.time;
		m_coin_bonus_count++;
		if (m_coin_bonus_count > TRANS_BONUS_MESSAGES.Length) m_coin_bonus_count = TRANS_BONUS_MESSAGES.Length; else
		{
			Display_Coin_Bonus(m_coin_bonus_count, coin_type);
			if (m_coin_bonus_count == 4) State.sound_script.play_menu_sfx("cookie_attack");
		}
	}
	/// <summary>
	/// Shows the message for combo length count, with the tutorial checked first. A count of 0 runs
	/// only that check.
	/// </summary>
	public virtual void Display_Coin_Bonus(int count, int coin_type)
	{
		tutorial_popup_script.Check_Tutorial(count, 0);
		if (count >= 1)
		{
			m_floating_bonus_message_up = true;
			if (count == 1)
			{
				// A combo's first message is placed straight at the top height.
				Vector3 pos_1 = TRANS_BONUS_MESSAGES[count - 1].localPosition;
				pos_1.y = BONUS_MSG_MAX_POS_Y;
				TRANS_BONUS_MESSAGES[count - 1].localPosition = pos_1;
				if (coin_type > 0)
				{
					m_floating_bonus_message_up = false;
					// Adding 50 moves the message to about 49.9, out of view. A special coin
					// starting a combo shows its own special message instead.
					Vector3 pos_2 = TRANS_BONUS_MESSAGES[count - 1].localPosition;
					pos_2.y = TRANS_BONUS_MESSAGES[count - 1].localPosition.y + 50;
					TRANS_BONUS_MESSAGES[count - 1].localPosition = pos_2;
				}
			}
			else
			{
				Vector3 pos_3 = TRANS_BONUS_MESSAGES[count - 1].localPosition;
				// The longer combo's message takes the previous message's height so the rise
				// continues without a jump, and the previous one is parked at -50.
				pos_3.y = TRANS_BONUS_MESSAGES[count - 2].localPosition.y;
				TRANS_BONUS_MESSAGES[count - 1].localPosition = pos_3;
				Vector3 pos_4 = TRANS_BONUS_MESSAGES[count - 2].localPosition;
				pos_4.y = -50;
				TRANS_BONUS_MESSAGES[count - 2].localPosition = pos_4;
			}
		}
	}
	/// <summary>
	/// When a special message is already showing, the new one takes its height and the old one is
	/// moved to y = 50. Otherwise the new one starts at -0.3 and rises at 0.5 units per second to
	/// -0.1, which takes 0.4 s. Either way the 3 s display timer restarts.
	/// </summary>
	public virtual void Display_Special_Message(Transform transform_to_display)
	{
		if (m_special_recieved_message_trans)
		{
			Vector3 pos_4 = transform_to_display.localPosition;
			pos_4.y = m_special_recieved_message_trans.localPosition.y;
			transform_to_display.localPosition = pos_4;
			Vector3 pos_5 = m_special_recieved_message_trans.localPosition;
			pos_5.y = 50;
			m_special_recieved_message_trans.localPosition = pos_5;
		}
		else
		{
			Vector3 pos_6 = transform_to_display.localPosition;
			pos_6.y = BONUS_MSG_START_POS_Y;
			transform_to_display.localPosition = pos_6;
		}
		m_special_recieved_message_trans = transform_to_display;
		m_floating_special_message_up = true;
		m_time_of_special_message_start = Time.time;
	}
	public virtual void Apply_Coin_Bonus(int count)
	{
		// The combo length is clamped to 0 to 6 so it always indexes a_bonus_increments.
		count = (int)Mathf.Clamp(count, 0, a_bonus_increments.Length - 1);
		m_bonus_count += a_bonus_increments[count];
		// Combos of 4 or more also request a conversion using the silver coin index.
		if (count > 3) State.spawner_script.StartCoroutine_Auto(State.spawner_script.Convert_Random_Coin_To_Special(false, State.Silver_Coin_Index, true));
		// The upgrade modifier lowers the threshold; with a requirement of 80 and a modifier of
		// 10, 70 points are enough.
		if (m_bonus_count >= m_bonus_count_requirement - State.bonus_special_drop_frequency_modifier[State.drop_frequency_bonus_index])
		{
			m_bonus_count = 0;
			Determine_Bonus_Type();
		}
	}
	/// <summary>
	/// Chooses the reward when the meter fills. The saved drop counter cycles through 0, 1, 2.
	/// Counts 0 and 1 try a special coin, or a sugar jar with a 1-in-5 chance from level 5. Count 2
	/// tries a trinket. If the chosen kind is at its limit, the silver conversion is used, for
	/// example at count 2 with two trinkets already in play. Whatever is chosen, the counter
	/// advances.
	/// </summary>
	public virtual void Determine_Bonus_Type()
	{
		bool can_spawn_trinket = State.collections_manager_script.a_obj_trinkets_in_play_area.length < MAX_TRINKETS_IN_PLAY;
		int total_non_silver_special_coins = 0;
		foreach (GameObject obj_coin_in_play in State.spawner_script.m_special_coins_in_game)
		{
			// Entries for objects that are already destroyed are skipped instead of dereferenced.
			if (!obj_coin_in_play) continue;
			Coin coin_in_play_script = (Coin)obj_coin_in_play.GetComponent(typeof(Coin));
			if (!(coin_in_play_script.Is_Silver_Coin())) total_non_silver_special_coins++;
		}
		bool can_spawn_special_coin = total_non_silver_special_coins < MAX_NON_SILVER_SPECIAL_COINS_IN_PLAY;
		int drop_counter = sTools.Get_Pref("special_drop_counter", 0);
		if (can_spawn_special_coin && drop_counter != TRINKET_DROP_FREQUENCY - 1)
		{
			if (Progression.current_level >= 5 && UnityEngine.Random.Range(0, 5) == 0) State.sugar_script.Spawn_Sugar_Jar(); else State.spawner_script.Convert_Random_Coin_To_Random_Special();
			drop_counter++;
		}
		else if (can_spawn_trinket && drop_counter == TRINKET_DROP_FREQUENCY - 1)
		{
			State.collections_manager_script.Spawn_Random_Trinket();
			drop_counter++;
		}
		else
		{
			State.spawner_script.StartCoroutine_Auto(State.spawner_script.Convert_Random_Coin_To_Special(false, State.Silver_Coin_Index, true));
			drop_counter++;
		}
		drop_counter %= TRINKET_DROP_FREQUENCY;
		PlayerPrefs.SetInt("special_drop_counter", drop_counter);
	}
	public virtual void Recieved_Sugar_Jar()
	{
		Sugar_Message_Start(1);
	}
	/// <summary>
	/// Triggers the coin type's effect and message. It also sums the cookie value from the upgrade
	/// tables, indexed by the current bonus index, plus a fixed 1 for silver or 4 for giant. Types
	/// 6, 7 and 8 also add 15, 30 or 50 XP. An unknown type adds nothing.
	/// </summary>
	public virtual void Special_Coin_Effect(int coin_type)
	{
		int coin_value = 0;
		if (coin_type == 1)
		{
			coin_value += State.bonus_blue_coin_value_increase[State.special_coin_value_bonus_index];
			State.game_script.Coin_Shower();
			Display_Special_Message(TRANS_BLUE_COIN_MESSAGE);
		}
		else if (coin_type == 2)
		{
			coin_value += State.bonus_red_coin_value_increase[State.special_coin_value_bonus_index];
			State.game_script.StartCoroutine_Auto(State.game_script.Drop_Giant_Coin());
			Display_Special_Message(TRANS_RED_COIN_MESSAGE);
		}
		else if (coin_type == 3)
		{
			coin_value += State.bonus_lightblue_coin_value_increase[State.special_coin_value_bonus_index];
			State.game_script.StartCoroutine_Auto(State.game_script.Fill_Holes_Start());
			Display_Special_Message(TRANS_TEAL_COIN_MESSAGE);
		}
		else if (coin_type == State.Silver_Coin_Index)
		{
			coin_value += State.bonus_silver_coin_value_increase[State.special_coin_value_bonus_index];
			coin_value++;
			State.sound_script.play_menu_sfx("sell");
			Display_Special_Message(TRANS_SILVER_COIN_MESSAGE);
		}
		else if (coin_type == State.Giant_Coin_Index)
		{
			coin_value += State.bonus_giant_coin_value_increase[State.special_coin_value_bonus_index];
			coin_value += 4;
			State.sound_script.play_menu_sfx("sell");
			Display_Special_Message(TRANS_SILVER_COIN_MESSAGE);
		}
		else if (coin_type == 6)
		{
			coin_value += State.bonus_XP_coin_value_increase[State.special_coin_value_bonus_index];
			State.sound_script.play_menu_sfx("sell");
			Display_Special_Message(TRANS_BONUS_XP_MESSAGE);
			State.progression_script.Add_XP(15);
		}
		else if (coin_type == 7)
		{
			coin_value += State.bonus_XP_coin_value_increase[State.special_coin_value_bonus_index];
			State.sound_script.play_menu_sfx("sell");
			Display_Special_Message(TRANS_BONUS_XP_MESSAGE);
			State.progression_script.Add_XP(30);
		}
		else if (coin_type == 8)
		{
			coin_value += State.bonus_XP_coin_value_increase[State.special_coin_value_bonus_index];
			State.sound_script.play_menu_sfx("sell");
			Display_Special_Message(TRANS_BONUS_XP_MESSAGE);
			State.progression_script.Add_XP(50);
		}
		else coin_value = 0;
		if (coin_value > 0)
		{
			StartCoroutine_Auto(Add_Coin_To_Player(coin_value, false));
			// The popup shows one more than coin_value because the collision in OnTriggerEnter
			// adds its own single cookie.
			StartCoroutine_Auto(Pop_Up_Coin_Income(coin_value + 1));
		}
	}
	public virtual void Update()
	{
		Transform trans;
		// The combo message rises only while a combo is active; m_coin_bonus_count - 1 selects its
		// transform.
		if (m_coin_bonus_count > 0)
		{
			trans = TRANS_BONUS_MESSAGES[m_coin_bonus_count - 1];
			if (m_floating_bonus_message_up)
			{
				float delta_move = Time.deltaTime * BONUS_MESSAGE_SPEED;
				float new_pos = trans.localPosition.y + delta_move;
				if (new_pos >= BONUS_MSG_MAX_POS_Y)
				{
					Vector3 pos_8 = trans.localPosition;
					pos_8.y = BONUS_MSG_MAX_POS_Y;
					trans.localPosition = pos_8;
				}
				else
				{
					Vector3 pos_7 = trans.localPosition;
					pos_7.y = new_pos;
					trans.localPosition = pos_7;
				}
			}
			// More than 1 s since the last coin ends the combo: its length goes into the meter,
			// and the message is parked at -50 and reset.
			if (Time.time - m_time_of_last_coin > MAX_DELAY_BETWEEN_COINS)
			{
				Apply_Coin_Bonus(m_coin_bonus_count);
				Vector3 pos_9 = trans.localPosition;
				pos_9.y = -50;
				trans.localPosition = pos_9;
				m_coin_bonus_count = 0;
				m_floating_bonus_message_up = false;
			}
		}
		trans = m_special_recieved_message_trans;
		// The special message rises at the same speed and is capped at the same height as the
		// combo messages.
		if (m_floating_special_message_up)
		{
			float delta_move = Time.deltaTime * BONUS_MESSAGE_SPEED;
			float new_pos = trans.localPosition.y + delta_move;
			if (new_pos >= BONUS_MSG_MAX_POS_Y)
			{
				Vector3 pos_11 = trans.localPosition;
				pos_11.y = BONUS_MSG_MAX_POS_Y;
				trans.localPosition = pos_11;
			}
			else
			{
				Vector3 pos_10 = trans.localPosition;
				pos_10.y = new_pos;
				trans.localPosition = pos_10;
			}
		}
		// After 3 s the message is parked and the slot cleared, so the next special message starts
		// from the bottom again.
		if (m_floating_special_message_up && Time.time - m_time_of_special_message_start > m_sepcial_message_display_time)
		{
			Vector3 pos_12 = trans.localPosition;
			pos_12.y = -50;
			trans.localPosition = pos_12;
			m_floating_special_message_up = false;
			m_special_recieved_message_trans = null;
		}
	}
	public virtual void Set_Coins_To_One()
	{
		// Adds the negative of the excess; 120 coins gives an amount of -119, leaving 1. With
		// exactly 1 coin the amount is 0 and nothing changes.
		StartCoroutine_Auto(Add_Coin_To_Player((State.player_coins - 1) * -1, false));
	}
	public virtual void Add_50_Coins()
	{
		StartCoroutine_Auto(Add_Coin_To_Player(50, true));
	}
	public virtual void Add_50_Coins_IAP()
	{
		State.IAP_script.Purchase_Complete("get_50_dozer_cookies", string.Empty);
	}
	public virtual void Add_50_Sugar()
	{
		State.IAP_script.Purchase_Complete("get_50_coins_sugars", string.Empty);
	}
	public virtual void Display_TRANS_BLUE_COIN_MESSAGE()
	{
		// Each call shows the next of five special messages in turn, wrapping from index 4 back to
		// 0.
		switch (m_next_special_message_index)
		{
			case 0: 
			{
				Display_Special_Message(TRANS_BLUE_COIN_MESSAGE);
				break;
			}
			case 1: 
			{
				Display_Special_Message(TRANS_RED_COIN_MESSAGE);
				break;
			}
			case 2: 
			{
				Display_Special_Message(TRANS_SILVER_COIN_MESSAGE);
				break;
			}
			case 3: 
			{
				Display_Special_Message(TRANS_TEAL_COIN_MESSAGE);
				break;
			}
			case 4: 
			{
				Display_Special_Message(TRANS_BONUS_XP_MESSAGE);
				break;
			}
		}
		if (m_next_special_message_index == 4) m_next_special_message_index = 0; else m_next_special_message_index++;
	}
	public virtual void Display_BONUS_COINS_MESSAGE()
	{
		// Steps the combo count through 0 to 4 and wraps back; at 0 only the tutorial check runs.
		Display_Coin_Bonus(m_next_bonus_message_count, 0);
		m_next_bonus_message_count++;
		if (m_next_bonus_message_count > 4) m_next_bonus_message_count = 0;
	}
}
