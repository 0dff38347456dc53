/*
 * Turns off cone friction on this object's rigidbody once at start, then disables itself so it
 * does not run again.
 */
using UnityEngine;

[System.Serializable]
public class TurnOffConeFriction : MonoBehaviour
{
    public TurnOffConeFriction()
    {
    }
    virtual public void  Start()
    {
        rigidbody.useConeFriction = false;
        enabled = false;
    }
    virtual public void  Main()
    {
    }
}
