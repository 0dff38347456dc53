/*
 * Drives the options screen, which Menus turns on through Open_Menu; while enabled, Update polls
 * State.menu_button_input_script each frame, tints buttons on press or cancel and acts on release.
 * Sound and notification toggles update State or NotificationsManager, then refresh the button
 * text and slider. The special-cookies and back buttons hand control back to Menus and disable
 * this component, which stops its polling.
 */
using UnityEngine;

[System.Serializable]
public class OptionsMenu : MonoBehaviour
{
    [SerializeField]
    private GameObject  OBJ_B_SOUND_ON_OFF,
                        OBJ_B_NOTIFICATIONS,
                        OBJ_B_MORE_GAMES,
                        OBJ_B_SPECIAL_COINS,
                        OBJ_B_BACK,
                        OBJ_T_BACK,
                        OBJ_MENU_MOVEABLES;
    [SerializeField]
    private Transform TRANS_MENU_MOVEABLES_ORIGINAL;
    [SerializeField]
    private TextMesh OBJ_T_NOTIFICATIONS;
    [SerializeField]
    private GameObject OBJ_NOTIFICATIONS_SLIDER; 
    /// <summary>
    /// Slider X positions: index 0 is used when notifications are enabled, index 1 when disabled.
    /// </summary>
    [SerializeField]
    private float[] SLIDER_POS = new float[] { -0.09497198f, 0.09533194f};
    
    
    [SerializeField]
    private GameObject BUTTON_OFF;
    [SerializeField]
    private TextMesh TEXT_BUTTON_ON_OFF;

    public virtual void Awake()
    {
        State.options_menu_script = this;
        OBJ_T_BACK.renderer.material.renderQueue = 13000;
        OBJ_T_BACK.renderer.material.color = Color.black;
    }
    
    /// <summary>
    /// Order matters: the old-OS shift and hidden more-games button are undone when PlayHaven is
    /// supported, because the second check resets the original position and shows the button again.
    /// </summary>
    public virtual void Start()
    {
        SetSoundButtonImage();
        SetSliderPosition();
        if (!(SystemInfoHelper.OSVersionIsGreaterOrEqualToThisVersion("2.2")))
        {
            OBJ_MENU_MOVEABLES.transform.localPosition = OBJ_MENU_MOVEABLES.transform.localPosition + new Vector3(0,0.05f,0);
            OBJ_B_MORE_GAMES.active = false;
        }
        if (State.playhaven_supported)
        {
            OBJ_MENU_MOVEABLES.transform.localPosition = TRANS_MENU_MOVEABLES_ORIGINAL.localPosition;
            OBJ_B_MORE_GAMES.active = true;
        }

    }
    
    public virtual void Open_Menu()
    {
        this.enabled = true;
    }
    
    private void Close_Menu()
    {
        this.enabled = false;
    }
    /// <summary>
    /// Called on release: restores the white tint, then runs the button's action.
    /// </summary>
    private void Apply_Button_Effect(GameObject touched_object)
    {
        Push_Or_Release_Button(touched_object, false);
        if (touched_object == OBJ_B_SOUND_ON_OFF)
        {
            ToggleSoundOnOff();
        }
        else if (touched_object == OBJ_B_MORE_GAMES)
        {
            State.plugins_script.More_Games_Button_Pressed();
        }
        else if (touched_object == OBJ_B_NOTIFICATIONS)
        {
            ToggleNotifications();
        } 
        else if (touched_object == OBJ_B_SPECIAL_COINS)
        {
            // Menus moves the camera first, then this screen disables itself.
            State.menus_script.Open_Special_Cookies_Menu ();
            this.Close_Menu ();
        }
        else if (touched_object == OBJ_B_BACK)
        {
            State.menus_script.Return_To_HUD ();
            this.Close_Menu ();
        }
    }
	
	
    public virtual void Update()
    {
        if (State.menu_button_input_script)
        {
            if (State.menu_button_input_script.Get_Button_Down())
            {
                Push_Or_Release_Button(State.menu_button_input_script.Get_Touched_Object(), true);
            }
            else if (State.menu_button_input_script.Get_Button_Up())
            {
                Apply_Button_Effect(State.menu_button_input_script.Get_Touched_Object ());
            }
            else if (State.menu_button_input_script.Get_Button_Cancel())
            {
                Push_Or_Release_Button(State.menu_button_input_script.Get_Touched_Object(), false);
            }
            // Called every frame once the input script exists, whether or not anything was
            // handled.
            State.menu_button_input_script.Set_End_Of_Frame ();
        }
    }

