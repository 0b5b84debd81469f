using System;
using UnityEngine;

[Serializable]
public class ItemAnimation : MonoBehaviour
{
    public virtual void Start()
    {
        ((Component) this).animation["rotate_item"].wrapMode = WrapMode.Loop;
    }

    public virtual void endStart()
    {
        ((Component) this).animation.Play("rotate_item");
    }
}
