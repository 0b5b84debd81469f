/*
 * Holds a power-up item's type code, next to shared constants for the item types and their effect
 * values. Start records the time the item appeared; Update and endShow do nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class Item : MonoBehaviour
{
    public int type;

    [NonSerialized]
    public static int TYPE_SHIELD = 1;

    [NonSerialized]
    public static int TYPE_COCOS = 2;

    [NonSerialized]
    public static int TYPE_FUSRODAH = 3;

    [NonSerialized]
    public static int TYPE_ICE = 4;

    [NonSerialized]
    public static int TYPE_BURGER = 5;

    [NonSerialized]
    public static int SHIELD_PROTECTION = 3;

    [NonSerialized]
    public static int COCOS_TIME = 7;

    [NonSerialized]
    public static int VITAL_RADIUS = 800;

    private float start_time;

    private float duration = 8f;

    private float rotation_speed = 100f;

    public virtual void Start()
    {
        // Time since the level loaded, so it starts again from zero on each level load.
        this.start_time = Time.timeSinceLevelLoad;
    }

    public virtual void Update()
    {
    }

    public virtual void endShow()
    {
    }
}
