using UnityEngine;

public class background : MonoBehaviour {

	public Texture Background;
		// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnGUI(){
		
		// Covers the full screen width but only the top fifth of its height.
		GUI.DrawTexture(new Rect(0,0, Screen.width, Screen.height*0.2f), Background);
	}
}
