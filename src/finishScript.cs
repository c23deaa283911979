/*
 * Detects when the player's object crosses a finish coordinate set for each scene, unlocks the
 * next scene through PlayerPrefs and shows a level-clear panel. Update compares the scene name
 * read in Start against a threshold on this transform's position and sets Levelclear. OnGUI then
 * hides the four HUD objects, freezes time and draws three buttons. Each button clears the flag
 * and restores time scale while loading a scene.
 */
using UnityEngine;

public class finishScript : MonoBehaviour {
	/// <summary>
	/// Read once in Start, and every branch in Update matches against it.
	/// </summary>
	string levelname;
	public bool Levelclear;
	public GameObject set1;
	public GameObject set2;
	public GameObject set3;
	public GameObject set4;
	public Texture levelbox;
	public GUISkin skin;
	public AdmobVNTIS_Interstitial x;

	void Start () {
		   // Time.timeScale is global and survives scene loads, so a scene loaded while paused
		   // would otherwise stay frozen.
		   Time.timeScale = 1;
		   	levelname = Application.loadedLevelName;
		   	set1.SetActive(true);
		    set2.SetActive(true);
		    set3.SetActive(true);
		    set4.SetActive(true);
	}

	void Update () {
	// Each branch tests one coordinate against a threshold for that scene. Most use z going above
	// it, scene3 uses x going below it, and scene8 also needs y.
	if(	levelname == "scene1")
		{
			if(this.transform.position.z >  -409)
			{
					// Sets the key for the next-numbered scene to 1. Save writes PlayerPrefs to
					// disk right away rather than waiting for quit.
					PlayerPrefs.SetInt("sahne2", 1);
				    PlayerPrefs.Save();
				    Levelclear = true;
					x.showInterstitial();
			}
		}
		
		if(	levelname == "scene2")
		{
			// This is the only scene whose threshold uses >= instead of >.
			if(this.transform.position.z >=  -242)
			{
					PlayerPrefs.SetInt("sahne3", 1);
				    PlayerPrefs.Save();
				    Levelclear = true;
				    x.showInterstitial();
			}
		}
		
		if(	levelname == "scene4")
		{
			if(this.transform.position.z >  19)
			{
					PlayerPrefs.SetInt("sahne5", 1);
				    PlayerPrefs.Save();
				    Levelclear = true;
				    x.showInterstitial();
			}
		}
		
		if(	levelname == "scene5")
		{
			if(this.transform.position.z >  -820)
			{
				    PlayerPrefs.SetInt("sahne6", 1);
				    PlayerPrefs.Save();
				    Levelclear = true;
				    x.showInterstitial();
			}
		}
		
		if(	levelname == "scene6")
		{
			if(this.transform.position.z >  200)
			{
				    PlayerPrefs.SetInt("sahne7", 1);
				    PlayerPrefs.Save();
				    Levelclear = true;
				    x.showInterstitial();
			}
		}
		
		if(	levelname == "scene7")
		{
			if(this.transform.position.z >  1040)
			{
				    PlayerPrefs.SetInt("sahne8", 1);
				    PlayerPrefs.Save();
				    Levelclear = true;
				    x.showInterstitial();
			}
		}
		
		if(	levelname == "scene8")
		{
			if(this.transform.position.z >  440)
			{
				// The scene8 finish also needs a height above 228, so passing the z threshold
				// alone does not count.
				if(this.transform.position.y > 228)
				{
				    PlayerPrefs.SetInt("sahne9", 1);
				    PlayerPrefs.Save();
				    Levelclear = true;
				    x.showInterstitial();
				}
			}
		}
		
		if(	levelname == "scene10")
		{
			// scene10 sets no unlock key and only raises the panel.
			if(this.transform.position.z >  4998)
			{
				    Levelclear = true;
				    x.showInterstitial();
			}
		}
		
		
		
		if(	levelname == "scene3")
		{
			// scene3 is finished by moving in negative x, past -220.
			if(this.transform.position.x <  -220)
			{
					PlayerPrefs.SetInt("sahne4", 1);
				    PlayerPrefs.Save();
				    Levelclear = true;
				    x.showInterstitial();
			}
		}
		
		if(	levelname == "scene9")
		{
			if(this.transform.position.z >  2655.299)
			{
					PlayerPrefs.SetInt("sahne10", 1);
				    PlayerPrefs.Save();
				    Levelclear = true;
				    x.showInterstitial();
			}
		}
		
		
	}
	
		void OnGUI(){
		// OnGUI can run several times per frame, and each pass reapplies the hiding and the time
		// freeze while the flag is set.
		if(Levelclear == true)
		{
			set1.SetActive(false);
			set2.SetActive(false);
			set3.SetActive(false);
			set4.SetActive(false);
			Time.timeScale = 0;
			GUI.DrawTexture(new Rect(Screen.width*0.2f,Screen.height*0.1f , Screen.width*0.6f, Screen.height*0.8f),levelbox);
			// Button rectangles are fractions of the screen. At 1280 by 720 this one starts at x
			// 358, y 504 and measures 179 by 72.
			if(	GUI.Button(new Rect(Screen.width*0.28f,Screen.height*0.7f , Screen.width*0.14f, Screen.height*0.1f),"",skin.customStyles[1]))
			{
				Levelclear = false;
				Time.timeScale = 1;
				// Loads build index 0. Clearing the flag and restoring time first keeps the next
				// scene from starting frozen.
				Application.LoadLevel(0);
			}
			
			if(GUI.Button(new Rect(Screen.width*0.43f,Screen.height*0.7f , Screen.width*0.14f, Screen.height*0.1f),"",skin.customStyles[2]))
			{
				// Reloads the current scene, whose Start reactivates the HUD objects and resets
				// time.
				Application.LoadLevel(Application.loadedLevel);
				Levelclear = false;
			    Time.timeScale = 1;
			}
			
			if(GUI.Button(new Rect(Screen.width*0.58f,Screen.height*0.7f , Screen.width*0.14f, Screen.height*0.1f),"",skin.customStyles[8]))
			{
				Levelclear = false;
				// Loads build index 1 and reactivates the four HUD objects.
				Application.LoadLevel(1);
			    set1.SetActive(true);
		        set2.SetActive(true);
		        set3.SetActive(true);
		        set4.SetActive(true);
				Time.timeScale = 1;
			}
		}
	}
}
