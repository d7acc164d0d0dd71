/*
 * Spawns pooled objects in timed bursts, mixing a pre-built sequence of names with random picks.
 * One second after Start, GeneratePipeline fills comboToSlice with 500 names drawn at random from
 * the PoolManager on the same object. Update then waits for generationTime to pass and spawns a
 * burst at this object's position, shifted sideways and spun. Other scripts read the sequence
 * through GetComboToSlice and drop its head with UpdateComboToSlice. Because each burst reads the
 * list from its start, dropping the head is what moves later bursts on to new names.
 */
using System.Collections.Generic;
using UnityEngine;

public class GeneratorPipeline : MonoBehaviour
{
    public Vector3 initialTorque;
    public Vector2 generationTimeRange;
    public Vector2 generationTorqueRange;

    private PoolManager poolManager;
    private float generationTime;
    private System.DateTime date;
    private int poolLength;
    private int gameMode;
    private List<string> comboToSlice = new List<string>();
    private GameObject newObject;
    private int counter;
    float[] rndNumbers = { -1.6f, -1.4f, -1.2f, -1f, -0.8f, -0.6f, -0.4f, -0.2f, 0f, 0.2f, 0.4f, 0.6f, 0.8f, 1f, 1.2f, 1.4f, 1.6f };
    private int lastIndex = -1;

    public string[] candyName;

    // Use this for initialization
    void Start()
    {
        poolManager = GetComponent<PoolManager>();
        // The first burst comes no sooner than 5 seconds after Start, and only once the sequence
        // has been filled.
        generationTime = Time.time + 5f;
        Invoke("GeneratePipeline", 1f);
    }

    // Update is called once per frame
    void Update()
    {
        if (comboToSlice.Count > 0 && generationTime < Time.time)
        {
            // The integer Random.Range excludes its upper bound, so a burst has 3 or 4 items. Only
            // the even slots read the sequence, so every burst uses two names, or one when only one
            // is left.
            int count = Random.Range(3, 5);
            // The counter restarts at 0 for each burst. With 4 items, slots 0 and 2 take names 0
            // and 1, and slots 1 and 3 take random pool entries.
            counter = 0;
            for (int i = 0; i < count; i++)
            {
                if (i % 2 == 0 && counter < comboToSlice.Count)
                {
                    newObject = poolManager.GetObjectByName(comboToSlice[counter]);
                    counter++;
                }
                else
                {
                    newObject = poolManager.GetObjectByID(Random.Range(0, poolManager.Pool.Count));
                }
                if (newObject)
                {
                    int rndx = Random.Range(0, rndNumbers.Length);
                    // A single re-roll makes the same sideways offset twice in a row less likely,
                    // though it can still repeat.
                    if (rndx == lastIndex) rndx = Random.Range(0, rndNumbers.Length);
                    lastIndex = rndx;
                    newObject.transform.position = transform.position;
                    newObject.transform.position = new Vector3(newObject.transform.position.x + rndNumbers[rndx], newObject.transform.position.y, 0);
                    newObject.GetComponent<Rigidbody>().AddTorque(initialTorque * Random.Range(generationTorqueRange.x, generationTorqueRange.y));
                    generationTime = Time.time + Random.Range(generationTimeRange.x, generationTimeRange.y);
                }
            } 

            // This replaces the times set inside the loop, so bursts start 4 seconds apart.
            generationTime = Time.time + 4f;
        }
    }

    public int GetPoolLenght()
    {
        return poolManager.Pool.Count;
    }

    public List<string> GetComboToSlice()
    {
        return comboToSlice;
    }

    public void UpdateComboToSlice()
    {
        comboToSlice.RemoveAt(0);
    }

    public void GeneratePipeline()
    {
        // Each picked object goes straight back to the pool, so only its name is kept.
        for (int i = 0; i < 500; i++)
        {
            newObject = poolManager.GetObjectByID(Random.Range(0, poolManager.Pool.Count));
            comboToSlice.Add(newObject.name);
            poolManager.PoolObject(newObject, false);
        }
    }



}
