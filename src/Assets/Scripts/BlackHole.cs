/*
 * Counts addCollision calls and destroys the object when the count reaches MAX_COLLISIONS, 3 by
 * default.
 */
using System;
using UnityEngine;

[Serializable]
public class BlackHole : MonoBehaviour
{
    [NonSerialized]
    public static int MAX_COLLISIONS = 3;

    public int collisions;

    public virtual void addCollision()
    {
        this.collisions += 1;
        if (this.collisions >= BlackHole.MAX_COLLISIONS)
            Destroy(this.gameObject);
    }
}
