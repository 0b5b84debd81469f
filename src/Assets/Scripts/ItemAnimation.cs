/*
 * Sets the "rotate_item" clip to loop in Start and plays it once endStart is called.
 */
using System;
using UnityEngine;

[Serializable]
public class ItemAnimation : MonoBehaviour
{
    public virtual void Start()
    {
        this.animation["rotate_item"].wrapMode = WrapMode.Loop;
    }

    public virtual void endStart()
    {
        this.animation.Play("rotate_item");
    }
}
