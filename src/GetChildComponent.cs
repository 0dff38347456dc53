/*
 * Empty component whose constructor and Update do nothing.
 */
using System;
using Boo.Lang.Runtime;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;
[System.Serializable]
public class GetChildComponent : MonoBehaviour
{
    public GetChildComponent()
    {
    }

    public virtual void Update()
    {
    }
}
