/*
 * On Awake, destroys its own GameObject when testRemove is set, which also logs a warning and
 * takes precedence. It is also destroyed when freeOnly or proOnly doesn't match Platforms.isPro.
 */
using UnityEngine;
[System.Serializable]
public class RemoveMeBehavior : MonoBehaviour
{
    public bool freeOnly;
    public bool proOnly;
    public bool testRemove;
    public virtual void Awake()
    {
        if(testRemove) Debug.LogWarning("testRemove is enabled for object: "+gameObject.name+"!! Disable this for shipping!");
        if (testRemove) Destroy(gameObject);
        else if (freeOnly && Platforms.isPro) Destroy(gameObject);
        else if(proOnly && !Platforms.isPro) Destroy(gameObject);
    }
    public virtual void Main() {}
}
