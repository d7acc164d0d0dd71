/*
 * Drives a sliceable object. On Start it tunes its constant upward push by elapsed round time and
 * game mode, and hides its child pieces. Slice swaps the whole object for those pieces. Update
 * stops the push once the object rises to a height of 0.3.
 */
using UnityEngine;

public class SlicedObject : MonoBehaviour {

    public Vector3 slicingTorque;
    public Vector3 slicingForce;
    public float delayBeforeDeath = 3f;
    public bool processed = false;
    public ParticleSystem particles;
    public AudioClip sliceSound;
    private Rigidbody[] wrecks;
    private MeshRenderer meshRenderer;
    private ConstantForce constantF;
    private float currentTimer;
    private float multiplier;
    private int gameMode;
    // Use this for initialization
    void Start () {
        gameMode = PlayerPrefs.GetInt("GameMode");
        currentTimer = Time.time - UI_InGameScript.instance.startTimer;
        constantF = GetComponent<ConstantForce>();
        if (gameMode != 4)
        {
            // Ten seconds of round time add 0.01 to the upward force. After 30 seconds the
            // multiplier is 3, and y grows by 0.3.
            multiplier = currentTimer / 10f;
            constantF.force = new Vector3(constantF.force.x, constantF.force.y + (0.1f * multiplier), constantF.force.z);
            // Mode 5 pushes objects near the edges back toward the middle. An object left of -0.9
            // gets +0.2 on x, one right of 0.9 gets -0.2, and anything between gets a small random
            // drift.
            if (gameMode == 5)
            {
                if (transform.position.x < -0.9f)
                {
                    constantF.force = new Vector3(0.2f,constantF.force.y, constantF.force.z);
                }
                else if (transform.position.x > 0.9f)
                {
                    constantF.force = new Vector3(-0.2f, constantF.force.y, constantF.force.z);
                }
                else
                {
                    constantF.force = new Vector3(Random.Range(-0.1f, 0.1f), constantF.force.y, constantF.force.z);
                }
            }
        }
        Component[] components = GetComponentsInChildren(typeof(Rigidbody));
        if (components.Length > 0)
        {
            // GetComponentsInChildren includes this object's own Rigidbody, which the loop skips,
            // hence one slot fewer.
            wrecks = new Rigidbody[components.Length - 1];

            int i = 0;
            foreach (Rigidbody r in components)
            {
                if (r != GetComponent<Rigidbody>())
                {
                    r.gameObject.SetActive(false);
                    wrecks[i] = r;
                    i++;
                }
            }
        }
        if (!meshRenderer)
        {
            meshRenderer = GetComponent<MeshRenderer>();
        }

    }
	
	// Update is called once per frame
	void Update () {
        

        if (transform.position.y >= 0.3f && constantF != null)
        {
            constantF.force = Vector3.zero;
        }
    }



    public void Slice()
    {
        SoundManagerScript.instance.PlaySound(sliceSound);
        if (particles)
        {
            particles.Play();
        }
       
        // Removing the collider keeps the knife's ray from hitting the object again while it waits
        // to be destroyed.
        Destroy(gameObject.GetComponent<BoxCollider>());
        if (meshRenderer)
        {
            meshRenderer.enabled = false;
        }

        // An object with any pieces needs at least two: the first is pushed up and the second
        // down.
        if(wrecks.Length > 0)
        {
            wrecks[0].gameObject.SetActive(true);
            wrecks[1].gameObject.SetActive(true);
            wrecks[0].AddForce(new Vector3(0, 30, 0));
            wrecks[1].AddForce(new Vector3(0, -20, 0));
        }
        Destroy(gameObject, delayBeforeDeath);
    }
}
