using UnityEngine;

/// <summary>
/// Sits on the trigger collider named _Destroyer below the play area. Records the name of each
/// object that falls into it and destroys that object; the pool made a replacement when the object
/// was taken, so it is not pooled again. A sliced object has lost its box and does not enter.
/// </summary>
public class DestroyingTrigger : MonoBehaviour {

    public static DestroyingTrigger instance;

    // GameLogicClassic compares this with string.Empty and clears it once it has taken a life.
    public string LastDestroyedObjectName = string.Empty;

    void Start () {
        instance = this;
    }

    void OnTriggerEnter(Collider other) {
        LastDestroyedObjectName = other.gameObject.name;
        Destroy(other.gameObject);
    }
}
