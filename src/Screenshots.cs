using UnityEngine;

public class Screenshots : MonoBehaviour
{

	private int counter = 1;

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
        //Take screenshots by pressing S
		if (Input.GetKeyDown (KeyCode.S)) {
			// Files are named 1.png, 2.png and so on. The counter restarts at 1 each run, so
			// earlier captures are overwritten.
			Application.CaptureScreenshot (counter + ".png");
			counter++;
		}
	}
}
