using UnityEngine;

/// <summary>
/// Level chooser on build index 1; skin customStyles 0 (locked) and 9 (open) must exist. Level 1
/// is always open, level N once finishScript has saved sahneN.
/// </summary>
public class levels : MonoBehaviour {
	
	public GUISkin skin;
	
	void OnGUI(){
		
		// Two rows of five below the banner; a locked button does nothing.
		for(int i = 1; i <= 10; i++)
		{
			bool open = i == 1 || PlayerPrefs.GetInt("sahne" + i) == 1;
			if(GUI.Button(new Rect(Screen.width * (0.1f + 0.16f * ((i - 1) % 5)), Screen.height * (0.3f + 0.3f * ((i - 1) / 5)), Screen.width * 0.14f, Screen.height * 0.2f), i.ToString(), skin.customStyles[open ? 9 : 0]) && open)
			{
				Application.LoadLevel("scene" + i);
			}
		}
	}
}
