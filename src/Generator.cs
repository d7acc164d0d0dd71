using UnityEngine;

/// <summary>
/// Throws random pooled objects from this position at random times and x offsets.
/// </summary>
public class Generator : MonoBehaviour {
    public Vector3 initialTorque;
    public Vector3 initialForce;
    public Vector2 generationXRange;
    public Vector2 generationTimeRange;
    public Vector2 generationForceRange;
    public Vector2 generationTorqueRange;

    PoolManager poolManager;
    float generationTime;

    int poolLength;
    GameObject newObject;
    int generationSpeed = 1;

    void Start () {
        //Takes a reference to poolmanager so we could access its Pool
        if (!poolManager)
        {
            poolManager = GetComponent<PoolManager>();
        }

        //Generates the time value of when new object should be added to the pool
        generationTime = Time.time + Random.Range(3.5f, 4.0f);
    }
	
	void Update () {
        if (generationTime < Time.time)
        {
            newObject = poolManager.GetObjectByID(Random.Range(0, poolManager.Pool.Count));
            // At speed 1 every object is thrown. At other speeds freeze and bomb objects are sent
            // back to the pool, and the gap is divided by the speed.
            if (generationSpeed == 1)
            {

                if (newObject)
                {
                    //Get an object from the pool and set its position and velocity
                    newObject.transform.position = this.transform.position;
                    newObject.transform.position = new Vector3(newObject.transform.position.x + Random.Range(generationXRange.x, generationXRange.y), newObject.transform.position.y, 0);
                    newObject.GetComponent<Rigidbody>().AddTorque(initialTorque * Random.Range(generationTorqueRange.x, generationTorqueRange.y));

                    //Set the time when next candy should be given
                    generationTime = Time.time + Random.Range(generationTimeRange.x, generationTimeRange.y);
                }
            }
            else if (newObject) {
                if (newObject.name == "object_freeze" || newObject.name == "bomb") {
                    poolManager.PoolObject(newObject, false);
                }
                else {
                    newObject.transform.position = this.transform.position;
                    newObject.transform.position = new Vector3(newObject.transform.position.x + Random.Range(generationXRange.x, generationXRange.y), newObject.transform.position.y, 0);
                    newObject.GetComponent<Rigidbody>().AddTorque(initialTorque * Random.Range(generationTorqueRange.x, generationTorqueRange.y));

                    //Set the time when next candy should be given
                    generationTime = Time.time + Random.Range(generationTimeRange.x, generationTimeRange.y) / this.generationSpeed;
                }
            }
        }
    }

    public int GetPoolLenght() {
        return poolManager.Pool.Count;
    }

    public void SetGenerationSpeed(int speed) {
        this.generationSpeed = speed;
    }
}
