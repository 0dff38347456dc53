/// <summary>
/// A Unity component that stores the game's sound-effect clips and plays them on request by string
/// key. Awake registers the instance in the static State.sound_script, so other code can reach it,
/// and turns off screen autorotation. play_menu_sfx, play_collision_sfx and play_character_sfx each
/// check the shared State.sound_is_on flag first. They then match the key by exact, case-sensitive
/// comparison and play the mapped clip through the single AUDIO_SOURCE. A key the called method
/// does not know is only logged, and nothing is played.
/// </summary>
[System.Serializable()]
public class Sound : UnityEngine.MonoBehaviour {
    public UnityEngine.AudioClip SFX_CANT_SELL;
    
    public UnityEngine.AudioClip SFX_GIANT_COIN_FALLING;
    
    public UnityEngine.AudioClip SFX_PRIZE_RECIEVED;
    
    public UnityEngine.AudioClip SFX_COLLECTION_UNLOCKED;
    
    public UnityEngine.AudioClip SFX_GUTTER_PRIZE;
    
    /// <summary>
    /// Every clip in all three methods plays through this one source. PlayOneShot lets overlapping
    /// effects mix instead of cutting each other off. It must be assigned before any play method
    /// runs, because every match dereferences it.
    /// </summary>
    public UnityEngine.AudioSource AUDIO_SOURCE;
    
    public UnityEngine.AudioClip SFX_COIN_DROP_1;
    
    public UnityEngine.AudioClip SFX_SELL;
    
    public UnityEngine.AudioClip SFX_BARRIERS;
    
    public UnityEngine.AudioClip SFX_CREATE_SPECIAL_COIN;
    
    public UnityEngine.AudioClip SFX_COIN_SIDE_DROP;
    
    public UnityEngine.AudioClip SFX_GIANT_COIN_LANDING;
    
    public UnityEngine.AudioClip SFX_NEW_COIN_LANDING_A;
    
    public UnityEngine.AudioClip SFX_NEW_COIN_LANDING_B;
    
    public UnityEngine.AudioClip SFX_MANY_COINS_CLANGING;
    
    public UnityEngine.AudioClip SFX_MAX_COINS_PLACED;
    
    public UnityEngine.AudioClip SFX_OUT_OF_COINS;
    
    public UnityEngine.AudioClip SFX_NEW_PRIZE_APPEARS;
    
    public UnityEngine.AudioClip SFX_COIN_REGENERATING;
    
    public UnityEngine.AudioClip SFX_COLLECTION_RELOCKED;
    
    public UnityEngine.AudioClip SFX_COOKIE_ATTACK;
    
    public UnityEngine.AudioClip SFX_SUGAR_RECIEVED;
    
    public UnityEngine.AudioClip SFX_CLAPPING;
    
    public UnityEngine.AudioClip SFX_NEW_SUGAR_JAR;
    
    /// <summary>
    /// Awake runs before any Start, so scripts that read State.sound_script in their Start will
    /// find this instance. If two instances exist, the one that wakes last overwrites the
    /// reference.
    /// </summary>
    public virtual void Awake() {
        State.sound_script = this;
        // All four autorotate flags are cleared, so the screen does not follow device rotation in
        // any direction.
        UnityEngine.iPhoneKeyboard.autorotateToPortrait = false;
        UnityEngine.iPhoneKeyboard.autorotateToPortraitUpsideDown = false;
        UnityEngine.iPhoneKeyboard.autorotateToLandscapeRight = false;
        UnityEngine.iPhoneKeyboard.autorotateToLandscapeLeft = false;
    }
    
