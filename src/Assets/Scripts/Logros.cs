/*
 * Keeps achievement codes, each a string equal to its field's name, and unlocks a code at most
 * once by storing 1 in PlayerPrefs under "logro_" plus the code.
 */
using System;
using System.Collections;
using UnityEngine;

public class Logros
{
    [NonSerialized]
    public static string jugar_endless = "jugar_endless";

    [NonSerialized]
    public static string jugar_1any = "jugar_1any";

    [NonSerialized]
    public static string jugar_2anys = "jugar_2anys";

    [NonSerialized]
    public static string jugar_1any_total = "jugar_1any_total";

    [NonSerialized]
    public static string jugar_5anys_totals = "jugar_5anys_totals";

    [NonSerialized]
    public static string jugar_10anys_totals = "jugar_10anys_totals";

    [NonSerialized]
    public static string jugar_100anys_totals = "jugar_100anys_totals";

    [NonSerialized]
    public static string jugar_level1 = "jugar_level1";

    [NonSerialized]
    public static string jugar_level6 = "jugar_level6";

    [NonSerialized]
    public static string jugar_level12 = "jugar_level12";

    [NonSerialized]
    public static string mes12_intacte = "mes12_intacte";

    [NonSerialized]
    public static string mes_intacte = "mes_intacte";

    [NonSerialized]
    public static string guanyar_aventures = "guanyar_aventures";

    [NonSerialized]
    public static string guanyar_dolent1 = "guanyar_dolent1";

    [NonSerialized]
    public static string guanyar_dolent2 = "guanyar_dolent2";

    [NonSerialized]
    public static string guanyar_dolent10dies = "guanyar_dolent10dies";

    [NonSerialized]
    public static string shield = "shield";

    [NonSerialized]
    public static string cocos = "cocos";

    [NonSerialized]
    public static string fusrodah = "fusrodah";

    [NonSerialized]
    public static string ice = "ice";

    [NonSerialized]
    public static string burger = "burger";

    [NonSerialized]
    public static Hashtable definitions = new Hashtable();

    /// <summary>
    /// Returns true only for the first unlock, which writes 1 and saves PlayerPrefs at once; any
    /// later call finds 1 and returns false without writing. Example: the first
    /// setLogro(Logros.shield) stores logro_shield = 1 and returns true, and the second returns
    /// false.
    /// </summary>
    public static bool setLogro(string code)
    {
        // Any stored value other than 1, such as the default 0 for a missing key, counts as
        // locked.
        if (PlayerPrefs.GetInt("logro_" + code, 0) == 1)
            return false;
        PlayerPrefs.SetInt("logro_" + code, 1);
        PlayerPrefs.Save();
        return true;
    }
}
