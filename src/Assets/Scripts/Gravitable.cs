/*
 * Moves a planet body under an inverse-square pull toward the sun plus fixed distance bands, and
 * handles its collisions with the sun, other planets, comets and black holes on each frame. Start
 * caches the scene objects named "Sun", "globals" and "campaign". Update then builds one force
 * vector in totalGravity and hands it to the rigidbody's ConstantForce, which keeps applying it
 * between frames. Collisions call createExplosion for sound and visuals, and movePlanet to send a
 * body to a random spot at the edge of the field with its motion cleared. The partial-vector
 * fields are scratch values that every loop in Update overwrites in turn.
 */
using System;
using UnityEngine;

[Serializable]
public class Gravitable : MonoBehaviour
{
    /// <summary>
    /// Degrees turned about the local y axis on each Update that computes forces.
    /// </summary>
    public float rotacio = 5f;

    /// <summary>
    /// Components of the one-off force given to the rigidbody in Start.
    /// </summary>
    public float initForceX;

    public float initForceY;

    public float initForceZ;

    /// <summary>
    /// Speed cap enforced near the end of the force branch in Update.
    /// </summary>
    public float maxSpeed = 1000f;

    public GameObject xplosionPrefab;

    public GameObject planetPrefab;

    private GameObject sun;

    private Globals globals;

    private Campaign campaign;

    private SunRules sunScript;

    private CrumpleMesh sunShakeScript;

    /// <summary>
    /// Copied from globals in Start; because it is static, every Gravitable shares the same value.
    /// </summary>
    [NonSerialized]
    private static int playerSideMode;

    /// <summary>
    /// True once the planet is in play; movePlanet sets it back to false. In player side mode 1 an
    /// unthrown planet is held still.
    /// </summary>
    public bool isThrown;

    private Vector3 totalGravity;

    private Vector3 parcialGravity;

    private Gravitable planetScript;

    private Vector3 normalizedParcialGravity;

    public virtual void Start()
    {
        // Applied once with the default force mode; after this, motion comes from the
        // ConstantForce set in Update.
        this.rigidbody.AddForce(this.initForceX, this.initForceY, this.initForceZ);
        this.sun = GameObject.Find("Sun");
        // With no sun, sunScript stays null and Update takes its explode-and-destroy branch on the
        // first frame.
        if (this.sun != null)
            this.sunScript = (SunRules) this.sun.GetComponent(typeof (SunRules));

        this.globals = (Globals) GameObject.Find("globals").GetComponent(typeof (Globals));
        Gravitable.playerSideMode = this.globals.playerSideMode;
        GameObject gO = GameObject.Find("campaign");
        // campaign may stay null, and the planet-collision rule in Update then treats every
        // contact as a full crash.
        if (gO != null)
            this.campaign = (Campaign) gO.GetComponent(typeof (Campaign));
    }

