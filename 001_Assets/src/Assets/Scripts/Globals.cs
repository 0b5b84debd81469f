using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Gravitable : MonoBehaviour
{
    public float rotacio = 5f;

    public float initForceX;

    public float initForceY;

    public float initForceZ;

    public float maxSpeed = 1000f;

    public GameObject xplosionPrefab;

    public GameObject planetPrefab;

    private GameObject sun;

    private Globals globals;

    private Campaign campaign;

    private SunRules sunScript;

    private CrumpleMesh sunShakeScript;

    [NonSerialized]
    private static int playerSideMode;

    public bool isThrown;

    private Vector3 totalGravity;

    private Vector3 parcialGravity;

    private Gravitable planetScript;

    private Vector3 normalizedParcialGravity;

    public virtual void Start()
    {
        ((Component) this).rigidbody.AddForce(this.initForceX, this.initForceY, this.initForceZ);
        this.sun = GameObject.Find("Sun");
        if (this.sun != null)
            this.sunScript = (SunRules) this.sun.GetComponent(typeof (SunRules));

        this.globals = (Globals) GameObject.Find("globals").GetComponent(typeof (Globals));
        Gravitable.playerSideMode = this.globals.playerSideMode;
        GameObject gO = GameObject.Find("campaign");
        if (gO != null)
            this.campaign = (Campaign) gO.GetComponent(typeof (Campaign));
    }

    public virtual void Update()
    {
        if (this.sunScript != null && !this.sunScript.isSuperNovaTotal)
        {
            if (!this.isThrown && this.globals.playerSideMode == 1)
            {
                ((Component) ((Component) this).rigidbody).constantForce.force = Vector3.zero;
                ((Component) this).rigidbody.velocity = Vector3.zero;
            }
            else
            {
                this.parcialGravity.x = this.sun.transform.position.x - ((Component) this).transform.position.x;
                this.parcialGravity.y = this.sun.transform.position.y - ((Component) this).transform.position.y;
                this.parcialGravity.z = this.sun.transform.position.z - ((Component) this).transform.position.z;
                this.normalizedParcialGravity = this.parcialGravity.normalized;
                this.totalGravity = ((Component) this).rigidbody.mass * this.sun.rigidbody.mass * this.sunScript.G /
                    Mathf.Pow(this.parcialGravity.magnitude, 2f) * this.normalizedParcialGravity;
                float num = this.sun.transform.localScale.x / 2 + ((Component) this).transform.localScale.x / 2;
                if ((double) this.parcialGravity.magnitude < (double) num + 200)
                {
                    this.totalGravity += this.normalizedParcialGravity * -1f * (((Component) this).rigidbody.mass * 2f);
                    if ((double) this.parcialGravity.magnitude < (double) num + 100)
                        this.totalGravity += this.normalizedParcialGravity * -1f * (((Component) this).rigidbody.mass * 4f);
                    if ((double) this.parcialGravity.magnitude < (double) num + 30)
                        this.totalGravity += this.normalizedParcialGravity * -1f * (((Component) this).rigidbody.mass * 7f);
                    if ((double) this.parcialGravity.magnitude < (double) num)
                    {
                        this.createExplosion(this.parcialGravity / 2f + ((Component) this).transform.position);
                        this.sunScript.explosionShake();
                        this.sunScript.hasIceSpeed = false;
                        if (this.sunScript.hasCocos)
                        {
                            UnityEngine.Object.Destroy((UnityEngine.Object) ((Component) this).gameObject);
                            this.globals.destroyedPlanets += 1;
                        }
                        else
                        {
                            this.movePlanet(((Component) this).transform);
                            this.sunScript.grow(((Component) this).rigidbody.mass, ((Component) this).transform.localScale / 2f);
                            this.globals.planetHits += 1;
                        }
                    }
                }

                if ((double) this.parcialGravity.magnitude > (double) this.sun.transform.localScale.x + 3000)
                    this.totalGravity += this.normalizedParcialGravity * (((Component) this).rigidbody.mass * 1000f);
                if ((double) this.parcialGravity.magnitude > (double) this.sun.transform.localScale.x + 500)
                    this.totalGravity += this.normalizedParcialGravity * (((Component) this).rigidbody.mass * 400f);
                GameObject[] gameObjectsWithTag1 = GameObject.FindGameObjectsWithTag("Respawn");
                int index1 = 0;
                for (int length = gameObjectsWithTag1.Length; index1 < length; ++index1)
                {
                    this.planetScript = (Gravitable) gameObjectsWithTag1[index1].GetComponent(typeof (Gravitable));
                    this.parcialGravity.x = gameObjectsWithTag1[index1].transform.position.x -
                        ((Component) this).transform.position.x;
                    this.parcialGravity.y = gameObjectsWithTag1[index1].transform.position.y -
                        ((Component) this).transform.position.y;
                    this.parcialGravity.z = gameObjectsWithTag1[index1].transform.position.z -
                        ((Component) this).transform.position.z;
                    if ((double) this.parcialGravity.magnitude !=
                        0.0 &&
                        (double) this.parcialGravity.magnitude <
                        (double) gameObjectsWithTag1[index1].transform.localScale.x / 2 +
                        (double) ((Component) this).transform.localScale.x / 2 + 1)
                    {
                        if (this.planetScript.isThrown || this.campaign == null || this.campaign.LEVEL == Campaign.GOOD)
                        {
                            this.createExplosion(this.parcialGravity / 2f + ((Component) this).transform.position);
                            this.movePlanet(((Component) this).transform);
                            this.movePlanet(gameObjectsWithTag1[index1].transform);
                        }
                        else
                        {
                            this.planetScript.isThrown = true;
                            gameObjectsWithTag1[index1].transform.Translate(gameObjectsWithTag1[index1].transform.localScale *
                                2);
                            Vector3 position = gameObjectsWithTag1[index1].transform.position;
                            position.z = 0f;
                            gameObjectsWithTag1[index1].transform.position = position;
                        }
                    }
                }

                GameObject[] gameObjectsWithTag2 = GameObject.FindGameObjectsWithTag("comet");
                if (gameObjectsWithTag2.Length > 0)
                {
                    int index2 = 0;
                    GameObject[] gameObjectArray = gameObjectsWithTag2;
                    for (int length = gameObjectArray.Length; index2 < length; ++index2)
                    {
                        Comet component = (Comet) gameObjectArray[index2].GetComponent(typeof (Comet));
                        this.parcialGravity.x = gameObjectArray[index2].transform.position.x -
                            ((Component) this).transform.position.x;
                        this.parcialGravity.y = gameObjectArray[index2].transform.position.y -
                            ((Component) this).transform.position.y;
                        this.parcialGravity.z = gameObjectArray[index2].transform.position.z -
                            ((Component) this).transform.position.z;
                        if ((double) this.parcialGravity.magnitude <
                            (double) gameObjectArray[index2].transform.localScale.x / 2 +
                            (double) ((Component) this).transform.localScale.x / 2 + 1)
                        {
                            this.createExplosion(this.parcialGravity / 2f + ((Component) this).transform.position);
                            UnityEngine.Object.Destroy((UnityEngine.Object) gameObjectArray[index2]);
                            this.movePlanet(((Component) this).transform);
                        }
                    }
                }

                GameObject[] gameObjectsWithTag3 = GameObject.FindGameObjectsWithTag("blackhole");
                if (gameObjectsWithTag3.Length > 0)
                {
                    this.totalGravity.x = 0.0f;
                    this.totalGravity.y = 0.0f;
                    int index2 = 0;
                    GameObject[] gameObjectArray = gameObjectsWithTag3;
                    for (int length = gameObjectArray.Length; index2 < length; ++index2)
                    {
                        BlackHole component = (BlackHole) gameObjectArray[index2].GetComponent(typeof (BlackHole));
                        this.parcialGravity.x = gameObjectArray[index2].transform.position.x -
                            ((Component) this).transform.position.x;
                        this.parcialGravity.y = gameObjectArray[index2].transform.position.y -
                            ((Component) this).transform.position.y;
                        this.parcialGravity.z = gameObjectArray[index2].transform.position.z -
                            ((Component) this).transform.position.z;
                        if ((double) this.parcialGravity.magnitude != 0.0)
                        {
                            if ((double) this.parcialGravity.magnitude <
                                (double) gameObjectArray[index2].transform.localScale.x / 2 +
                                (double) ((Component) this).transform.localScale.x / 2 + 1)
                            {
                                component.addCollision();
                                UnityEngine.Object.Destroy((UnityEngine.Object) ((Component) this).gameObject);
                            }

                            this.totalGravity += ((Component) this).rigidbody.mass * gameObjectArray[index2].rigidbody.mass *
                                this.sunScript.G / Mathf.Pow(this.parcialGravity.magnitude, 2f) *
                                this.parcialGravity.normalized;
                        }
                    }
                }

                this.totalGravity.z = 0.0f;
                if ((double) ((Component) this).rigidbody.velocity.magnitude > (double) this.maxSpeed)
                {
                    Vector3 velocity = ((Component) this).rigidbody.velocity;
                    velocity.x = this.maxSpeed * ((Component) this).rigidbody.velocity.normalized.x;
                    ((Component) this).rigidbody.velocity = velocity;

                    velocity = ((Component) this).rigidbody.velocity;
                    velocity.y = this.maxSpeed * ((Component) this).rigidbody.velocity.normalized.y;
                    ((Component) this).rigidbody.velocity = velocity;
                }

                ((Component) ((Component) this).rigidbody).constantForce.force = this.totalGravity;
                ((Component) this).transform.Rotate(0.0f, this.rotacio, 0.0f);
            }
        }
        else
        {
            this.createExplosion(((Component) this).transform.position);
            UnityEngine.Object.Destroy((UnityEngine.Object) ((Component) this).gameObject);
        }
    }

    public virtual void createExplosion(Vector3 center)
    {
        if ((double) center.x > -2100 &&
            (double) center.x < 2100 &&
            (double) center.y > -1500 &&
            (double) center.y < 1500)
        {
            if (this.globals.state_fx)
                ((Component) this).audio.Play();
            GameObject gameObject = (GameObject) UnityEngine.Object.Instantiate(
                (UnityEngine.Object) this.xplosionPrefab, center, this.xplosionPrefab.transform.rotation);
        }
    }

    public virtual void movePlanet(Transform p)
    {
        ((Gravitable) ((Component) p).GetComponent(typeof (Gravitable))).isThrown = false;
        float num1;
        float num2;
        int num3;
        if (this.globals.playerSideMode == 0)
        {
            num3 = UnityEngine.Random.Range(-10, 10);
            num1 = (double) num3 >= 0.0 ? UnityEngine.Random.Range(-2200, -2100) : UnityEngine.Random.Range(2100, 2200);
            num2 = UnityEngine.Random.Range(-1500, 1500);
        }
        else
        {
            num3 = UnityEngine.Random.Range(-10, 10);
            num1 = (double) num3 >= 0.0 ? UnityEngine.Random.Range(-1600, -1500) : UnityEngine.Random.Range(1500, 1600);
            num2 = UnityEngine.Random.Range(-1100, 1100);
        }

        float num4 = num1;
        p.position = new Vector3(num4, p.position.y, p.position.z);
        p.position = new Vector3(p.position.x, num2, p.position.z);
        int num5 = 0;
        Vector3 vector3_2;
        p.position = vector3_2 = new Vector3(p.position.x, p.position.y, (float) num5);
        ((Component) ((Component) p).rigidbody).constantForce.force = Vector3.zero;
        ((Component) ((Component) p).rigidbody).constantForce.relativeForce = Vector3.zero;
        ((Component) p).rigidbody.velocity = Vector3.zero;
        ((Component) p).rigidbody.angularVelocity = Vector3.zero;
    }
}
