/*
 * A component holding LEVEL and records_view; GOOD and ENDLESS are 1, BAD and CAMPAIGN are 2.
 */
using System;
using UnityEngine;

[Serializable]
public class Campaign : MonoBehaviour
{
    public int LEVEL;

    public int records_view;

    [NonSerialized]
    public static int GOOD = 1;

    [NonSerialized]
    public static int BAD = 2;

    [NonSerialized]
    public static int ENDLESS = 1;

    [NonSerialized]
    public static int CAMPAIGN = 2;
}
