/*
 * Runs a small menu whose only responsive button is OBJ_B_BACK. While the component is enabled,
 * Update reads press, release and cancel events from the shared State.menu_button_input_script
 * each frame. A press turns the touched button black and a cancel turns it white again. A release
 * turns it white and, if it was the back button, closes this menu and asks State.menus_script to
 * open the options menu. Open_Menu and Close_Menu only toggle enabled, so input handling stops
 * while the menu is closed.
 */
using UnityEngine;

[System.Serializable]
public class SpecialCookiesMenu : MonoBehaviour
{
    [SerializeField]
    GameObject OBJ_B_BACK;
    [SerializeField]
    GameObject OBJ_T_BACK;


    public SpecialCookiesMenu()
    {
    }
    virtual public void Awake()
    {
        // Registers itself so other scripts can reach this menu through
        // State.special_cookies_menu_script.
        State.special_cookies_menu_script = this;
        OBJ_T_BACK.renderer.material.renderQueue = 13000;
        OBJ_T_BACK.renderer.material.color = Color.black;
    }
    virtual public  void Open_Menu()
    {
        // Enabling the component lets Unity call Update again, and Update is the whole input loop
        // of this menu.
        enabled = true;
    }
    virtual public  void Close_Menu()
    {
        State.menus_script.Open_Options_Menu();
        enabled = false;
    }
    virtual public  void Update()
    {
        // While the game is paused, no input is read and Set_End_Of_Frame is not called for that
        // frame.
        if ((State.paused))
            return;
        if (State.menu_button_input_script){
            // Only one branch runs per frame, checked in the order down, up, cancel.
            if (State.menu_button_input_script.Get_Button_Down())
                Push_Or_Release_Button(State.menu_button_input_script.Get_Touched_Object(), true);
            else if (State.menu_button_input_script.Get_Button_Up())
                Apply_Button_Effect(State.menu_button_input_script.Get_Touched_Object());
            else if (State.menu_button_input_script.Get_Button_Cancel())
                Push_Or_Release_Button(State.menu_button_input_script.Get_Touched_Object(), false);

            // Runs once per frame whenever the input script exists, whichever branch ran.
            State.menu_button_input_script.Set_End_Of_Frame();
        }
    }
    void  Apply_Button_Effect(GameObject touched_object)
    {
        Push_Or_Release_Button(touched_object, false);
        // The input script's own object is never treated as a button: this branch logs and returns
        // before any effect.
        if (State.menu_button_input_script && (touched_object == State.menu_button_input_script.gameObject)){
            Debug.LogError("touched_object == State.menu_button_input_script.gameObject, so it should be impossible to call function now");
            return ;
        }
        if ((touched_object == OBJ_B_BACK)){
            this.Close_Menu();
        }
    }
    bool  Should_Push_Or_Release_Button(GameObject touched_object)
    {
        // Returns true only for OBJ_B_BACK with a renderer and material; every other object, null
        // included, gets false, so its colour is never changed.
        if (!touched_object)
            return false;
        if (!touched_object.renderer)
            return false;
        if (!touched_object.renderer.material)
            return false;
        if ((touched_object == OBJ_B_BACK))
            return true;
        if (State.menu_button_input_script && (touched_object == State.menu_button_input_script.gameObject)){
            Debug.LogError("touched_object == State.menu_button_input_script.gameObject, so it should be impossible to call function now");
            return false;
        }
        return false;
    }
    void  Push_Or_Release_Button(GameObject touched_object, bool button_down)
    {
        if ((!Should_Push_Or_Release_Button(touched_object)))
            return ;
        if ((button_down))
            touched_object.renderer.material.color = Color.black;
        else
            touched_object.renderer.material.color = Color.white;
    }
    virtual public  void Main()
    {
    }
}