    public virtual void Update()
    {
        // Forces are computed only while the sun script exists and the sun has not gone fully
        // supernova; otherwise the else branch removes the planet.
        if (this.sunScript != null && !this.sunScript.isSuperNovaTotal)
        {
            if (!this.isThrown && this.globals.playerSideMode == 1)
            {
                // Zeroing both force and velocity on every frame pins an unthrown planet in place
                // in side mode 1.
                this.rigidbody.constantForce.force = Vector3.zero;
                this.rigidbody.velocity = Vector3.zero;
            }
            else
            {
                // Vector from this planet to the sun; its length is the center distance r.
                this.parcialGravity.x = this.sun.transform.position.x - this.transform.position.x;
                this.parcialGravity.y = this.sun.transform.position.y - this.transform.position.y;
                this.parcialGravity.z = this.sun.transform.position.z - this.transform.position.z;
                this.normalizedParcialGravity = this.parcialGravity.normalized;
                // Pull of G*m1*m2/r^2 along the unit direction toward the sun.
                this.totalGravity = this.rigidbody.mass * this.sun.rigidbody.mass * this.sunScript.G /
                    Mathf.Pow(this.parcialGravity.magnitude, 2f) * this.normalizedParcialGravity;
                // The two centers are this far apart when the bodies touch, taking half of
                // localScale.x as each radius.
                float contactDistance = this.sun.transform.localScale.x / 2 + this.transform.localScale.x / 2;
                // The outward pushes stack, so nearer bands add on top of outer ones. Example: a
                // sun of scale 400 and a planet of scale 50 give a contact of 225; at r = 300 the
                // +200 and +100 bands apply, pushing out by 6 times the planet mass, while the +30
                // band (r < 255) does not.
                if ((double) this.parcialGravity.magnitude < (double) contactDistance + 200)
                {
                    this.totalGravity += this.normalizedParcialGravity * -1f * (this.rigidbody.mass * 2f);
                    if ((double) this.parcialGravity.magnitude < (double) contactDistance + 100)
                        this.totalGravity += this.normalizedParcialGravity * -1f * (this.rigidbody.mass * 4f);
                    if ((double) this.parcialGravity.magnitude < (double) contactDistance + 30)
                        this.totalGravity += this.normalizedParcialGravity * -1f * (this.rigidbody.mass * 7f);
                    // Actual contact with the sun.
                    if ((double) this.parcialGravity.magnitude < (double) contactDistance)
                    {
                        // Midpoint between the two centers.
                        this.createExplosion(this.parcialGravity / 2f + this.transform.position);
                        this.sunScript.explosionShake();
                        // Any contact with the sun clears its ice speed flag.
                        this.sunScript.hasIceSpeed = false;
                        // With cocos active the planet is removed for good and counted as
                        // destroyed; otherwise it respawns, its mass and half its scale go to the
                        // sun's grow, and a hit is counted.
                        if (this.sunScript.hasCocos)
                        {
                            Destroy(this.gameObject);
                            this.globals.destroyedPlanets += 1;
                        }
                        else
                        {
                            this.movePlanet(this.transform);
                            this.sunScript.grow(this.rigidbody.mass, this.transform.localScale / 2f);
                            this.globals.planetHits += 1;
                        }
                    }
                }

                // Pull back toward the sun when far away; beyond the sun's scale + 3000 both this
                // band and the +500 band apply, 1400 times the mass in total.
                if ((double) this.parcialGravity.magnitude > (double) this.sun.transform.localScale.x + 3000)
                    this.totalGravity += this.normalizedParcialGravity * (this.rigidbody.mass * 1000f);
                if ((double) this.parcialGravity.magnitude > (double) this.sun.transform.localScale.x + 500)
                    this.totalGravity += this.normalizedParcialGravity * (this.rigidbody.mass * 400f);
                // Planets are found by the "Respawn" tag, so this planet is in the list too; the
                // zero-distance check below skips it.
                GameObject[] planets = GameObject.FindGameObjectsWithTag("Respawn");
                int i = 0;
                for (int length = planets.Length; i < length; ++i)
                {
                    // parcialGravity is reused here as the vector to each other planet, so it no
                    // longer points at the sun after this loop.
                    this.planetScript = (Gravitable) planets[i].GetComponent(typeof (Gravitable));
                    this.parcialGravity.x = planets[i].transform.position.x -
                        this.transform.position.x;
                    this.parcialGravity.y = planets[i].transform.position.y -
                        this.transform.position.y;
                    this.parcialGravity.z = planets[i].transform.position.z -
                        this.transform.position.z;
                    // Touching means the centers are closer than the sum of the radii plus one
                    // unit.
                    if ((double) this.parcialGravity.magnitude !=
                        0.0 &&
                        (double) this.parcialGravity.magnitude <
                        (double) planets[i].transform.localScale.x / 2 +
                        (double) this.transform.localScale.x / 2 + 1)
                    {
                        // A full crash happens when the other planet is already thrown, when there
                        // is no campaign, or when the campaign level equals Campaign.GOOD; both
                        // bodies then respawn.
                        if (this.planetScript.isThrown || this.campaign == null || this.campaign.LEVEL == Campaign.GOOD)
                        {
                            this.createExplosion(this.parcialGravity / 2f + this.transform.position);
                            this.movePlanet(this.transform);
                            this.movePlanet(planets[i].transform);
                        }
                        else
                        {
                            // Otherwise the resting planet is knocked into play: it is marked
                            // thrown, shifted along its local axes by twice its scale, and put
                            // back on z = 0.
                            this.planetScript.isThrown = true;
                            planets[i].transform.Translate(planets[i].transform.localScale *
                                2);
                            Vector3 position = planets[i].transform.position;
                            position.z = 0f;
                            planets[i].transform.position = position;
                        }
                    }
                }

                // Comets add no gravity; touching one destroys the comet and respawns only this
                // planet.
                GameObject[] comets = GameObject.FindGameObjectsWithTag("comet");
                if (comets.Length > 0)
                {
                    int j = 0;
                    for (int length = comets.Length; j < length; ++j)
                    {
                        this.parcialGravity.x = comets[j].transform.position.x -
                            this.transform.position.x;
                        this.parcialGravity.y = comets[j].transform.position.y -
                            this.transform.position.y;
                        this.parcialGravity.z = comets[j].transform.position.z -
                            this.transform.position.z;
                        if ((double) this.parcialGravity.magnitude <
                            (double) comets[j].transform.localScale.x / 2 +
                            (double) this.transform.localScale.x / 2 + 1)
                        {
                            this.createExplosion(this.parcialGravity / 2f + this.transform.position);
                            Destroy(comets[j]);
                            this.movePlanet(this.transform);
                        }
                    }
                }

                // When any black hole exists, the x and y of every force gathered so far are
                // dropped, so only the holes attract.
                GameObject[] holes = GameObject.FindGameObjectsWithTag("blackhole");
                if (holes.Length > 0)
                {
                    this.totalGravity.x = 0.0f;
                    this.totalGravity.y = 0.0f;
                    int j = 0;
                    for (int length = holes.Length; j < length; ++j)
                    {
                        BlackHole holeScript = (BlackHole) holes[j].GetComponent(typeof (BlackHole));
                        this.parcialGravity.x = holes[j].transform.position.x -
                            this.transform.position.x;
                        this.parcialGravity.y = holes[j].transform.position.y -
                            this.transform.position.y;
                        this.parcialGravity.z = holes[j].transform.position.z -
                            this.transform.position.z;
                        // A zero distance would divide by zero in the pull below.
                        if ((double) this.parcialGravity.magnitude != 0.0)
                        {
                            if ((double) this.parcialGravity.magnitude <
                                (double) holes[j].transform.localScale.x / 2 +
                                (double) this.transform.localScale.x / 2 + 1)
                            {
                                // Touching a hole reports the hit and schedules this planet's
                                // removal. Destroy takes effect later in the frame, so the hole's
                                // pull is still added.
                                holeScript.addCollision();
                                Destroy(this.gameObject);
                            }

                            // Same inverse-square form as the sun's pull, using the hole's mass
                            // and the sun's G.
                            this.totalGravity += this.rigidbody.mass * holes[j].rigidbody.mass *
                                this.sunScript.G / Mathf.Pow(this.parcialGravity.magnitude, 2f) *
                                this.parcialGravity.normalized;
                        }
                    }
                }

                // Keeps the force in the z = 0 plane.
                this.totalGravity.z = 0.0f;
                // x is set from the direction of the current velocity, then y from the direction
                // of the velocity after that change; z is kept.
                if ((double) this.rigidbody.velocity.magnitude > (double) this.maxSpeed)
                {
                    Vector3 velocity = this.rigidbody.velocity;
                    velocity.x = this.maxSpeed * this.rigidbody.velocity.normalized.x;
                    this.rigidbody.velocity = velocity;

                    velocity = this.rigidbody.velocity;
                    velocity.y = this.maxSpeed * this.rigidbody.velocity.normalized.y;
                    this.rigidbody.velocity = velocity;
                }

                // ConstantForce keeps applying this vector on every physics step until the next
                // Update replaces it.
                this.rigidbody.constantForce.force = this.totalGravity;
                this.transform.Rotate(0.0f, this.rotacio, 0.0f);
            }
        }
        else
        {
            // Reached when there is no sun script or when the supernova is total.
            this.createExplosion(this.transform.position);
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Points outside x in (-2100, 2100) and y in (-1500, 1500) produce no sound and no prefab.
    /// </summary>
    public virtual void createExplosion(Vector3 center)
    {
        if ((double) center.x > -2100 &&
            (double) center.x < 2100 &&
            (double) center.y > -1500 &&
            (double) center.y < 1500)
        {
            // Sound plays only when the global effects setting is on, using this object's
            // AudioSource.
            if (this.globals.state_fx)
                this.audio.Play();
            // The prefab keeps its own rotation.
            Instantiate(this.xplosionPrefab, center, this.xplosionPrefab.transform.rotation);
        }
    }

    /// <summary>
    /// Resets p, which may be another planet: clears its isThrown, places it at a random edge spot
    /// on z = 0, and zeroes its constant force, relative force, velocity and spin.
    /// </summary>
    public virtual void movePlanet(Transform p)
    {
        ((Gravitable) p.GetComponent(typeof (Gravitable))).isThrown = false;
        float posX;
        float posY;
        int side;
        if (this.globals.playerSideMode == 0)
        {
            // Integer Random.Range excludes the max, so side runs from -10 to 9 and 10 of the 20
            // values pick the left band, about half of the time.
            side = UnityEngine.Random.Range(-10, 10);
            // Integer ranges give x in -2200..-2101 or 2100..2199, just outside the ±2100
            // explosion bounds.
            posX = side >= 0 ? UnityEngine.Random.Range(-2200, -2100) : UnityEngine.Random.Range(2100, 2200);
            posY = UnityEngine.Random.Range(-1500, 1500);
        }
        else
        {
            side = UnityEngine.Random.Range(-10, 10);
            // Side modes other than 0 use a tighter field: x in ±1500..1599 and y in -1100..1099.
            posX = side >= 0 ? UnityEngine.Random.Range(-1600, -1500) : UnityEngine.Random.Range(1500, 1600);
            posY = UnityEngine.Random.Range(-1100, 1100);
        }

        // The three assignments set x, then y, then z in turn.
        p.position = new Vector3(posX, p.position.y, p.position.z);
        p.position = new Vector3(p.position.x, posY, p.position.z);
        p.position = new Vector3(p.position.x, p.position.y, 0);
        p.rigidbody.constantForce.force = Vector3.zero;
        p.rigidbody.constantForce.relativeForce = Vector3.zero;
        p.rigidbody.velocity = Vector3.zero;
        p.rigidbody.angularVelocity = Vector3.zero;
    }
}
