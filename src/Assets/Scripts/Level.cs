/*
 * Carries the current level's comic images across scene loads. The static comic table has one slot
 * for each level, thirteen in all. Start takes the slot for LEVEL, coerces it to a Texture array,
 * and gives the object new items and history arrays.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;
using Object = UnityEngine.Object;

[Serializable]
public class Level : MonoBehaviour
{
    public int LEVEL;

    public int startTime;

    public int endTime = -1;

    public Texture[] images;

    public Array items;

    public Array history;

    private GameObject globals;

    /// <summary>
    /// Thirteen empty slots indexed by level number; comic_rect has the same layout.
    /// </summary>
    [NonSerialized]
    public static Array comic = new Array((object) new Array(), (object) new Array(), (object) new Array(),
        (object) new Array(), (object) new Array(), (object) new Array(), (object) new Array(), (object) new Array(),
        (object) new Array(), (object) new Array(), (object) new Array(), (object) new Array(), (object) new Array());

    [NonSerialized]
    public static Array comic_rect = new Array((object) new Array(), (object) new Array(), (object) new Array(),
        (object) new Array(), (object) new Array(), (object) new Array(), (object) new Array(), (object) new Array(),
        (object) new Array(), (object) new Array(), (object) new Array(), (object) new Array(), (object) new Array());

    public virtual void Start()
    {
        // Keeps this object alive when a new scene loads.
        Object.DontDestroyOnLoad(this.transform.gameObject);
        // LEVEL must be between 0 and 12 to index a slot.
        object comicImages = Level.comic[this.LEVEL];
        if (!(comicImages is Texture[]))
            comicImages = RuntimeServices.Coerce(comicImages, typeof (Texture[]));
        this.images = (Texture[]) comicImages;
        this.items = new Array(13);
        this.history = new Array(13);
    }
}