    /// <summary>
    /// Only the five option buttons can be tinted, and only when the IAP script allows pressing
    /// purchase buttons; anything without a renderer or material is refused.
    /// </summary>
    private bool Should_Push_Or_Release_Button(GameObject touched_object)
    {
        if (!touched_object){return false;}
        if (!touched_object.renderer){return false;}
        if (!touched_object.renderer.material){return false;}
        //also might not be able to if we do not have iap available.
        if (State.IAP_script.Can_Press_Purchase_Button())
        {
            if (touched_object == OBJ_B_SOUND_ON_OFF || touched_object == OBJ_B_NOTIFICATIONS || touched_object == OBJ_B_BACK ||
                touched_object == OBJ_B_MORE_GAMES || touched_object == OBJ_B_SPECIAL_COINS)
            {
                return true;
            }
        }
        // The input script's own object reaching here is logged as an error; the method still
        // returns false.
        if ((State.menu_button_input_script) && (touched_object == State.menu_button_input_script.gameObject))
        {
            Debug.LogError("touched_object == State.menu_button_input_script.gameObject, so it should be impossible to call function now");
        }
        return false;
    }
    
    private void Push_Or_Release_Button(GameObject touched_object, bool button_down)
    {
        if (!Should_Push_Or_Release_Button(touched_object)){return;}
        
        // Pressed buttons turn black; released or cancelled ones turn white.
        if (button_down)
        {
            touched_object.renderer.material.color = Color.black;
        }
        else
        {
            touched_object.renderer.material.color = Color.white;
        }
    }	
    
   
    
	
	/// <summary>
	/// Any value other than 1 counts as off and switches to on; the choice is stored under
	/// sound_onoff.
	/// </summary>
	public virtual void ToggleSoundOnOff()
	{
		if (State.sound_is_on == 1)
		{
			State.sound_is_on = 0;
			PlayerPrefs.SetInt("sound_onoff", 0);
			
			SetSoundButtonImage();
		}
		else
		{
			State.sound_is_on = 1;
			PlayerPrefs.SetInt("sound_onoff", 1);
			
			SetSoundButtonImage();
		}
	}
	
	public virtual void ToggleNotifications()
	{
		if(typeof(NotificationsManager) != null)
		{
			NotificationsManager.toggle_notifications();
		}
		SetSliderPosition();
	}
	
	public virtual void SetSliderPosition()
	{
		if(NotificationsManager.is_notifications_enabled)
		{
			OBJ_NOTIFICATIONS_SLIDER.transform.localPosition = new Vector3(SLIDER_POS[0],
															   OBJ_NOTIFICATIONS_SLIDER.transform.localPosition.y
															   ,OBJ_NOTIFICATIONS_SLIDER.transform.localPosition.z);
		}
		else
		{
			OBJ_NOTIFICATIONS_SLIDER.transform.localPosition = new Vector3(SLIDER_POS[1],
															   OBJ_NOTIFICATIONS_SLIDER.transform.localPosition.y
															   ,OBJ_NOTIFICATIONS_SLIDER.transform.localPosition.z);
		}
	}
	
	/// <summary>
	/// With sound on the off overlay is hidden and the text reads On; with sound off the overlay is
	/// shown and the text reads Off.
	/// </summary>
	public virtual void SetSoundButtonImage()
	{
		if (State.sound_is_on == 1)
		{
			BUTTON_OFF.active = false;
			TEXT_BUTTON_ON_OFF.text = "On";
		}
		else
		{
			BUTTON_OFF.active = true;
			BUTTON_OFF.renderer.material.renderQueue = 13000;
			TEXT_BUTTON_ON_OFF.text = "Off";
		}
	}
	public virtual void Main() {}
}
