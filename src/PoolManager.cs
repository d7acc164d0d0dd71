using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps inactive copies of prefabs. Taking one out instantiates a fresh copy so the pool keeps its
/// size.
/// </summary>
public class PoolManager : MonoBehaviour
{

    public static PoolManager instance;

    [System.Serializable]
    public class PoolingObjects         //Serializable class - custom class we can assign any values we want - visible in inspector
    {
        public string customName;          //easier to identify the objects in pool later(optional)
        public GameObject objectPrefab;    //prefab for the pooled Object - needs to be assigned in inspector
        public bool addAutoPoolScript;     //automatically add the pooling script on preloading for easy disable and repooling.
        public int quantity = 1;           //how many of these should we preload
    }
    public PoolingObjects[] PreloadObjects;   //Array of all the object we want to preload. Assign in inspector.
    public Transform customParent;
    public List<GameObject> Pool = new List<GameObject>();




    //--------------Functions------------------



    // Use this for initialization
    void Start()
    {
        instance = this;
        //Preload all our objects
        for (int i = 0; i < PreloadObjects.Length; i++)
        {
            // An empty name falls back to the prefab name. Pooled objects are named from this
            // field and looked up by it later.
            if (PreloadObjects[i].customName == string.Empty)
            {
                PreloadObjects[i].customName = PreloadObjects[i].objectPrefab.name;
            }
            if (PreloadObjects[i] != null)          //If the item on the list exists - preload it
            {
                for (int j = 0; j < PreloadObjects[i].quantity; j++)    //Preload as many copies as we need per the set quantity
                {
                    GameObject preloadObject = Instantiate(PreloadObjects[i].objectPrefab);  //Create the clone we are going to preload
                    preloadObject.name = PreloadObjects[i].customName;     //and assign it with the correct name.
                    if (PreloadObjects[i].addAutoPoolScript)               //Do we have to add custom pooling script/class?
                    {
                        // Lets the object return itself to this pool through PooledObject.Pool().
                        preloadObject.AddComponent(typeof(PooledObject));   //Add the auto-pooling class
                        PooledObject pooledObj = preloadObject.GetComponent<PooledObject>();  //Get the class 
                        pooledObj.parentPool = this;                      //and assign the current Pooler as it's parent
                    }
                    PoolObject(preloadObject, false);                      //Pool it - this is what you do when you disable the object instead of destroy.
                }
            }
        }
    }



    /*
     * Simple function that gets objects from the pool.
     * Create a copy of the object to replenish the pool.
     */
    public GameObject GetObjectByName(string objectName)
    {
        // Linear scan. Only an inactive object with exactly this name qualifies, and null is
        // returned when none is left.
        for (int i = 0; i < Pool.Count; i++)     //For All Objects Currently in the Pool
        {
            GameObject obj = Pool[i];  //Get the Object from the Pool
            if (obj && obj.name == objectName && !obj.activeSelf)   //if it exists and is not active
            {
                // Removing at i is safe here because the method returns before the loop goes on.
                Pool.RemoveAt(i);            //Remove it from the pool
                obj.transform.parent = null;     //Remove it from the Hierarchy Clutter
                if (!obj.activeSelf)
                {
                    obj.SetActive(true);
                }
                for (int j = 0; j < PreloadObjects.Length; j++)    //For all preloaded objects
                {
                    // Matched against customName, the name pooled objects carry.
                    if (PreloadObjects[j].customName == objectName)  //Find it on the Preset and Because an object has been taken out of the Pool
                    {
                        GameObject preloadObject = Instantiate(PreloadObjects[j].objectPrefab);  //Create a new copy to maintain the Pool Size
                        preloadObject.name = PreloadObjects[j].customName;     //and assign the correct name.
                        if (PreloadObjects[j].addAutoPoolScript)               //as on preloading
                        {
                            preloadObject.AddComponent(typeof(PooledObject));
                            preloadObject.GetComponent<PooledObject>().parentPool = this;
                        }
                        PoolObject(preloadObject, false); //Add the new copy to the pool
                    }
                }
                return obj; //Return the object
            }
        }
        //If we can't find the right object or there are none left - return null
        return null;
    }

