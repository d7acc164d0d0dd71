using UnityEngine;

public class LocalNotification : MonoBehaviour {

	//Public strings
	public string gameName, descriptionText;
	private int i;
	
	// Use this for initialization
	void Start () {

		//Keep the screen from sleeping
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		//Setup of the local notification
		AndroidJavaObject notificationManager=new AndroidJavaObject("com.myawesomenotifications.AlarmReceiver");
		// Android only: calls the Java class's static setNotification with the two inspector
		// strings.
		notificationManager.CallStatic("setNotification", gameName, descriptionText);
	}	
}
