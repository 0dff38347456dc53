/*
 * Turns the first touch into a single per-frame button event for menus. It registers itself in
 * State on Awake. The first call in a frame to Get_Button_Down, Get_Button_Up or Get_Button_Cancel
 * raycasts the touch through InputTools and caches one result: down, cancel, up or no touch. That
 * cached state and the touched object hold until Set_End_Of_Frame marks a new frame. Every query
 * within a frame gets the same answer, and without that call the old result repeats.
 */
using UnityEngine;
[System.Serializable]
public class MenuButtonInput : MonoBehaviour
{
    /// <summary>
    /// True once the pressed object has been released or dragged off. It lets a drag back onto the
    /// pressed object fire down again, and it limits each drag-off to one cancel.
    /// </summary>
    bool m_original_button_cancelled = false;
    /// <summary>
    /// Object hit when the touch began, or null if that raycast missed; the end and move phases
    /// compare against it.
    /// </summary>
    GameObject m_down_button;
    GameObject m_touched_object;
    bool m_new_frame = true;
    /// <summary>
    /// Holds one of the VALUE_FOR_ constants below; -1 means no event this frame.
    /// </summary>
    int m_button_pressing_state = -1;
    int VALUE_FOR_BUTTON_DOWN = 1;
    int VALUE_FOR_BUTTON_CANCEL = 2;
    int VALUE_FOR_BUTTON_UP = 3;
    int VALUE_FOR_NO_BUTTON_TOUCH = -1;
    public virtual void Awake()
    {
        State.menu_button_input_script = this;
    }
    /// <summary>
    /// Example: pressing on A gives down, dragging onto B gives cancel for A, dragging back onto A
    /// gives down again, and releasing over A gives up. Each of these returns right away. A held
    /// touch that changes nothing, a raycast miss, or no touch at all falls through to no touch.
    /// </summary>
    void Set_Button_Pressing_State()
    {
        if (m_new_frame)
        {
            m_new_frame = false;
            
            if (InputTools.Get_Touch_Count() > 0)
            {
                var touch = new Touch();
                // Input.GetTouch is only read outside editor testing; otherwise a default Touch is
                // handed to InputTools.
                if (!State.testing_in_editor) touch = Input.GetTouch(0);
                
                if(InputTools.Phase_is_Began(touch))
                {
                    m_down_button = null;
                    if (InputTools.Raycast_Hit_Something(touch))
                    {
                        m_down_button = InputTools.hit_object;
                        Set_Button_Down(InputTools.hit_object);
                        return;
                    }
                }
                else if (InputTools.Phase_is_Ended(touch))
                {
                    if (InputTools.Raycast_Hit_Something(touch))
                    {
                        if (InputTools.hit_object == m_down_button) Set_Button_Up(InputTools.hit_object);
                        else Set_Button_Cancel(m_down_button);
                        return;
                    }
                }
                else
                {
                    if (InputTools.Raycast_Hit_Something(touch))
                    {
                        if(InputTools.hit_object != m_down_button)
                        {
                            if (m_original_button_cancelled == false)
                            {
                                Set_Button_Cancel(m_down_button);
                                return;
                            }
                        }
                        else
                        {
                            if (m_original_button_cancelled == true)
                            {
                                Set_Button_Down(InputTools.hit_object);
                                return;
                            }
                        }
                    }
                }
            }
            
            Set_No_Button_Touch();
        }
    }
    void Set_Button_Down(GameObject touched_object)
    {
        m_original_button_cancelled = false;
        m_touched_object = touched_object;
        m_button_pressing_state = VALUE_FOR_BUTTON_DOWN;
    }
    public virtual bool Get_Button_Down() 
    {
        if (m_new_frame) Set_Button_Pressing_State();
        if (m_button_pressing_state == VALUE_FOR_BUTTON_DOWN)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    void Set_Button_Up(GameObject touched_object)
    {
        m_original_button_cancelled = true;
        m_touched_object = touched_object;
        m_button_pressing_state = VALUE_FOR_BUTTON_UP;
    }
    public virtual bool Get_Button_Up()
    {
        if (m_new_frame) Set_Button_Pressing_State();
        if (m_button_pressing_state == VALUE_FOR_BUTTON_UP)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    void Set_Button_Cancel(GameObject touched_object)
    {
        m_original_button_cancelled = true;
        m_touched_object = touched_object;
        m_button_pressing_state = VALUE_FOR_BUTTON_CANCEL;
    }
    public virtual bool Get_Button_Cancel()
    {
        // On a new frame, evaluate the pressing state first
        if (m_new_frame) Set_Button_Pressing_State();
        if (m_button_pressing_state == VALUE_FOR_BUTTON_CANCEL)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    void Set_No_Button_Touch()
    {
        m_button_pressing_state = VALUE_FOR_NO_BUTTON_TOUCH;
    }
    public virtual GameObject Get_Touched_Object()
    {
        return m_touched_object;
    }
    public virtual void Set_End_Of_Frame()
    {
        m_new_frame = true;
        // Resets the touched object to this component's own GameObject, so between frames
        // Get_Touched_Object returns that object rather than the last button.
        m_touched_object = this.gameObject;
    }
    public virtual void Main() {}
}