    /// <summary>
    /// Keys are compared exactly and are case-sensitive. For example, "sell" plays SFX_SELL, but
    /// "Sell" falls through every branch and ends at the warning log.
    /// </summary>
    public virtual void play_menu_sfx(string name_string) {
        // sound_is_on is an int flag and only 0 mutes. The check runs before any lookup, so while
        // muted even unknown keys produce no warning.
        if (State.sound_is_on == 0) {
            return;
        }
        if (name_string == "sell") {
            AUDIO_SOURCE.PlayOneShot(SFX_SELL);
        }
        else {
            if (name_string == "max_coins_placed") {
                AUDIO_SOURCE.PlayOneShot(SFX_MAX_COINS_PLACED);
            }
            else {
                if (name_string == "cant_sell") {
                    AUDIO_SOURCE.PlayOneShot(SFX_CANT_SELL);
                }
                else {
                    if (name_string == "out_of_coins") {
                        AUDIO_SOURCE.PlayOneShot(SFX_OUT_OF_COINS);
                    }
                    else {
                        if (name_string == "collection_relocked") {
                            AUDIO_SOURCE.PlayOneShot(SFX_COLLECTION_RELOCKED);
                        }
                        else {
                            if (name_string == "collection_unlocked") {
                                AUDIO_SOURCE.PlayOneShot(SFX_COLLECTION_UNLOCKED);
                            }
                            else {
                                if (name_string == "cookie_attack") {
                                    AUDIO_SOURCE.PlayOneShot(SFX_COOKIE_ATTACK);
                                }
                                else {
                                    if (name_string == "sugar_recieved") {
                                        AUDIO_SOURCE.PlayOneShot(SFX_SUGAR_RECIEVED);
                                    }
                                    else {
                                        // An unknown menu key, or a key that belongs to another
                                        // play method, is logged here rather than thrown. The
                                        // caller gets no error and simply hears nothing.
                                        UnityEngine.Debug.Log((("WARNING: " + name_string) + " does not exist"));
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// This method has its own key set. The key "new_coin" maps to SFX_COIN_DROP_1, whose name
    /// differs from the key, so map keys to clips by reading the branches and not the field names.
    /// </summary>
    public virtual void play_collision_sfx(string name_string) {
        // The same global mute check as in play_menu_sfx, so muting also silences collision sounds
        // before any key is examined.
        if (State.sound_is_on == 0) {
            return;
        }
        if (name_string == "new_coin") {
            AUDIO_SOURCE.PlayOneShot(SFX_COIN_DROP_1);
        }
        else {
            if (name_string == "new_coin_landing_a") {
                AUDIO_SOURCE.PlayOneShot(SFX_NEW_COIN_LANDING_A);
            }
            else {
                if (name_string == "new_coin_landing_b") {
                    AUDIO_SOURCE.PlayOneShot(SFX_NEW_COIN_LANDING_B);
                }
                else {
                    if (name_string == "coin_side_drop") {
                        AUDIO_SOURCE.PlayOneShot(SFX_COIN_SIDE_DROP);
                    }
                    else {
                        if (name_string == "giant_coin_landing") {
                            AUDIO_SOURCE.PlayOneShot(SFX_GIANT_COIN_LANDING);
                        }
                        else {
                            if (name_string == "many_coins_clanging") {
                                AUDIO_SOURCE.PlayOneShot(SFX_MANY_COINS_CLANGING);
                            }
                            else {
                                // Collision keys that are not listed above, such as "sell" or
                                // "clapping", end here, because each key is matched by only one of
                                // the three methods.
                                UnityEngine.Debug.Log((("WARNING: " + name_string) + " does not exist"));
                            }
                        }
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// This method has the longest chain of branches. Cases like "prize_recieved" and
    /// "gutter_prize" must be spelled exactly as written here for a caller to hit them.
    /// </summary>
    public virtual void play_character_sfx(string name_string) {
        // The mute check again runs first, so character sounds obey the same State.sound_is_on
        // flag as menu and collision sounds.
        if (State.sound_is_on == 0) {
            return;
        }
        if (name_string == "barriers") {
            AUDIO_SOURCE.PlayOneShot(SFX_BARRIERS);
        }
        else {
            if (name_string == "create_special_coin") {
                AUDIO_SOURCE.PlayOneShot(SFX_CREATE_SPECIAL_COIN);
            }
            else {
                if (name_string == "giant_coin_falling") {
                    AUDIO_SOURCE.PlayOneShot(SFX_GIANT_COIN_FALLING);
                }
                else {
                    if (name_string == "new_prize_appears") {
                        AUDIO_SOURCE.PlayOneShot(SFX_NEW_PRIZE_APPEARS);
                    }
                    else {
                        if (name_string == "new_sugar_jar") {
                            AUDIO_SOURCE.PlayOneShot(SFX_NEW_SUGAR_JAR);
                        }
                        else {
                            if (name_string == "coin_regenerating") {
                                AUDIO_SOURCE.PlayOneShot(SFX_COIN_REGENERATING);
                            }
                            else {
                                if (name_string == "prize_recieved") {
                                    AUDIO_SOURCE.PlayOneShot(SFX_PRIZE_RECIEVED);
                                }
                                else {
                                    if (name_string == "gutter_prize") {
                                        AUDIO_SOURCE.PlayOneShot(SFX_GUTTER_PRIZE);
                                    }
                                    else {
                                        if (name_string == "clapping") {
                                            AUDIO_SOURCE.PlayOneShot(SFX_CLAPPING);
                                        }
                                        else {
                                            // A missing character key only produces this log line,
                                            // so a misspelled key fails silently apart from the
                                            // console output.
                                            UnityEngine.Debug.Log((("WARNING: " + name_string) + " does not exist"));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
