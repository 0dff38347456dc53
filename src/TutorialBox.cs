/*
 * Sets this object's material render queue to 13000 at start, the same value SpecialCookiesMenu
 * gives its back panel.
 */
using UnityEngine;

[System.Serializable]
public class TutorialBox : MonoBehaviour
{
	public GameObject OBJ_T_MESSAGE;
	
    public TutorialBox(){
    }
	virtual public void  Start()
	{
		renderer.material.renderQueue = 13000;
	}
    virtual public  void Main()
    {
    }
}
