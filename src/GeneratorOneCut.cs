/*
 * Generates the throws for a one-cut mode in two phases switched by oneCut. While oneCut is set,
 * it picks object names from the PoolManager pool into candyName for the current stage level,
 * raises the level and clears oneCut. While it is clear, it places those objects at this position
 * with random offsets and torque every 4 seconds, until oneCut is set again as SetOneCutIndicator
 * does. Levels 1 to 5 make a stage, stages run up to 20, and GetCombo hands out the picked names.
 */
using System.Collections.Generic;
using UnityEngine;

public class GeneratorOneCut : MonoBehaviour {
    public Vector3 initialTorque;
    public Vector2 generationTorqueRange;
    public string[] candyName;
    private bool stageCleared = false;
    public int stageNumber = 1;
    public int stageLevel = 1;
    public bool oneCut = true;

    float generationTime;
    GameObject newObject;

    PoolManager poolManager;

    private string[] comboToSlice = new string[5];

    /// <summary>
    /// Horizontal offsets for thrown objects, 0.2 apart from -1.2 to 1.2.
    /// </summary>
    private float[] rndNumbers = { -1.2f, -1.0f, -0.8f, -0.6f, -0.4f, -0.2f, 0f, 0.2f, 0.4f, 0.6f, 0.8f, 1.0f, 1.2f };
    List<int> usedNumbers = new List<int>();

    void Start () {
        if (!poolManager)
        {
            poolManager = GetComponent<PoolManager>();
        }
        generationTime = Time.time + Random.Range(3.5f, 4.0f);
    }

    void Update () {
        if (oneCut)
        {
            if (generationTime < Time.time)
            {
                // After stage 20 no more names are picked, though the timer still restarts every
                // second.
                if (stageNumber < 21)
                {
                    if (stageLevel < 6)
                    {


                        // Level 4 fills slots 0 and 1 with one name, 2 and 3 with a second and
                        // slot 4 with a third.
                        if (stageLevel == 4)
                        {
                            // Fetched objects serve only as a source of names and are deactivated.
                            newObject = poolManager.GetObjectByID(Random.Range(0, poolManager.Pool.Count));
                            newObject.SetActive(false);

                            for (int i = 0; i < stageLevel / 2; i++)
                            {

                                candyName[i] = newObject.name;
                            }

                            newObject = poolManager.GetObjectByID(Random.Range(0, poolManager.Pool.Count));
                            newObject.SetActive(false);

                            for (int i = stageLevel/2; i < stageLevel; i++)
                            {

                                candyName[i] = newObject.name;
                            }

                            newObject = poolManager.GetObjectByID(Random.Range(0, poolManager.Pool.Count));
                            newObject.SetActive(false);

                            candyName[stageLevel] = newObject.name;

                            Destroy(newObject);
                        }

                        else if (stageLevel == 5)
                        {
                            // Level 5 gives all five slots the same name.
                            newObject = poolManager.GetObjectByID(Random.Range(0, poolManager.Pool.Count));
                            newObject.SetActive(false);
                            for (int i = 0; i < stageLevel; i++)
                            {

                                candyName[i] = newObject.name;
                            }

                            Destroy(newObject);
                        }
                        else if (stageLevel < 4)
                        {


                            // Levels 1 to 3 pick level plus one names, each drawn separately:
                            // level 2 fills slots 0, 1 and 2.
                            for (int i = 0; i <= stageLevel; i++)
                            {

                                newObject = poolManager.GetObjectByID(Random.Range(0, poolManager.Pool.Count));
                                newObject.SetActive(false);
                                candyName[i] = newObject.name;
                                Destroy(newObject);
                            }
                        }

                        // Raising the level here makes the throw phase use the new level as its
                        // count: names picked at level 2 fill three slots, and stageLevel 3 throws
                        // those three.
                        oneCut = false;
                        stageLevel++;
                        stageCleared = false;
                    }
                    else
                    {
                        // After level 5 the stage advances, the level restarts at 1 and candyName
                        // becomes six empty slots; stageCleared stays true until the next pick.
                        stageNumber++;
                        stageLevel = 1;
                        candyName = new string[6];
                        stageCleared = true;

                    }
                }

                //Set the time when next candy should be given
                generationTime = Time.time + 1;
            }
        }


        else
        {
            if (generationTime < Time.time)
            {
                // Clearing usedNumbers lets each throw reuse all offsets.
                usedNumbers.Clear();
                for (int i = 0; i < stageLevel; i++)
                {
                    newObject = poolManager.GetObjectByName(candyName[i]);

                    if (newObject)
                    {
                        //Get an object from the pool and set its position and velocity
                        newObject.transform.position = this.transform.position;

                        // Offsets are unique within a throw, so at most 13 objects fit;
                        // usedNumbers holds the indexes already taken.
                        int rnd = Random.Range(0, rndNumbers.Length);
                        while (usedNumbers.Contains(rnd)){
                            rnd = Random.Range(0, rndNumbers.Length);
                        }
                        usedNumbers.Add(rnd);
                        newObject.transform.position = new Vector3(newObject.transform.position.x + rndNumbers[rnd], newObject.transform.position.y, 0);
                        newObject.GetComponent<Rigidbody>().AddTorque(initialTorque * Random.Range(generationTorqueRange.x, generationTorqueRange.y));
                    }
                }

                // The same names are thrown again every 4 seconds until oneCut is set.
                generationTime = Time.time + 4;
            }
        }
    }

    //Returns stage level
    public int GetStageLevel() {
        return this.stageLevel;
    }

    //Returns stage number
    public int GetStageNumber() {
        return this.stageNumber;
    }

    //Returns if current level was cleared
    public bool GetStageCleared() {
        return this.stageCleared;
    }

    public void SetOneCutIndicator(bool cut) {
        oneCut = cut;
    }
    /// <summary>
    /// Returns a new five-slot array holding the first stageLevel minus one names and leaving the
    /// rest null: with stageLevel 3, slots 0 and 1 are filled.
    /// </summary>
    public string[] GetCombo() {
        comboToSlice = new string[5];
        for (int i = 0; i < stageLevel-1; i++) {
            comboToSlice[i] = candyName[i];
        }
        return comboToSlice;
    }
    public int GetPoolLenght()
    {
        return poolManager.Pool.Count;
    }
}
