/*
 * Shows one-time tutorial prompts and pauses the game while one is up. Check_Tutorial takes an
 * item type and a landing state, updates counters, and starts a Display coroutine once a threshold
 * is reached. Each coroutine shows its ArrowPrompt, records the tip as seen in memory and in
 * PlayerPrefs, waits 0.1 seconds and sets Time.timeScale to 0. Update then resumes play on the
 * first single-touch release at least 0.25 real seconds after the prompt, hiding all three prompts
 * and clearing State.paused. Start_Tutorial_Script sets which tips are still pending.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class TutorialPopup : MonoBehaviour
{
    private float numSecondsDelay = 0.25f;
    public ArrowPrompt S_PROMPT_TRY_TAPPING;
    public ArrowPrompt S_PROMPT_DOUBLE_TRIPLE;
    public ArrowPrompt S_PROMPT_COIN_ATTACK;
    private int numSingleDrops;
    private int numTripleCoins;
    private int m_got_single_drop_tip_once = 1;
    private int m_got_triple_coin_once;
    private int m_got_coin_attack_once = 1;
    [System.NonSerialized]
    private static float pauseStart;

    virtual public void Start_Tutorial_Script(){
        // Only the triple-coin tip reads its saved flag; the other two flags are set to 1 here.
        m_got_single_drop_tip_once = 1;
        m_got_triple_coin_once = sTools.Get_Pref("got_triple-coin_once", 0);
        m_got_coin_attack_once = 1;
    }
    virtual public void Check_Tutorial(int item_type, int landing_state){
        switch (item_type)
        {
        case -1:
            if (m_got_single_drop_tip_once == 0){
                // Landing state 4 adds one, 3 subtracts one and 1 marks the tip as seen; for
                // example, the sequence 4,4,4,3,4,4,4 reaches 5 and starts the tip.
                if (landing_state == 4)
                    numSingleDrops++;
                else if (landing_state == 3)
                    numSingleDrops--;
                else if (landing_state == 1){
                    m_got_single_drop_tip_once = 1;
                    PlayerPrefs.SetInt("got_single-drop_tip_once", 1);
                }
                // The coroutine sets the flag to 1 before its first yield, which stops further
                // counting; if its delay check blocks it, the flag stays 0 and the next call tries
                // again.
                if (numSingleDrops >= 5)
                    StartCoroutine_Auto(Display_SingleDrop_Tip());
            }
            break;
        case 3:
            if (m_got_triple_coin_once == 0){
                // For example, the third type-3 item starts the triple-coin tip, and if the delay
                // check blocks it, each later one tries again.
                numTripleCoins++;
                if (numTripleCoins >= 3)
                    StartCoroutine_Auto(Display_TripleCoin_Tip());
            }
            break;
        case 4:
            if (m_got_coin_attack_once == 0)
                StartCoroutine_Auto(Display_CoinAttack_Tutorial());
            break;
        }
    }
    virtual public IEnumerator Display_SingleDrop_Tip() {
    	// Uses real time because the time scale may be 0; if fewer than 0.25 seconds have passed
    	// since the last prompt, the coroutine does nothing and the tip stays pending.
    	if (Time.realtimeSinceStartup - pauseStart > numSecondsDelay) {
    	    S_PROMPT_TRY_TAPPING.Display(true);
    		pauseStart = Time.realtimeSinceStartup;
    		m_got_single_drop_tip_once = 1;
    		PlayerPrefs.SetInt("got_single-drop_tip_once", 1);
    		yield return new WaitForSeconds(0.1f);
    		// WaitForSeconds counts scaled time, so the 0.1 second wait only ends while the game
    		// is still running.
    		Time.timeScale = 0;
    	}
    }
    virtual public IEnumerator Display_TripleCoin_Tip() {
    	if (Time.realtimeSinceStartup - pauseStart > numSecondsDelay) {
    	    S_PROMPT_DOUBLE_TRIPLE.Display(true);
    		pauseStart = Time.realtimeSinceStartup;
    		m_got_triple_coin_once = 1;
    		PlayerPrefs.SetInt("got_triple-coin_once", 1);
    		yield return new WaitForSeconds(0.1f);
    		Time.timeScale = 0;
    	}
    }
    virtual public IEnumerator Display_CoinAttack_Tutorial() {
    	if (Time.realtimeSinceStartup - pauseStart > numSecondsDelay) {
    	    S_PROMPT_COIN_ATTACK.Display(true);
    		pauseStart = Time.realtimeSinceStartup;
    		m_got_coin_attack_once = 1;
    		PlayerPrefs.SetInt("got_coin-attack_once", 1);
    		yield return new WaitForSeconds(0.1f);
    		Time.timeScale = 0;
    	}
    }
    virtual public  void Update()
    {
    	if (InputTools.Get_Touch_Count() == 1) {
    	    // In editor test mode no touch is read, and the default Touch is passed to
    	    // InputTools.Phase_is_Ended.
    	    Touch t = default(Touch);
    	    if (!State.testing_in_editor)
    	        t = Input.GetTouch(0);
    		// Requires a pause in effect and at least 0.25 real seconds since the prompt, so a
    		// release just as a prompt appears does not dismiss it at once.
    		if ((InputTools.Phase_is_Ended(t) && (Time.timeScale == 0)) && ((Time.realtimeSinceStartup - pauseStart) >= numSecondsDelay)) {
    			Time.timeScale = State.unpaused_game_speed;
    			// All three prompts are hidden, whichever one was shown.
    			S_PROMPT_TRY_TAPPING.gameObject.SetActiveRecursively(false);
    			S_PROMPT_DOUBLE_TRIPLE.gameObject.SetActiveRecursively(false);
    			S_PROMPT_COIN_ATTACK.gameObject.SetActiveRecursively(false);
    			State.paused = false;
    		}
		}
    }
    virtual public  void Main()
    {
    }
}