    /// <summary>
    /// Takes whatever is at that index, active or not. The id must be non-negative, and an id past
    /// the end returns null.
    /// </summary>
    public GameObject GetObjectByID(int id)
    {
        if (Pool.Count > id)
        {
            GameObject obj = Pool[id];  //Get the Object from the Pool
            // The entry is removed before the existence check, so a destroyed entry is dropped and
            // null is returned.
            Pool.RemoveAt(id);            //Remove it from the pool
            if (obj)
            {
                obj.transform.parent = null;     //Remove it from the Hierarchy Clutter
                if (!obj.activeSelf)
                {
                    obj.SetActive(true);
                }
                for (int j = 0; j < PreloadObjects.Length; j++)    //For all preloaded objects
                {
                    if (PreloadObjects[j].customName == obj.name)  //Find it on the Preset and Because an object has been taken out of the Pool
                    {
                        GameObject preloadObject = Instantiate(PreloadObjects[j].objectPrefab);  //Create a new copy to maintain the Pool Size
                        preloadObject.name = PreloadObjects[j].customName;     //and assign the correct name.
                        if (PreloadObjects[j].addAutoPoolScript)               //as on preloading
                        {
                            preloadObject.AddComponent(typeof(PooledObject));
                            preloadObject.GetComponent<PooledObject>().parentPool = this;
                        }
                        PoolObject(preloadObject, false); //Add the new copy to the pool
                    }
                }
                return obj; //Return the object
            }
        }
        return null;
    }


    //Function for adding Objects to the Pool 
    public void PoolObject(GameObject obj, bool PreloadedTypeOnly)         //take in the object we are obligated to add to the pool and then choose how to add it.
    {
        // With PreloadedTypeOnly false the object is always pooled. With true, it is pooled only
        // if its name matches a customName. A name listed twice would add it twice.
        if (obj)                                                      //if the object exists - this is to prevent crashes
        {
            if (!PreloadedTypeOnly)                                    //for normal types - it will always be pooled
            {
                // The parent argument is only tested for null. It does not reparent the object,
                // which happens below.
                ResetObjectTransform(obj, this.gameObject);           //reset the object transform to binded one
                if (obj.activeSelf)
                {
                    obj.SetActive(false);                             //disable the object on the scene itself
                }
                Pool.Add(obj);                                       //add it to the list
            }
            else                                                      //for preloaded types it will be pooled possibly - 
            {
                for (int i = 0; i < PreloadObjects.Length; i++)            //go through all the preloaded types
                {
                    if (PreloadObjects[i].customName == obj.name)          //check if this object is on the list - if not it will be discarded.
                    {
                        ResetObjectTransform(obj, this.gameObject);   //same as above
                        if (obj.activeSelf)
                        {
                            obj.SetActive(false);
                        }
                        Pool.Add(obj);                                //same as above
                    }
                }
            }
            if (customParent)                                         //Custum Parent for that we need a lookup
            {
                // Setting transform.parent keeps the world position.
                obj.transform.parent = customParent;
            }
        }
    }

    //Function for resetting transform - makes the adding the objects to the pool a little simpler and cleaner.
    public GameObject ResetObjectTransform(GameObject obj, GameObject parent)
    {
        if (obj && parent)                           //sanity check
        {
            // Every pooled object must carry a SlicedObject. Clearing processed lets a reused item
            // be counted again.
            obj.GetComponent<SlicedObject>().processed = false;
            obj.transform.localPosition = Vector3.zero;
            // Velocities are written only on non-kinematic bodies.
            if (obj.GetComponent<Rigidbody>() && !obj.GetComponent<Rigidbody>().isKinematic)
            {
                obj.GetComponent<Rigidbody>().velocity = Vector3.zero;
                obj.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;  //reset any physics
            }
            return obj;
        }
        return null;
    }
}
