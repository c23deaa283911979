/*
 * Draws a gear toggle button that flips the car's geri flag and swaps the button background
 * between the ileri and geri textures.
 */
using UnityEngine;

public class vites : MonoBehaviour {
	
	public Texture2D ileri;
	public Texture2D geri;
	public jCar car;
	public GUIStyle vitesstyle;
	
	void Start () {
		if(car.geri == false)
		{
			vitesstyle.normal.background = ileri;
		}
	}
	
	
	void OnGUI()
	{
		// Scales the GUI from a 480 by 320 layout to the screen, so the button's rect is in those
		// units. At 960 by 640 everything doubles.
		GUI.matrix = Matrix4x4.TRS(Vector3.zero,Quaternion.identity , new Vector3(Screen.width/480.0f, Screen.height/320.0f, 1.0f));
		
		if(	GUI.Button(new Rect(400, 55, 50, 100),"",vitesstyle))
		{
			if(car.geri == false)
			{
				car.geri = true;
				vitesstyle.normal.background = geri;
			}
			else
			{
				car.geri = false;
				vitesstyle.normal.background = ileri;
			}
		}
		
	}

}
