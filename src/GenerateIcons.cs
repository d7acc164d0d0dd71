/*
 * Builds and moves the row of icons for the pipeline mode's combo list. GameLogicPipeline hands
 * over the list and enables generation. Update then keeps calling GeneratePipeline, which fills
 * the icon at child 1 and clones it into batches of ten, each showing the sprite named by the next
 * list entry. The other methods adjust icon speed, remove the front icon after a correct slice,
 * and count icons that have stopped.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GenerateIcons : MonoBehaviour {   
    List<string> arrayOfCandies = new List<string>(); 
    private float generationTime;
    public Sprite[] icons;
    private GameObject newObject;
    private GameObject newObjectTmp;
    private Vector3 childPosition;
    private bool isEnabled;
    private float speed = 60f;
    private IconMovement iconMovement;
    private bool firstChild = true;
    private int counter;
    float speedTime = 1.5f;
    float slowDownTime;

    List<string> listOfCandies = new List<string>();

	void Start () {
        
        generationTime = Time.time;
        // Child 1 is the first icon and the source for clones; every loop over icons starts at
        // index 1, leaving child 0 out.
        newObject = this.transform.GetChild(1).gameObject;
        childPosition = newObject.transform.position;
	}

	void Update () {
        if (isEnabled) {

			// Once a speed change has run out, the base speed 60 is applied again; because
			// SetSpeedOfIcons moves slowDownTime 1.5 seconds ahead, this repeats at that interval.
			if (slowDownTime < Time.time) {
				speed = 60f;
				SetSpeedOfIcons (this.speed);
			}
			if (counter >= listOfCandies.Count) {
				isEnabled = false;
			}
			Invoke ("GeneratePipeline", 0f);
		}

    }



    public void SetArrayOfIcons(List<string> arrayOfIcons) {
        arrayOfCandies = arrayOfIcons;
		// Generation reads this copy, so later changes the caller makes to its own list do not
		// shift the entries counter walks through.
		listOfCandies = new List<string> (arrayOfCandies);
    }

    public void SetIsEnabled(bool enabled) {
        isEnabled = enabled;
    }

    public void SetSpeedOfIcons(float newSpeed) {
        speed = newSpeed;
		slowDownTime = Time.time + speedTime;

        for (int i = 1; i < this.transform.childCount; i++) {
			iconMovement = this.transform.GetChild(i).gameObject.GetComponent<IconMovement> ();
			iconMovement.SetSpeed (this.speed);
        }

    }

    public void UpdatePipeline() {
		// Destroy takes effect at the end of the frame, so the loop below still reaches the
		// removed icon and sets its speed.
		Destroy (this.transform.GetChild (1).gameObject);
        for (int i = 1; i < this.transform.childCount; i++) {
			iconMovement = this.transform.GetChild(i).gameObject.GetComponent<IconMovement> ();
			iconMovement.SetSpeed (this.speed);
        }
    }

    public int GetChilds() {
        int piled = 0;
        for (int i = 1; i < this.transform.childCount; i++) {
            bool moving = this.transform.GetChild(i).gameObject.GetComponent<IconMovement>().isMoving;
            if (!moving)
            {
                piled++;
            }
        }
        return piled;
    }

    public void GeneratePipeline() {
        if (generationTime < Time.time)
        {
            childPosition = newObject.transform.position;
            // Each call past generationTime adds ten icons, then waits 10 seconds. The first call
            // fills the icon at child 1 itself, and each later icon clones the previous one two
            // icon widths to its right, so a width of 50 gives a spacing of 100.
            for (int j = 0; j < 10; j++)
            {
                if (firstChild)
                {
                    for (int i = 0; i < 6; i++)
                    {
						// Only the first six sprites are searched, and counter advances only when
						// a sprite's name matches the list entry.
						if (listOfCandies [counter] == icons[i].name)
                        {
                            newObject.transform.GetChild(0).gameObject.GetComponent<Image>().sprite = icons[i];
                            counter++;
                            break;
                        }
                    }
                    iconMovement = newObject.GetComponent<IconMovement>();
                    iconMovement.enabled = true;
                    firstChild = false;
                    newObjectTmp = newObject;
                }
                else
                {
                    float width = newObject.GetComponent<RectTransform>().rect.width;
                    newObjectTmp = Instantiate(newObjectTmp, childPosition, Quaternion.identity, this.transform);
                    newObjectTmp.GetComponent<RectTransform>().anchoredPosition = new Vector2(newObjectTmp.GetComponent<RectTransform>().anchoredPosition.x + (width * 2), newObjectTmp.GetComponent<RectTransform>().anchoredPosition.y);
                    newObjectTmp.name = "candy";
                    for (int i = 0; i < 6; i++)
                    {
                        if (listOfCandies[counter] == icons[i].name)
                        {
                            newObjectTmp.transform.GetChild(0).gameObject.GetComponent<Image>().sprite = icons[i];
                            counter++;
                            break;
                        }
                    }
                    iconMovement = newObjectTmp.GetComponent<IconMovement>();
                    iconMovement.enabled = true;
					newObject = newObjectTmp;
					childPosition = newObjectTmp.transform.position;
                }
            }
            generationTime = Time.time + 10;
        }
    }
}
