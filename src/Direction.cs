using UnityEngine;

/// <summary>
/// On-screen steering wheel in vites.cs's 480×320 matrix. A touch held on it turns it by the
/// touch's sideways offset from its centre; let go, it eases back to straight.
/// </summary>
public class Direction : MonoBehaviour {
	
	public Texture2D wheel;
	public Rect area = new Rect(20, 180, 120, 120);
	private float angle;
	
	/// <summary>
	/// -1 to 1, positive to the left, since jCar negates it to steer.
	/// </summary>
	public float GetAngle()
	{
		return angle;
	}
	
	/// <summary>
	/// Touches count in pixels from the bottom left; this gives the point in the 480×320 units,
	/// from the top left, that the controls' rects use.
	/// </summary>
	public static Vector2 ToLayout(Touch touch)
	{
		return new Vector2(touch.position.x * 480.0f / Screen.width, 320 - touch.position.y * 320.0f / Screen.height);
	}
	
	void Update () {
		bool held = false;
		foreach(Touch touch in Input.touches)
		{
			Vector2 point = ToLayout(touch);
			if(area.Contains(point))
			{
				held = true;
				angle = Mathf.Clamp((area.x + area.width / 2 - point.x) / (area.width / 2), -1, 1);
			}
		}
		if(held == false)
		{
			angle = Mathf.MoveTowards(angle, 0, Time.deltaTime * 4);
		}
	}
	
	void OnGUI()
	{
		GUI.matrix = Matrix4x4.TRS(Vector3.zero,Quaternion.identity , new Vector3(Screen.width/480.0f, Screen.height/320.0f, 1.0f));
		GUI.DrawTexture(area, wheel);
	}
}
