/*
 * Runs the in-app purchase shop screen: it turns touches from the shared menu input script into
 * button tints and actions. The component starts disabled, so Update polls input only between
 * Open_Menu and Close_Menu. A press darkens an eligible button, a cancel restores it, and a
 * release restores it and then calls the matching IAP browse method or, for the back button,
 * returns to the HUD.
 */
using UnityEngine;

[System.Serializable]
public class ShopMenu : MonoBehaviour {

	[SerializeField]private GameObject OBJ_B_IAP_GET_50_COOKIES;
	[SerializeField]private GameObject OBJ_B_IAP_GET_300_COOKIES;
	[SerializeField]private GameObject OBJ_B_IAP_GET_750_COOKIES;
	[SerializeField]private GameObject OBJ_B_IAP_GET_2000_COOKIES;
	[SerializeField]private GameObject OBJ_B_IAP_GET_50_SUGAR;
	[SerializeField]private GameObject OBJ_B_IAP_GET_300_SUGAR;
	[SerializeField]private GameObject OBJ_B_BACK;
	
	[SerializeField]private GameObject OBJ_T_BACK;
	
	
	/// <summary>
	/// Registers itself globally, then disables itself so that no input is read until Open_Menu.
	/// </summary>
	public void  Awake (){
			State.shop_menu_script = this;
			
			OBJ_T_BACK.renderer.material.renderQueue = 13000;
			OBJ_T_BACK.renderer.material.color = Color.black;
			
			enabled = false;
	}
	
	public void  Open_Menu (){
		enabled = true;
	}
	
	public void  Close_Menu (){
		enabled = false;
	}
	
	
	
	// Update is called once per frame
	public void  Update (){
	
		// While paused the input frame is not closed either, because Set_End_Of_Frame is skipped.
		if(State.paused )
			return;
	
		if( State.menu_button_input_script){
		
			if( State.menu_button_input_script.Get_Button_Down() ){
					Push_Or_Release_Button(State.menu_button_input_script.Get_Touched_Object(), true);
			
			}else if( State.menu_button_input_script.Get_Button_Up() ){
				Apply_Button_Effect( State.menu_button_input_script.Get_Touched_Object() );
			
			}else if ( State.menu_button_input_script.Get_Button_Cancel() ){
				Push_Or_Release_Button(State.menu_button_input_script.Get_Touched_Object(), false);
			
			}
			// Called every active frame, whether or not a button event occurred.
			State.menu_button_input_script.Set_End_Of_Frame();	

		
		}
			
		
		
	}
	
	
		
	
	/// <summary>
	/// Restores the button tint first, then dispatches on which object was released. Unmatched
	/// objects do nothing.
	/// </summary>
	private void  Apply_Button_Effect ( GameObject touched_object  ){
	
		Push_Or_Release_Button(touched_object, false);
		
		if(State.menu_button_input_script && (touched_object==State.menu_button_input_script.gameObject) ){
			Debug.LogError("touched_object == State.menu_button_input_script.gameObject, so it should be impossible to call function now");
		}else if(touched_object==OBJ_B_IAP_GET_50_COOKIES){
			State.IAP_script.Browse_50_Cookies();
		}else if(touched_object==OBJ_B_IAP_GET_300_COOKIES){
			State.IAP_script.Browse_300_Cookies();
		}else if(touched_object==OBJ_B_IAP_GET_750_COOKIES){
			State.IAP_script.Browse_750_Cookies();
		}else if(touched_object==OBJ_B_IAP_GET_2000_COOKIES){
			State.IAP_script.Browse_2000_Cookies();
		}else if(touched_object==OBJ_B_IAP_GET_50_SUGAR){
			State.IAP_script.Browse_50_Sugar();
		}else if(touched_object==OBJ_B_IAP_GET_300_SUGAR){
			State.IAP_script.Browse_300_Sugar();
				
		}else if(touched_object==OBJ_B_BACK){
		
			State.menus_script.Return_To_HUD();
			// The shop disables itself after handing control back to the HUD.
			Close_Menu();
		}
		
	}
	

	
	
	
	/// <summary>
	/// Only the six purchase buttons qualify for tinting, and only while the IAP script allows a
	/// purchase press. The back button never changes color but still acts on release.
	/// </summary>
	private bool  Should_Push_Or_Release_Button ( GameObject touched_object   ){
		if(!touched_object)					
			return false;	
			
		if(!touched_object.renderer )					
			return false;
							
		if(!touched_object.renderer.material )					
			return false;
							
			
	if( State.IAP_script.Can_Press_Purchase_Button() )		
		if(touched_object==OBJ_B_IAP_GET_50_COOKIES || touched_object==OBJ_B_IAP_GET_300_COOKIES ||
				touched_object==OBJ_B_IAP_GET_750_COOKIES || touched_object==OBJ_B_IAP_GET_2000_COOKIES || touched_object==OBJ_B_IAP_GET_50_SUGAR
				 || touched_object==OBJ_B_IAP_GET_300_SUGAR)
									
			return true;				
			
			
		if( State.menu_button_input_script  && ( touched_object==State.menu_button_input_script.gameObject) ){
			Debug.LogError("touched_object == State.menu_button_input_script.gameObject, so it should be impossible to call function now");
		 	return false;
		}
		
		return false;
	}
	
	
	
	
	/// <summary>
	/// Black marks a held button and white restores it.
	/// </summary>
	private void  Push_Or_Release_Button ( GameObject touched_object ,   bool button_down ){
		var touch = Should_Push_Or_Release_Button(touched_object ) ;
		
		if(!touch )
			return;
		
		if(button_down)
			touched_object.renderer.material.color = Color.black;
		else
			touched_object.renderer.material.color = Color.white;
		
		
	}
	
	

		
	
	
	public void  Main (){
	}
}
