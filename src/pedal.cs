using UnityEngine;

/// <summary>
/// Gas or brake pedal in vites.cs's 480×320 matrix: while a touch is held on it, the gas sets
/// car.speed to 1 and the brake sets car.brakeButton; let go, they go back to 0 and false.
/// </summary>
public class pedal : MonoBehaviour {
	
	public Texture2D pedaltexture;
	public jCar car;
	public bool gas;
	public Rect area;
	
	void Update () {
		bool held = false;
		foreach(Touch touch in Input.touches)
		{
			held = held || area.Contains(Direction.ToLayout(touch));
		}
		if(gas)
		{
			car.speed = held ? 1 : 0;
		}
		else
		{
			car.brakeButton = held;
		}
	}
	
	void OnGUI()
	{
		GUI.matrix = Matrix4x4.TRS(Vector3.zero,Quaternion.identity , new Vector3(Screen.width/480.0f, Screen.height/320.0f, 1.0f));
		GUI.DrawTexture(area, pedaltexture);
	}
}
