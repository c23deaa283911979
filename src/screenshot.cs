using UnityEngine;

public class screenshot : MonoBehaviour {
	
	private int i=0;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
		// GetKey is true every held frame, saving one numbered image per frame at 2x size.
		if(Input.GetKey(KeyCode.Z))
		{
			Application.CaptureScreenshot("ScreenShot"+i+".png", 2);
			i++;
		}

	}
}
