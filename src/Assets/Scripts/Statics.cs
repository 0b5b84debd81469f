/*
 * Shared settings; IS_LITE is true until mobileIntegration.getPayState reports payment, and
 * secret_key also keys the WebServers record check.
 */
using System;
using UnityEngine;

public class Statics
{
    [NonSerialized]
    public static float DEFAULT_HEIGHT = 768f;

    [NonSerialized]
    public static string url = "http://records.mayanprophecy.example/";

    [NonSerialized]
    public static string secret_key = "baktun13";

    public static bool IS_LITE
    {
        get { return !mobileIntegration.getPayState(); }
    }
}
