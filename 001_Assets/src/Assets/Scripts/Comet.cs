using System;
using UnityEngine;

[Serializable]
public class Comet : MonoBehaviour
{
    private GameObject sun;

    private SunRules sunScript;

    public virtual void Start()
    {
        this.sun = GameObject.Find("Sun");
        if (this.sun != null)
            this.sunScript = this.sun.GetComponent<SunRules>();
    }

    public virtual void Update()
    {
        Vector3 position = ((Component) this).transform.position;
        if (this.sunScript != null &&
            (this.sun.transform.position - position).magnitude <
            this.sun.transform.localScale.x / 2 + ((Component) this).transform.localScale.x / 2)
        {
            this.sunScript.shrink(((Component) this).rigidbody.mass, ((Component) this).transform.localScale / 2f);
            UnityEngine.Object.Destroy((UnityEngine.Object) ((Component) this).gameObject);
        }
        else if (Mathf.Abs(position.x) > 2200 || Mathf.Abs(position.y) > 1500)
            UnityEngine.Object.Destroy((UnityEngine.Object) ((Component) this).gameObject);
    }
}
