/*
 * Draws the main menu over a full-screen background. It has a start button that loads build index
 * 1, two buttons that open store pages, and a quit button, and each one plays the button clip.
 */
using UnityEngine;

public class menu : MonoBehaviour {
	
	public GUISkin skin;
	public AudioClip button;
	public Texture Background;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	
	void OnGUI(){
		
		GUI.DrawTexture(new Rect(0,0, Screen.width, Screen.height), Background);
		
		
		// Each button uses a different customStyles index of skin, and index 10 means the skin
		// needs at least 11 entries.
		if(GUI.Button(new Rect(Screen.width * 0.15f,Screen.height * 0.25f , Screen.width * 0.17f, Screen.height * 0.13f),"",skin.customStyles[5]))
		{
			Application.LoadLevel(1);
			// The menu is unloaded with its scene, so the click plays on an object that outlives the load.
			AudioSource click = new GameObject("click").AddComponent<AudioSource>();
			DontDestroyOnLoad(click.gameObject);
			click.PlayOneShot(button,5);
			// Destroys the helper object once the clip has had time to finish.
			Destroy(click.gameObject, button.length);
		}
		
		if(GUI.Button(new Rect(Screen.width * 0.15f,Screen.height * 0.4f , Screen.width * 0.17f, Screen.height * 0.13f),"",skin.customStyles[6]))
		{
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.pelvivel.monster.offroad.truck.driver");
			// audio is this GameObject's own AudioSource, so these clicks need one attached here.
			audio.PlayOneShot(button);
		}
		
		if(GUI.Button(new Rect(Screen.width * 0.15f,Screen.height * 0.55f , Screen.width * 0.17f, Screen.height * 0.13f),"",skin.customStyles[7]))
		{
			Application.OpenURL("https://play.google.com/store/search?q=pelvivel&c=apps");
			audio.PlayOneShot(button);
		}
		if(GUI.Button(new Rect(Screen.width*0.02f,Screen.height*0.85f , Screen.width*0.08f, Screen.height*0.13f),"",skin.customStyles[10]))
		{
			// Application.Quit has no effect when running in the editor.
			Application.Quit();
			audio.PlayOneShot(button,5);
		}
	}
	

}
