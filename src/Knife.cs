/*
 * Turns a finger drag into slices. Each frame a touch moves on both axes, it casts a ray from this
 * camera through the pointer, calls Slice on the object hit and moves KnifeFX to the pointer at
 * distanceToKnife in front of the camera. Other scripts read the latest hit and position through
 * the static instance. In game mode 4, hits are gathered in order into a five-slot array until
 * ClearArrayOfSlicedObjects empties it and restarts the count.
 */
using UnityEngine;

public class Knife : MonoBehaviour {

    public float distanceToKnife = 5f;
    public static Knife instance;
    public Transform KnifeFX;
    private GameObject slicedObject;
    private Vector3 currentPosition;
    private GameObject[] arrayOfSlicedObjects = new GameObject[5];
    int counter;
    private int gameMode;

    void Start()
    {
        instance = this;
        gameMode = PlayerPrefs.GetInt("GameMode");
    }
    void Update()
    {
        // A zero time scale, as set by pausing, stops all slicing.
        if (Time.timeScale > 0 && Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Moved)
            {
                if (touch.deltaPosition.x != Vector2.zero.x)
                {
                    if (touch.deltaPosition.y != Vector2.zero.y)
                    {
                        // Cleared on every move, so GetSlicedObject returns only what this frame's
                        // ray hit.
                        slicedObject = null;
                        Ray ray = GetComponent<Camera>().ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
                        RaycastHit hit;
                        if (Physics.Raycast(ray, out hit, distanceToKnife * 100f))
                        {
                            if (hit.collider && hit.collider.name != "_Destroyer")
                            {
                                // Any collider hit other than the one named _Destroyer must carry
                                // a SlicedObject.
                                hit.collider.gameObject.GetComponent<SlicedObject>().Slice();
                                slicedObject = hit.collider.gameObject;
                                if(gameMode == 4)
                                {
                                    arrayOfSlicedObjects[counter] = slicedObject;
                                    counter++;
                                }
                            }
                        }
                        currentPosition = GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, distanceToKnife));
                        KnifeFX.position = currentPosition;
                    }
                }
            }
        }
    }

    public GameObject GetSlicedObject()
    {
        if (slicedObject)
        {
            return slicedObject;
        }
        return null;
    }

    public Vector3 GetCurrentPosition()
    {
        return currentPosition;
    }

    public GameObject[] GetArrayOfSlicedObjects()
    {
        return arrayOfSlicedObjects;
    }

    public void ClearArrayOfSlicedObjects()
    {
        arrayOfSlicedObjects = new GameObject[5];
        counter = 0;
    }
}
