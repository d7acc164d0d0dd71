using UnityEngine;

public class PooledObject : MonoBehaviour {

    public PoolManager parentPool;      //this is the object that created this pool - assign for easy recall and management.
    public bool poolOnDisable = true;
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Returns this object to the pool that preloaded it. PoolManager assigns parentPool when it
    /// adds this component.
    /// </summary>
    public void Pool() {
        parentPool.PoolObject(this.gameObject, false);
    }
}
