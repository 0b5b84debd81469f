/*
 * Each frame, a comet touching the sun hands its mass and half its scale to SunRules.shrink and is
 * destroyed; outside x ±2200 or y ±1500 it is destroyed too.
 */
using System;
using UnityEngine;

[Serializable]
public class Comet : MonoBehaviour
{
    private GameObject sun;

    private SunRules sunScript;

    public virtual void Start()
    {
        // Without a Sun, sunScript stays null and only the bounds check applies.
        this.sun = GameObject.Find("Sun");
        if (this.sun != null)
            this.sunScript = this.sun.GetComponent<SunRules>();
    }

    public virtual void Update()
    {
        Vector3 position = this.transform.position;
        if (this.sunScript != null &&
            (this.sun.transform.position - position).magnitude <
            this.sun.transform.localScale.x / 2 + this.transform.localScale.x / 2)
        {
            this.sunScript.shrink(this.rigidbody.mass, this.transform.localScale / 2f);
            Destroy(this.gameObject);
        }
        else if (Mathf.Abs(position.x) > 2200 || Mathf.Abs(position.y) > 1500)
            Destroy(this.gameObject);
    }
}
