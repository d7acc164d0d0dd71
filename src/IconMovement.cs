/*
 * Slides a UI icon left each physics step until it sits against the sibling before it in its
 * parent, so icons queue up behind one another. isMoving reports whether the icon moved on the
 * last step.
 */
using UnityEngine;
using UnityEngine.UI;

public class IconMovement : MonoBehaviour {

    private Vector3 movement;
    public float objectSize;
    public float prevObjectSize;
    private float speed = 60;
    public bool isMoving = true;
    // Use this for initialization
    void Start () {
        objectSize = GetComponent<RectTransform>().rect.width;
        // One physics step's move, as it is applied in FixedUpdate.
        movement = Vector3.left * speed * Time.fixedDeltaTime;
    }
	
	// Update is called once per frame
	void Update () {
        movement = Vector3.left * speed * Time.fixedDeltaTime;
    }

    private void FixedUpdate()
    {
        Transform previous = GetPrevious();
        prevObjectSize = previous.gameObject.GetComponent<RectTransform>().rect.width;
        // The icon moves only while the gap between centres exceeds half of both widths. With the
        // previous icon at x 0 and width 100, and this one 80 wide, it moves while x is above 90.
        if (transform.GetComponent<RectTransform>().anchoredPosition.x > previous.GetComponent<RectTransform>().anchoredPosition.x + objectSize / 2 + prevObjectSize / 2)
        {
            isMoving = true;
            transform.GetComponent<RectTransform>().anchoredPosition = transform.GetComponent<RectTransform>().anchoredPosition + new Vector2(movement.x, movement.y);
        }
        else
        {
            isMoving = false;
        }
    }

    public Transform GetPrevious()
    {
        Transform current = transform;
        Transform parent = transform.parent;
        int c = parent.childCount;
        // The loop starts at 1, so the first child, or a transform that is not found, gets null.
        for (int i = 1; i < c; ++i)
        {
            if (parent.GetChild(i) == current)
            {
                return parent.GetChild(i - 1);
            }
        }
        return null;
    }

    public void SetSpeed(float newValue)
    {
        speed = newValue;
    }

}
