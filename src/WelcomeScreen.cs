/*
 * Runs the start-up sequence that credits cookies regenerated while offline, and drives the
 * welcome menu that reports them. Start makes the start-up calls in order. Calculate_Coins_Gained
 * clamps the credit to the regeneration limit and fills in the message. Show_Welcome_Screen
 * re-enables the component and opens the menu. While the component is enabled, Update tracks the
 * first touch with its own raycast, and Button_Down, Button_Cancel and Button_Up tint the Continue
 * and Why labels and act on release; Continue disables the component again.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class WelcomeScreen : MonoBehaviour
{
	Color                   DOWN_COLOR                      = Color.white;
    bool                    m_original_button_cancelled     = false;
    GameObject              m_down_button;
    /// <summary>
    /// Guards Why_Not_Prompt so that repeated taps while the prompt is showing don't start
    /// overlapping timers.
    /// </summary>
    bool                    m_why_prompt_is_up              = false;
    public Renderer         RENDERER_T_CONTINUE;
    public Renderer         RENDERER_T_WHY;
    public ArrowPrompt      S_PROMPT_WHY;
    public GameObject       OBJ_B_CONTINUE;
    public TextMesh         TEXT_COINS_GAINED;
    public TextMesh         TEXT_OFFLINE_RATE;
    public TextMesh         TEXT_ONLINE_RATE;
    public TextMesh         TEXT_REGEN_LIMIT;
    public GameObject       OBJ_B_WHY;
    public virtual void Awake()
    {
        State.welcome_screen_script = this;
    }
    public virtual void Show_Welcome_Screen(int coins_gained, bool already_at_regen_lmit)
    {
        // Re-enables Update so the menu's buttons respond again after Continue has disabled the
        // component.
        enabled = true;
        Income_Rules_Message();
        Display_Coins_Gained_Message(coins_gained, already_at_regen_lmit);
        State.menus_script.Open_Welcome_Menu();
    }
    public virtual IEnumerator Why_Not_Prompt()
    {
        // Shows the prompt for four seconds, then deactivates the prompt's object and clears the
        // flag.
        if (m_why_prompt_is_up == true) yield break;
        m_why_prompt_is_up = true;
        S_PROMPT_WHY.Display(false);
        yield return new WaitForSeconds(4);
        m_why_prompt_is_up = false;
        S_PROMPT_WHY.gameObject.SetActiveRecursively(false);
    }
    public virtual void Display_Coins_Gained_Message(int coins_gained, bool already_at_regen_lmit)
    {
        // Example: 1 gives "1 Cookie regenerated!" and 0 gives "0 Cookies regenerated."; when the
        // player is at or above the limit, the count isn't shown at all.
        if(already_at_regen_lmit) TEXT_COINS_GAINED.text = "You are already above\nthe Cookie Regeneration Limit.";
        else TEXT_COINS_GAINED.text = "While offline, \n"+coins_gained+" Cookie"+(coins_gained != 1 ? "s" : "")+" regenerated"+(coins_gained > 0 ? "!" : ".");
    }
    public virtual IEnumerator Start()
    {
        Progression.Set_Progression();
        yield return new WaitForSeconds(0.01f);
        State.progression_script.StartCoroutine_Auto(State.progression_script.Start_Progression());
        State.machine_script.Start_Machine_Script();
        Set_Colors_And_RenderQueue();
        Calculate_Coins_Gained();
        State.menus_script.Offline_Multasking_Coin_Regeneration();
        // Sends the stored starting coins from the previous run (-1 if none was saved) before
        // overwriting that preference with the current count. The two calls must stay in this
        // order.
        MetricsManager.instance.starting_cookies(State.player_coins, PlayerPrefs.GetInt("previous_starting_coins", -1));
        PlayerPrefs.SetInt("previous_starting_coins", State.player_coins);
        Income_Rules_Message();
        Square_Snowflake_Cookie_Giveaway();
        if (State.is_new_player) State.menus_script.Return_To_HUD();
        // The promo timer only starts for players holding 200 or more cookies.
        if (State.player_coins >= 200)
        {
            State.promo_script.StartCoroutine_Auto(State.promo_script.High_Coin_Count_Timer());
        }
		yield return new WaitForSeconds(0.01f);
    }
    public virtual void Square_Snowflake_Cookie_Giveaway()
    {
        // Returning players get the trinket once, guarded by the preference. New players only have
        // the preference set, so this method won't give them the trinket later.
        if(!State.is_new_player)
        {
            if (sTools.Get_Pref("sqsnco_giveaway", 0) == 0) //equal to int zero
            {
                PlayerPrefs.SetInt("sqsnco_giveaway", 1);
                State.collections_manager_script.StartCoroutine_Auto(State.collections_manager_script.Spawn_Trinket(false, 6, 1, 0, -1.7f));
            }
        }
        else
        {
            PlayerPrefs.SetInt("sqsnco_giveaway", 1);
        }
    }
    public virtual void Calculate_Coins_Gained()
    {
        var time_passed = State.time_script.Get_Minutes_Passed();
        var regen_limit = State.Get_Coin_Regen_Limit();
        // The offline credit is the minutes passed divided by the minutes per coin at the current
        // bonus index.
        var coins_gained = time_passed/State.bonus_offline_minutes_per_coin[State.coin_regen_bonus_index];
        var already_at_regen_lmit = false;
        // Being at or above the limit counts as already there; then no coins are added and the
        // message ignores the count.
        if (State.player_coins > regen_limit || State.player_coins == regen_limit) already_at_regen_lmit = true;
        if((coins_gained > 0) && (State.player_coins < regen_limit))
        {
            // Example: with a limit of 100, 95 coins and 12 gained, 95+12 exceeds 100, so the
            // credit is cut to 5 and the player ends at the limit.
            if (State.player_coins+coins_gained > regen_limit)
            {
                coins_gained = regen_limit - State.player_coins;
                State.pan_player_script.StartCoroutine_Auto(State.pan_player_script.Add_Coin_To_Player(coins_gained, true));
            }
            else State.pan_player_script.StartCoroutine_Auto(State.pan_player_script.Add_Coin_To_Player(coins_gained, true));
        }
        else if(coins_gained < 0) coins_gained = 0;
        // A negative result is shown as 0. A positive result at the limit is passed on unchanged,
        // but the message doesn't show it in that case.
        Display_Coins_Gained_Message(coins_gained, already_at_regen_lmit);
    }
    public virtual void Income_Rules_Message()
    {
        TEXT_OFFLINE_RATE.text = ""+State.bonus_offline_minutes_per_coin[State.coin_regen_bonus_index]+" Minutes";
        TEXT_ONLINE_RATE.text = ""+State.bonus_online_seconds_per_coin[State.coin_regen_bonus_index]+" Seconds";
        TEXT_REGEN_LIMIT.text = "Regeneration Limit = "+State.Get_Coin_Regen_Limit();
    }
    public virtual void Set_Colors_And_RenderQueue()
    {
        RENDERER_T_CONTINUE.material.color = Color.black;
        // A renderQueue of 10000 draws these labels after materials with lower queues.
        RENDERER_T_CONTINUE.material.renderQueue = 10000;
        RENDERER_T_WHY.material.color = Color.black;
        RENDERER_T_WHY.material.renderQueue = 10000;
    }
    public virtual void Update()
    {
        // Tracks press, drag and release the same way as MenuButtonInput, but raycasts up to 100
        // units from the main camera and calls the handlers below directly instead of caching a
        // state.
        if (InputTools.Get_Touch_Count() > 0)
        {
            var touch = new Touch();
            if (!State.testing_in_editor) touch = Input.GetTouch(0);
            var ray = Camera.main.ScreenPointToRay(InputTools.Get_Position(touch));
            var hit = new RaycastHit();
            if(InputTools.Phase_is_Began(touch))
            {
                m_down_button = null;
                if (Physics.Raycast(ray, out hit, 100))
                {
                    var touched_object = hit.collider.gameObject;
                    m_down_button = touched_object;
                    Button_Down(touched_object);
                }
            }
            else if(InputTools.Phase_is_Ended(touch))
            {
                if (Physics.Raycast(ray, out hit, 100))
                {
                    var touched_object = hit.collider.gameObject;
                    if (touched_object == m_down_button) Button_Up(touched_object);
                    else Button_Cancel(m_down_button);
                }
            }
            else
            {
                if(Physics.Raycast(ray, out hit, 100))
                {
                    var touched_object = hit.collider.gameObject;
                    if(touched_object != m_down_button)
                    {
                        if(m_original_button_cancelled == false) Button_Cancel(m_down_button);
                    }
                    else
                    {
                        if(m_original_button_cancelled == true) Button_Down(touched_object);
                    }
                }
            }
        }
    }
    public virtual void Button_Down(GameObject touched_object)
    {
        m_original_button_cancelled = false;
        if (touched_object == OBJ_B_CONTINUE)  RENDERER_T_CONTINUE.material.color   = DOWN_COLOR;
        if (touched_object == OBJ_B_WHY)       RENDERER_T_WHY.material.color        = DOWN_COLOR;
    }
    public virtual void Button_Up(GameObject touched_object)
    {
        // Resets the tint and sets the cancelled flag first, then acts on the released button.
        // Disabling the component stops Update until Show_Welcome_Screen enables it again.
        Button_Cancel(touched_object);
        if (touched_object == OBJ_B_CONTINUE)
        {
            State.menus_script.Return_To_HUD();
            enabled = false;
        }
        else if (touched_object == OBJ_B_WHY)
        {
            StartCoroutine_Auto(Why_Not_Prompt());
        }
    }
    public virtual void Button_Cancel(GameObject touched_object)
    {
        m_original_button_cancelled = true;
        if (touched_object == OBJ_B_CONTINUE)   RENDERER_T_CONTINUE.material.color  = Color.black;
        if (touched_object == OBJ_B_WHY)        RENDERER_T_WHY.material.color       = Color.black;
    }
    public virtual void OnApplicationPause(bool paused)
    {
        // On resume both labels go back to black, clearing any highlight left from a press the
        // pause interrupted.
        if(!paused)
        {
            RENDERER_T_CONTINUE.material.color  = Color.black;
            RENDERER_T_WHY.material.color       = Color.black;
        }
    }
	public virtual void Main()
	{
		
	}
}
