using UnityEngine;

//this should be attached to anything with collision area that should reset the board
//reset messages and buttons should use this script, and everything else should just use show hide
[System.Serializable]
public class ResetBoard: MonoBehaviour
{
	private Transform TRANS_RESET_MESSAGE;
	public GameObject OBJ_B_RESET;
	public GameObject OBJ_B_RESET_YES;
	public GameObject OBJ_B_RESET_NO;
	public GameObject OBJ_T_RESET_YES;
	public GameObject OBJ_T_RESET_NO;
	public GameObject OBJ_T_ALSO_RESETS;
	
	Shader SHADER_UP;
	Shader SHADER_DOWN;
	
	//use these for touch detector
	bool m_original_button_cancelled;
	GameObject m_down_button;
	
	public void Awake()
	{
		TRANS_RESET_MESSAGE = transform;		
		// Other scripts reach this panel through State, so it registers itself in Awake, before
		// any Start runs.
		State.reset_board_script = this;		
	}
	
	public void Start()
	{
		//need this to know what already-loaded shaders look like
		SHADER_UP = Shader.Find ("Transparent/VertexLit");
		SHADER_DOWN = Shader.Find ("Transparent/Diffuse");
		
		Start_Reset_Button_Script();	
	}
	
	public void Start_Reset_Button_Script()
	{
		Set_Rendering();		
		// The panel starts hidden and inert until Show_Reset_Message(true) enables it.
		enabled = false;		
	}
	
	public void Set_Rendering()
	{
		//yes, this is correct. black halo!
		OBJ_T_ALSO_RESETS.renderer.material.renderQueue=11000;
		OBJ_T_RESET_YES.renderer.material.color = new Color(0, 0, 0, 1);
		OBJ_T_RESET_NO.renderer.material.color = new Color(0, 0, 0, 1);
		// Text sits in queue 11000, above the button backgrounds at 10000, so the labels always
		// draw over their buttons.
		OBJ_T_RESET_YES.renderer.material.renderQueue=11000;
		OBJ_T_RESET_NO.renderer.material.renderQueue=11000;
		
		OBJ_B_RESET_YES.renderer.material.renderQueue=10000;
		OBJ_B_RESET_NO.renderer.material.renderQueue=10000;
				
	}
	
	public void Show_Reset_Message(bool showHide)
	{
		if (showHide == true)
		{
			//move in
			var pos = TRANS_RESET_MESSAGE.localPosition;
			pos.y = 0;
			TRANS_RESET_MESSAGE.localPosition = pos;
			enabled = true;	
		}
		else
		{
			//move away
			var pos = TRANS_RESET_MESSAGE.localPosition;
			// A y of -50 moves the panel out of view; 0 brings it back in.
			pos.y = -50;
			TRANS_RESET_MESSAGE.localPosition = pos;
			enabled = false;
		}
	}
	
	public void Reset_Yes()
	{
		State.spawner_script.Reset_All_Coins();
		State.collections_manager_script.Reset_Prizes_On_Board();
		Show_Reset_Message(false);
	}
	
	public void Reset_No()
	{
		Show_Reset_Message(false);
	}

	/// <summary>
	/// Update runs only while the panel is shown, since Show_Reset_Message and
	/// Start_Reset_Button_Script toggle enabled; only the first touch is read.
	/// </summary>
	public void Update()
	{
		if (InputTools.Get_Touch_Count() > 0)
		{
			Touch touch = new Touch();
			if (!State.testing_in_editor)
				touch = Input.GetTouch(0);
			
			if (InputTools.Phase_is_Began(touch))
			{			
				m_down_button = null;
				if (InputTools.Raycast_Hit_Something(touch))
				{
					m_down_button = InputTools.hit_object;
					Button_Down(InputTools.hit_object);
				}
			}
			else if (InputTools.Phase_is_Ended(touch))
			{
				if (InputTools.Raycast_Hit_Something(touch))
				{
					// Yes or No fires only when the finger lifts on the same object it went down
					// on; lifting elsewhere restores the up look with no action.
					if (InputTools.hit_object == m_down_button)
					{
						//release the button: this is like a "button up" event
						Button_Up (InputTools.hit_object);
					}
					else
					{
						//release everything, no "button up" but also no hover check, cleared values
						Button_Cancel(m_down_button);
					}
				}				
				else
				{
					Button_Cancel(m_down_button);
				}
			}
			else
			{
				if (InputTools.Raycast_Hit_Something(touch))
				{
					if (InputTools.hit_object != m_down_button)
					{
						// The cancelled flag keeps a drag-off from resetting the shader every
						// frame, and lets a drag back over the first button press it again.
						if (!m_original_button_cancelled)
						{
							//finger dragged off the button, but it has not been cancelled
							Button_Cancel(m_down_button);
						}
					}else if (m_original_button_cancelled)
					{
						//finger dragged back over button, first object was the same
						Button_Down(InputTools.hit_object);					
					}
				}
			}
		}
	}
	
	public void Button_Up(GameObject touched_object)
	{
		// Restore the up shader before acting, because Reset_Yes and Reset_No hide the panel and
		// disable this script.
		Button_Cancel(touched_object);
		
		if (touched_object == OBJ_B_RESET_YES)
			Reset_Yes();		
		else if (touched_object == OBJ_B_RESET_NO)
		    Reset_No();
	}
	
	public void Button_Down(GameObject touched_object)
	{
		m_original_button_cancelled = false;
		
		if (touched_object == OBJ_B_RESET_YES)
		    touched_object.renderer.material.shader = SHADER_DOWN;
		else if (touched_object == OBJ_B_RESET_NO)
			touched_object.renderer.material.shader = SHADER_DOWN;
	}
	
	public void Button_Cancel(GameObject touched_object)
	{
		m_original_button_cancelled = true;
		
		if (touched_object == OBJ_B_RESET_YES)
			touched_object.renderer.material.shader = SHADER_UP;
		else if (touched_object == OBJ_B_RESET_NO)
			touched_object.renderer.material.shader = SHADER_UP;
	}
}
