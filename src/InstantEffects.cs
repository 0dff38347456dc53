/*
 * Runs the in-game menu where the player spends sugar on three one-shot effects. Awake registers
 * the component in State, and Start writes the locked text, sets the draw order and disables the
 * component so Update does not poll touches. Open_Menu raises either the locked panel or the
 * effects panel, depending on level, and enables touch handling. Close_Menu lowers both panels and
 * disables it again. Update pairs touch-down and touch-up on the same object; Button_Up then
 * charges the cost, starts the effect on the game script and closes, or flashes a not-enough-sugar
 * title.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

[System.Serializable]
public class InstantEffects : MonoBehaviour {

	/// <summary>
	/// Set in Awake to this object's own transform; it is the effects panel that Open_Menu and
	/// Close_Menu move up and down.
	/// </summary>
	private Transform TRANS_INSTANT_EFFECTS_MENU;
			  public Transform TRANS_LOCKED_MESSAGE;

  public GameObject OBJ_B_BOX_LOCKED;
  public GameObject OBJ_B_BOX_USE_EFFECTS;
  public GameObject OBJ_B_BOX_STORE;

  public GameObject OBJ_B_OPEN_MENU;
  public GameObject OBJ_B_CLOSE_MENU;
  public GameObject OBJ_B_CLOSE_LOCKED_MESSAGE;

  public GameObject OBJ_B_USE_CANDY_CANES;
  public GameObject OBJ_B_USE_GIANT_COOKIE;
  public GameObject OBJ_B_USE_COOKIE_SHOWER;

  public GameObject OBJ_B_GO_TO_COOKIE_STORE;

  public GameObject OBJ_B_LOCKED_CANDY_CANES;
  public GameObject OBJ_B_LOCKED_GIANT_COOKIE;
  public GameObject OBJ_B_LOCKED_COOKIE_SHOWER;

	/// <summary>
	/// Button_Up compares these costs with Sugar.player_sugar and subtracts the matching one. With
	/// 5 sugar, the giant cookie (5) succeeds, while the shower (6) and candy canes (9) flash the
	/// warning.
	/// </summary>
	private int m_sugar_cost_of_candy_canes = 9;
	private int m_sugar_cost_of_giant_coin = 5;
	private int m_sugar_cost_of_coin_shower = 6;

  public TextMesh OBJ_T_MAIN_ICON_VALUE;
  public TextMesh OBJ_T_YOU_HAVE_VALUE;

  public GameObject OBJ_T_TITLE;
  		  public TextMesh TEXT_TITLE;

  public GameObject OBJ_T_TAP_TO_USE_CC;
  public GameObject OBJ_T_TAP_TO_USE_GC;
  public GameObject OBJ_T_TAP_TO_USE_CS;

  public GameObject OBJ_T_COST_CC;
  public GameObject OBJ_T_COST_GC;
  public GameObject OBJ_T_COST_CS;

  public GameObject OBJ_T_NUMBER_OF_IES;
  public GameObject OBJ_T_REGEN_MESSAGE;
  public GameObject OBJ_T_COOKIE_SHOP_MESSAGE;

  public GameObject OBJ_T_LOCKED_TITLE;
  public GameObject OBJ_T_LOCKED_MESSAGE;

  /// <summary>
  /// Set while Not_Enough_Sugar is flashing so that a repeated tap starts no second flash; clearing
  /// it makes a running flash stop at its next check.
  /// </summary>
  private bool m_showing_not_enough_sugar = false;
  private Color m_default_title_color = Color.white;

  void Awake () {
    TRANS_INSTANT_EFFECTS_MENU = transform;

    // Registers this instance in State so other scripts can reach the menu.
    State.instant_effects_script = this;
  }

  /// <summary>
  /// Button_Cancel sets this to true and Button_Down sets it to false. Update uses it so that
  /// sliding off the pressed button cancels only once, and sliding back presses it again.
  /// </summary>
  private bool m_original_button_cancelled;
  /// <summary>
  /// The object hit when the touch began, or null if nothing was hit.
  /// </summary>
  private GameObject m_down_button;

  /// <summary>
  /// Open_Menu shows the locked panel while the current level is below this value; at level 2 the
  /// locked panel appears, and at level 3 the effects panel appears.
  /// </summary>
  private int minimum_level_for_instant_effects = 3;

  void Start () {
    TextMesh TEXT_LOCKED_TITLE = (TextMesh)OBJ_T_LOCKED_MESSAGE.GetComponent(typeof(TextMesh));
    TEXT_LOCKED_TITLE.text = "Instant Effects are locked\n" +
                             "until Level " + minimum_level_for_instant_effects;

    // Disabling the component here means Update does not run until Open_Menu is called.
    Start_Instant_Effects_Script();
  }

	public void Update_You_Have_Sugar_Text () { OBJ_T_YOU_HAVE_VALUE.text = "You have " + Sugar.player_sugar + " Sugar"; }
	public void Update_Main_Icon_Sugar_Text () { OBJ_T_MAIN_ICON_VALUE.text = Sugar.player_sugar.ToString (); }

	public void Start_Instant_Effects_Script () {
    Set_Rendering ();
    enabled = false;
	}

	/// <summary>
	/// Higher render queues draw later, so they appear on top. Boxes use 12400, panels 12500,
	/// labels 13500, and buttons and locked texts 14000.
	/// </summary>
	public void Set_Rendering () {
    // Set render queue for all cookie / main menus
    OBJ_T_MAIN_ICON_VALUE.renderer.material.color = Color.black;
    OBJ_B_BOX_LOCKED.gameObject.renderer.material.renderQueue = 12400;
    OBJ_B_BOX_USE_EFFECTS.gameObject.renderer.material.renderQueue = 12400;
    OBJ_B_BOX_STORE.gameObject.renderer.material.renderQueue = 12400;
    TRANS_INSTANT_EFFECTS_MENU.gameObject.renderer.material.renderQueue = 12500;
    TRANS_LOCKED_MESSAGE.gameObject.renderer.material.renderQueue = 12500;
    OBJ_B_CLOSE_MENU.renderer.material.renderQueue = 14000;
    OBJ_B_CLOSE_LOCKED_MESSAGE.renderer.material.renderQueue = 14000;

    OBJ_B_USE_CANDY_CANES.renderer.material.renderQueue = 14000;
    OBJ_B_USE_GIANT_COOKIE.renderer.material.renderQueue = 14000;
    OBJ_B_USE_COOKIE_SHOWER.renderer.material.renderQueue = 14000;

    OBJ_B_GO_TO_COOKIE_STORE.renderer.material.renderQueue = 14000;

    OBJ_B_LOCKED_CANDY_CANES.renderer.material.renderQueue = 14000;
    OBJ_B_LOCKED_GIANT_COOKIE.renderer.material.renderQueue = 14000;
    OBJ_B_LOCKED_COOKIE_SHOWER.renderer.material.renderQueue = 14000;

    OBJ_T_LOCKED_TITLE.renderer.material.renderQueue = 14000;
    OBJ_T_LOCKED_MESSAGE.renderer.material.renderQueue = 14000;

    OBJ_T_TITLE.renderer.material.renderQueue = 13500;
    OBJ_T_TAP_TO_USE_CC.renderer.material.renderQueue = 13500;
    OBJ_T_TAP_TO_USE_GC.renderer.material.renderQueue = 13500;
    OBJ_T_TAP_TO_USE_CS.renderer.material.renderQueue = 13500;
    OBJ_T_COST_CC.renderer.material.renderQueue = 13500;
    OBJ_T_COST_GC.renderer.material.renderQueue = 13500;
    OBJ_T_COST_CS.renderer.material.renderQueue = 13500;

    OBJ_T_NUMBER_OF_IES.renderer.material.renderQueue = 13500;
    OBJ_T_REGEN_MESSAGE.renderer.material.renderQueue = 13500;
    OBJ_T_COOKIE_SHOP_MESSAGE.renderer.material.renderQueue = 13500;
	}

	/// <summary>
	/// Both panels rest at y -50 after Close_Menu, and only one is raised to y 0. Enabling the
	/// component starts touch polling in Update.
	/// </summary>
	public void Open_Menu () {
		if (Progression.current_level < minimum_level_for_instant_effects) {
			TRANS_LOCKED_MESSAGE.localPosition = new Vector3 (TRANS_LOCKED_MESSAGE.localPosition.x, 0, TRANS_LOCKED_MESSAGE.localPosition.z);
		} else {
			TRANS_INSTANT_EFFECTS_MENU.localPosition = new Vector3 (TRANS_INSTANT_EFFECTS_MENU.localPosition.x, 0, TRANS_INSTANT_EFFECTS_MENU.localPosition.z);
    }

    enabled = true;
	}

	/// <summary>
	/// Lowers both panels, because either may be open. It also resets the title and clears the
	/// flash flag so that a running Not_Enough_Sugar ends early.
	/// </summary>
	public void Close_Menu () {
    TRANS_INSTANT_EFFECTS_MENU.localPosition = new Vector3 (TRANS_INSTANT_EFFECTS_MENU.localPosition.x, -50, TRANS_INSTANT_EFFECTS_MENU.localPosition.z);
    TRANS_LOCKED_MESSAGE.localPosition = new Vector3 (TRANS_LOCKED_MESSAGE.localPosition.x, -50, TRANS_LOCKED_MESSAGE.localPosition.z);
    m_showing_not_enough_sugar = false;
    TEXT_TITLE.text = "Instant Effects";
    TEXT_TITLE.renderer.material.color = m_default_title_color;
  	enabled = false;
	}

	/// <summary>
	/// The sound plays on every call, including when a flash is already running. The flash shows
	/// red three times with the default colour between, in 0.25 s steps (about 1.25 s in total),
	/// and checks after each wait whether Close_Menu has cleared the flag.
	/// </summary>
	public IEnumerator Not_Enough_Sugar () {
    State.sound_script.play_collision_sfx ("coin_side_drop");

    if (m_showing_not_enough_sugar) yield break;
    m_showing_not_enough_sugar = true;

    TEXT_TITLE.text = "Not Enough Sugar!";
    TEXT_TITLE.renderer.material.color = Color.red;

    yield return new WaitForSeconds (0.25f);
    if (!m_showing_not_enough_sugar) yield break;

    TEXT_TITLE.renderer.material.color = m_default_title_color;

    yield return new WaitForSeconds (0.25f);
    if (!m_showing_not_enough_sugar) yield break;

    TEXT_TITLE.text = "Not Enough Sugar!";
    TEXT_TITLE.renderer.material.color = Color.red;

    yield return new WaitForSeconds (0.25f);
    if (!m_showing_not_enough_sugar) yield break;
    TEXT_TITLE.renderer.material.color = m_default_title_color;

    yield return new WaitForSeconds (0.25f);
    if (!m_showing_not_enough_sugar) yield break;

    TEXT_TITLE.text = "Not Enough Sugar!";
    TEXT_TITLE.renderer.material.color = Color.red;

    yield return new WaitForSeconds (0.25f);
    if (!m_showing_not_enough_sugar) yield break;

    TEXT_TITLE.renderer.material.color = m_default_title_color;
    // The flash ends by restoring the normal title.
    TEXT_TITLE.text = "Instant Effects";

    m_showing_not_enough_sugar = false;
  }

  void Update () {
    if (InputTools.Get_Touch_Count () > 0) {  
      Touch touch = new Touch();
      // When State.testing_in_editor is set, Input.GetTouch is skipped and InputTools receives a
      // default Touch.
      if (!State.testing_in_editor) touch = Input.GetTouch(0);

      
      if (InputTools.Phase_is_Began (touch)) {
        m_down_button = null;
        if (InputTools.Raycast_Hit_Something (touch)) {
          m_down_button = InputTools.hit_object;
          Button_Down (InputTools.hit_object);
        }
      } else if (InputTools.Phase_is_Ended (touch)) {
        if (InputTools.Raycast_Hit_Something (touch)) {
          if (InputTools.hit_object == m_down_button) Button_Up (InputTools.hit_object);
          else Button_Cancel (m_down_button);
        }
      } else {
        // While the finger moves, leaving the pressed object cancels it once, and returning to it
        // presses it again.
        if (InputTools.Raycast_Hit_Something (touch)) {
          if (InputTools.hit_object != m_down_button) { if (!m_original_button_cancelled) Button_Cancel (m_down_button); }
          else { if (m_original_button_cancelled) Button_Down (InputTools.hit_object); }
        }
      }
    }
  }

	/// <summary>
	/// Button_Cancel runs first on every release, and each purchase branch checks the balance
	/// before charging.
	/// </summary>
	public void Button_Up (GameObject touched_object) {
		Button_Cancel (touched_object);

		if (touched_object == OBJ_B_CLOSE_MENU)     Close_Menu ();
    else if (touched_object == OBJ_B_CLOSE_LOCKED_MESSAGE)     Close_Menu ();

		else if (touched_object == OBJ_B_USE_CANDY_CANES) {
      if (Sugar.player_sugar >= m_sugar_cost_of_candy_canes) {
        // Metrics receive the balance before the cost is deducted.
        MetricsManager.instance.bought_effect ("CookieWalls", Progression.current_level, Sugar.player_sugar);
        State.game_script.StartCoroutine_Auto (State.game_script.Fill_Holes_Start ());
        // Passing the negated cost subtracts it: with 10 sugar, candy canes at 9 leave 1.
        State.sugar_script.Add_Sugar (-m_sugar_cost_of_candy_canes);
        Close_Menu ();
      } else StartCoroutine_Auto (Not_Enough_Sugar ());
	  } else if (touched_object == OBJ_B_USE_GIANT_COOKIE) {
      if (Sugar.player_sugar >= m_sugar_cost_of_giant_coin) {
        MetricsManager.instance.bought_effect ("GiantCookie", Progression.current_level, Sugar.player_sugar);
        State.game_script.StartCoroutine_Auto (State.game_script.Drop_Giant_Coin ());
        State.sugar_script.Add_Sugar (-m_sugar_cost_of_giant_coin);
        Close_Menu ();
      }	else StartCoroutine_Auto (Not_Enough_Sugar ());
	  } else if (touched_object == OBJ_B_USE_COOKIE_SHOWER) {
      if (Sugar.player_sugar >= m_sugar_cost_of_coin_shower) {
        MetricsManager.instance.bought_effect ("CookieShower", Progression.current_level, Sugar.player_sugar);
        State.game_script.Coin_Shower ();
        State.sugar_script.Add_Sugar (-m_sugar_cost_of_coin_shower);
        Close_Menu ();
      } else StartCoroutine_Auto (Not_Enough_Sugar ());
    }

    else if (touched_object == OBJ_B_GO_TO_COOKIE_STORE) { Close_Menu (); State.menus_script.Open_Shop_Menu (); }
  }

  /// <summary>
  /// Only resets the cancel flag; every branch is empty.
  /// </summary>
  public void Button_Down (GameObject touched_object) {
    m_original_button_cancelled = false;

    if (touched_object == OBJ_B_CLOSE_MENU) {}
    else if (touched_object == OBJ_B_CLOSE_LOCKED_MESSAGE) {}
    else if (touched_object == OBJ_B_USE_CANDY_CANES) {}
    else if (touched_object == OBJ_B_USE_GIANT_COOKIE) {}
    else if (touched_object == OBJ_B_USE_COOKIE_SHOWER) {}

    else if (touched_object == OBJ_B_GO_TO_COOKIE_STORE) {}
  }

  /// <summary>
  /// Only sets the cancel flag; every branch is empty.
  /// </summary>
  public void Button_Cancel (GameObject touched_object) {
    m_original_button_cancelled = true;

    if (touched_object == OBJ_B_CLOSE_MENU) {}
    else if (touched_object == OBJ_B_CLOSE_LOCKED_MESSAGE) {}
    else if (touched_object == OBJ_B_USE_CANDY_CANES) {}
    else if (touched_object == OBJ_B_USE_GIANT_COOKIE) {}
    else if (touched_object == OBJ_B_USE_COOKIE_SHOWER) {}

    else if (touched_object == OBJ_B_GO_TO_COOKIE_STORE) {}
  }

  void OnApplicationPause (bool paused) {
    if (!paused) {
    }
  }

	/// <summary>
	/// True while the menu is open, since Open_Menu enables the component and Close_Menu disables
	/// it.
	/// </summary>
	public bool Is_Enabled () { return enabled; }

  public void Main () {}
}
