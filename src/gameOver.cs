/*
 * Manages the pause and game-over panels for a level. Hitting an object named engel, or pressing
 * the top-right pause button, sets a flag, writes a PlayerPrefs key and shows an interstitial.
 * While a flag is set, OnGUI hides the four HUD objects, sets time scale to 0 and draws buttons to
 * load scene 0 or reload the level. The pause panel adds a resume button that restores the HUD and
 * time without loading anything.
 */
using UnityEngine;

public class gameOver : MonoBehaviour {

	public bool Pause;
	public bool GameOver;
	public Texture Paused;
	public Texture GameOverbox;
	public GameObject set1;
	public GameObject set2;
	public GameObject set3;
	public GameObject set4;
	public GUISkin skin;
	public AdmobVNTIS_Interstitial x;


	
	/// <summary>
	/// Time.timeScale persists across scene loads, so it is reset here along with the HUD.
	/// </summary>
	void Start () {
			set1.SetActive(true);
		    set2.SetActive(true);
		    set3.SetActive(true);
		    set4.SetActive(true);
		    Time.timeScale = 1;
	}

	void Update () {
		
	}
	
	void OnCollisionEnter(Collision col){
		
		// Compares the collided object's name exactly, so objects with any other name do not end
		// the game.
		if(col.gameObject.name == "engel")
		{
			GameOver = true;
			PlayerPrefs.SetInt("GameOver", 1);
			x.showInterstitial();
		}
	}
	
		void OnGUI()
	{
		// Drawn on every GUI pass whatever the state. At 1280 by 720 it spans x 1152 to 1280 and y
		// 50 to 180.
		if(GUI.Button(new Rect(Screen.width*0.9f,Screen.height*0.07f , Screen.width*0.1f, Screen.height*0.18f),"",skin.customStyles[4]))
		{
			Pause = true;
			PlayerPrefs.SetInt("Pause", 1);
			x.showInterstitial();
			
		}
		if(Pause == true)
		{
			set1.SetActive(false);
			set2.SetActive(false);
			set3.SetActive(false);
			set4.SetActive(false);
			Time.timeScale = 0;
			GUI.DrawTexture(new Rect(Screen.width*0.2f,Screen.height*0.1f , Screen.width*0.6f, Screen.height*0.8f),Paused);
			if(	GUI.Button(new Rect(Screen.width*0.28f,Screen.height*0.7f , Screen.width*0.14f, Screen.height*0.1f),"",skin.customStyles[1]))
			{
				Pause = false;
				Time.timeScale = 1;
				Application.LoadLevel(0);
			}
			
			if(GUI.Button(new Rect(Screen.width*0.43f,Screen.height*0.7f , Screen.width*0.14f, Screen.height*0.1f),"",skin.customStyles[2]))
			{
				Application.LoadLevel(Application.loadedLevel);
			    Pause = false;
			    Time.timeScale = 1;
			}
			
			// Resume loads no scene; it only undoes the hiding and the time freeze.
			if(GUI.Button(new Rect(Screen.width*0.58f,Screen.height*0.7f , Screen.width*0.14f, Screen.height*0.1f),"",skin.customStyles[3]))
			{
				Pause = false;
			    set1.SetActive(true);
		        set2.SetActive(true);
		        set3.SetActive(true);
		        set4.SetActive(true);
				Time.timeScale = 1;
			}
		}
		
		// The game-over panel has only two buttons, wider than the pause buttons at 0.17 instead
		// of 0.14 of the screen width.
		if(GameOver == true)
		{
			set1.SetActive(false);
			set2.SetActive(false);
			set3.SetActive(false);
			set4.SetActive(false);
			Time.timeScale = 0;
			GUI.DrawTexture(new Rect(Screen.width*0.2f,Screen.height*0.1f , Screen.width*0.6f, Screen.height*0.8f),GameOverbox);
			if(	GUI.Button(new Rect(Screen.width*0.32f,Screen.height*0.7f , Screen.width*0.17f, Screen.height*0.12f),"",skin.customStyles[1]))
			{
				GameOver = false;
				Time.timeScale = 1;
				Application.LoadLevel(0);
			}
			
			if(GUI.Button(new Rect(Screen.width*0.5f,Screen.height*0.7f , Screen.width*0.17f, Screen.height*0.12f),"",skin.customStyles[2]))
			{
				Application.LoadLevel(Application.loadedLevel);
				GameOver = false;
			    Time.timeScale = 1;
			}
		}
	}

}
