/*
 * Drives a four-wheeled vehicle using generated WheelColliders, an automatic or manual gearbox,
 * and engine sound. Start creates a collider object for each wheel transform, tunes suspension and
 * friction, and works out the distance covered per wheel rpm. Each FixedUpdate takes steering from
 * direksiyon.GetAngle() and throttle from speed, then shifts gears. It averages the driven wheels'
 * rpm into a smoothed motor rpm, looks up engine efficiency, and applies torque, brakes and
 * steering. It then places the visible wheels and sets the audio pitch. The geri flag, set from
 * outside, makes the applied torque subtract instead of add.
 */
using System;
using UnityEngine;

/// <summary>
/// Chooses which axle receives motor torque; All drives both axles.
/// </summary>
[Serializable]
public enum JWheelDrive
{
	Front,
	Back,
		All
}


public class jCar : MonoBehaviour {
	
	/// <summary>
	/// When assigned and inactive, FixedUpdate ignores input and brakes. When null, input is always
	/// read.
	/// </summary>
	public GameObject checkForActive;
	private Vector3 ilkpozisyon;
	public bool geri;

	/// <summary>
	/// Runtime state for each wheel, pairing the visible wheel transform with its generated
	/// collider.
	/// </summary>
	[Serializable]
	private class WheelData
	{
		public Transform transform;
		public GameObject go;
		public WheelCollider col;
		public Vector3 startPos;
		/// <summary>
		/// Visual spin angle in degrees, kept within 0 to 360 by FixedUpdate.
		/// </summary>
		public float rotation;
		public float maxSteer;
		public bool motor;
	};
	
	public Transform wheelFR;
	public Transform wheelFL;
	public Transform wheelBR;
	public Transform wheelBL;
	
	public float suspensionDistance = 0.2f;
	public float springs = 1000.0f;
	public float dampers = 2.0f;
	
	public float wheelRadius = 0.25f;
	public float FrontWheelRadius = 1.5f;
	public float BackWheelRadius = 1.5f;
	public float torque = 100.0f;
	public float brakeTorque = 2000.0f;
	public float wheelWeight = 3.0f;
	public Direction direksiyon;
	public Vector3 shiftCentre = new Vector3(0,0,0);
	public float maxSteerAngle = 30.0f;
	
	public float shiftDownRPM = 1500.0f;
	public float shiftUpRPM = 2500.0f;
	public float idleRPM = 500.0f;
	
	public float fwdStiffness = 0.1f;
	public float swyStiffness = 0.1f;
	
	/// <summary>
	/// Index 0 is reverse, with a negative ratio, and index 1 is first gear. The ratio multiplies
	/// both motor rpm and torque.
	/// </summary>
	public float[] gears = new float[6] { -10, 9, 6, 4.5f, 3, 2.5f };
	public bool automatic = true;
	public float killEngineSoundTimeout = 3.0f;
	
	
	private float totaldist;
	private float rpmtodist;
	public bool isTractor = false;
	/// <summary>
	/// Engine efficiency for each rpm band, peaking at 1.0 in bands 7 and 8, which cover 1750 to
	/// 2249 rpm.
	/// </summary>
	private float[] efficiencyTable = new float[22] {
		0.6f, 0.65f, 0.7f, 0.75f, 0.8f,
		0.85f, 0.9f, 1.0f, 1.0f, 0.95f,		// up to 2500 rpm
		0.8f, 0.7f, 0.6f, 0.5f, 0.45f,
		0.4f, 0.36f, 0.33f, 0.3f, 0.2f,
		0.1f, 0.05f };
	/// <summary>
	/// 250 rpm per entry, so the 22 entries span 0 to 5500 rpm, which is the motor rpm cap.
	/// </summary>
	private float efficiencyTableStep = 5500.0f / 22;

	public bool brakeButton;
	public float speed;
	
	public int currentGear = 1;
	private float wantedRPM;
	private float motorRPM;
	private float killEngine;
	
	private bool brake;
	
	private float shiftDelay;
	
	public JWheelDrive wheelDrive;
	/// <summary>
	/// Speed in km/h, which is metres per second times 3.6, so 10 m/s reads 36.
	/// </summary>
	public float CurrentSpeed { get { return rigidbody.velocity.magnitude*3.6f; } }
	public int CurrentGear { get { return currentGear; } }
	public float MotorRPM { get { return motorRPM; } }
	public bool MotorRunning { get { return audioSource.isPlaying; } }

	/// <summary>
	/// Accumulated in FixedUpdate from the driven wheels' rpm, so wheels turning backward reduce
	/// it.
	/// </summary>
	public float TotalDistance{ get{ return totaldist; } }

	
	private AudioSource audioSource;
	
	private WheelData[] wheels;
		
	/// <summary>
	/// Creates a child GameObject holding a new WheelCollider at the wheel's position. Throws when
	/// the wheel transform is unassigned.
	/// </summary>
	private WheelData SetWheelParams(Transform wheel, float maxSteer, bool motor)
	{
		if (wheel == null)
			throw new Exception("wheel not connected to script!");

		WheelData wd = new WheelData();
		GameObject go = new GameObject("WheelCollider");
		go.transform.parent = transform;
		go.transform.position = wheel.position;
		
		WheelCollider wc = (WheelCollider)go.AddComponent(typeof(WheelCollider));
		wc.motorTorque = 0.0f;
		
		wd.transform = wheel;
		wd.go = go;
		wd.col = wc;
		// This local position is stored so FixedUpdate can hang the wheel below it when the wheel
		// is off the ground.
		wd.startPos = go.transform.localPosition;
		wd.maxSteer = maxSteer;
		wd.motor = motor;
		
		return wd;
	}
	
	void Start()
	{
		wheels = new WheelData[4];
		
		bool doFront = (wheelDrive == JWheelDrive.Front) || (wheelDrive == JWheelDrive.All);
		bool doBack = (wheelDrive == JWheelDrive.Back) || (wheelDrive == JWheelDrive.All);
		// The order matters. Indices 0 and 1 are the steered front wheels, and 2 and 3 are the
		// rear wheels with no steering. The tractor radius split and rpmtodist rely on this order.
		wheels[0] = SetWheelParams(wheelFR, maxSteerAngle, doFront);
		wheels[1] = SetWheelParams(wheelFL, maxSteerAngle, doFront);
		wheels[2] = SetWheelParams(wheelBR, 0.0f, doBack);
		wheels[3] = SetWheelParams(wheelBL, 0.0f, doBack);
		
		// Tractors get separate front and back radii and keep the default sideways extremum value.
		// Other vehicles share wheelRadius.
		if (isTractor)
		{
			for (int i = 0; i < 4; ++i)
			{
				WheelCollider wc = wheels[i].col;
				wc.suspensionDistance = suspensionDistance;
				// The spring and friction curves are structs, so each one is copied, edited and
				// assigned back for the change to take effect.
				JointSpring spring = wc.suspensionSpring;
				spring.spring = springs;
				spring.damper = dampers;
				wc.suspensionSpring = spring;
				if (i < 2){
					wc.radius = FrontWheelRadius;
				} else {
					wc.radius = BackWheelRadius;
				}
				wc.mass = wheelWeight;
				WheelFrictionCurve fric = wc.forwardFriction;
				fric.asymptoteValue = 5000.0f;
				fric.extremumSlip = 2.0f;
				fric.asymptoteSlip = 20.0f;
				fric.stiffness = fwdStiffness;
				wc.forwardFriction = fric;
				fric = wc.sidewaysFriction;
				fric.asymptoteValue = 7500.0f;
				fric.asymptoteSlip = 2.0f;
				fric.stiffness = swyStiffness;
				wc.sidewaysFriction = fric;
			}
		}
		else
		{
			foreach (WheelData  wd  in  wheels )
			{
				WheelCollider wc = wd.col;
				wc.suspensionDistance = suspensionDistance;
				JointSpring spring = wc.suspensionSpring;
				spring.spring = springs;
				spring.damper = dampers;
				wc.suspensionSpring = spring;
				wc.radius = wheelRadius;
				wc.mass = wheelWeight;
				WheelFrictionCurve fric = wc.forwardFriction;
				fric.asymptoteValue = 5000.0f;
				fric.extremumSlip = 2.0f;
				fric.asymptoteSlip = 20.0f;
				fric.stiffness = fwdStiffness;
				wc.forwardFriction = fric;
				fric = wc.sidewaysFriction;
				fric.asymptoteValue = 7500.0f;
				fric.asymptoteSlip = 2.0f;
				fric.extremumValue = 9000000;
				fric.stiffness = swyStiffness;
				wc.sidewaysFriction = fric;
				
			}
		}
		
		// One turn of a driven wheel, over 60 since the wheels' rpm is per minute.
		rpmtodist = 2 * Mathf.PI * wheels[doFront ? 0 : 2].col.radius / 60.0f;
		
		// centerOfMass is in local space, so a negative y in shiftCentre lowers it.
		rigidbody.centerOfMass += shiftCentre;
		
		audioSource = (AudioSource) GetComponent(typeof(AudioSource));
		if (audioSource == null)
			Debug.Log("No audio source, add one to the car with looping engine noise (but can be turned off");
	}
	
	void Update()
	{

	
	}
	
	public void ShiftUp()
	{
		float now = Time.timeSinceLevelLoad;
		// Shifts are ignored while shiftDelay is still in the future.
		if (now < shiftDelay) return;
		
		// Stops at the last index, which is 5 with the default gears.
		if (currentGear < gears.Length - 1)
		{
			currentGear++;
			// After an upshift, further shifts are blocked for 1 second.
			shiftDelay = now + 1.0f;
		}
	}
	
	public void ShiftDown()
	{
		float now = Time.timeSinceLevelLoad;
		if (now < shiftDelay) return;
		
		// Stops at reverse, index 0. A downshift then blocks shifts for 0.1 seconds.
		if (currentGear > 0)
		{
			currentGear--;
			shiftDelay = now + 0.1f;
		}
	}
	
	void FixedUpdate()
	{
		float delta = Time.fixedDeltaTime;
		float steering = 0;
		float fwdForce = 0;
		// Defaults to braking with no steering or throttle, so while checkForActive is inactive
		// the car is held still.
		brake = true;
		if (checkForActive == null || checkForActive.active)
		{
			steering = -direksiyon.GetAngle();
			fwdForce = speed;
			brake = brakeButton;
		}
		
		if (automatic)
		{
			// From first, negative throttle selects reverse, and from reverse, positive throttle
			// selects first. Otherwise it shifts up above shiftUpRPM under throttle, and down
			// below shiftDownRPM unless already in first.
			if (currentGear == 1 && fwdForce < 0) ShiftDown();
			else if (currentGear == 0 && fwdForce > 0) ShiftUp();
			else if (motorRPM > shiftUpRPM && fwdForce > 0) ShiftUp();
			else if (motorRPM < shiftDownRPM && currentGear > 1) ShiftDown();
		}
		// Negating the throttle in reverse keeps wantedRPM positive. The negative reverse ratio is
		// what turns the torque backward.
		if (automatic && currentGear == 0) fwdForce = -fwdForce;
		// Still in first with negative throttle, for example during the shift delay, so it brakes
		// instead of driving.
		if (currentGear == 1 && fwdForce < 0)
		{
			brake = true;
			fwdForce = 0;
			wantedRPM = 0;
		}
		
		// Exponential smoothing that takes 10% of the new target each step. With throttle 1 from
		// rest, wantedRPM goes 550, 1045, 1490.5 and on toward 5500.
		wantedRPM = (5500.0f * fwdForce) * 0.1f + wantedRPM * 0.9f;
		float rpm = 0;
		int motorizedWheels = 0;
		bool floorContact = false;
		
		
		foreach ( WheelData wheel  in wheels ) 
		{
			
			WheelCollider col = wheel.col;
			if (wheel.motor)
			{
				rpm += col.rpm;
				++motorizedWheels;
			}
			// rpm times 360 over 60 is degrees per second, and multiplying by the fixed step gives
			// degrees this step. Repeat wraps the result into 0 to 360.
			wheel.rotation = Mathf.Repeat(wheel.rotation + delta * col.rpm * 360.0f / 60.0f, 360.0f);
			wheel.transform.localRotation = Quaternion.Euler(wheel.rotation, col.steerAngle, 0.0f);
			Vector3 pos = wheel.transform.localPosition;
			WheelHit hit ;
			if (col.GetGroundHit(out hit))
			{
				// Moves the visible wheel so its centre sits one radius above the contact point,
				// measured along the car's up axis.
				pos.y -= Vector3.Dot(wheel.transform.position - hit.point, transform.up) - col.radius;
				floorContact = floorContact || wheel.motor;
			}
			else
			{
				// In the air, the wheel hangs at full suspension extension below its start height.
				pos.y = wheel.startPos.y - suspensionDistance;
			}
			wheel.transform.localPosition = pos;
		}
		
		// Averages the driven wheels' rpm. With one driven wheel, or none, the sum stands as it
		// is.
		if (motorizedWheels > 1)
		{
			rpm = rpm / motorizedWheels;
		}
		
		// rpmtodist times rpm is metres per second. For example, with radius 0.25 the factor is
		// 0.02618, so 600 rpm covers about 15.7 m/s.
		totaldist += rpm * rpmtodist * delta;

		// Motor rpm moves 5% per step toward wheel rpm times the gear ratio, with the sign
		// dropped. For example, 300 wheel rpm in first (ratio 9) heads toward 2700.
		motorRPM = 0.95f * motorRPM + 0.05f * Mathf.Abs(rpm * gears[currentGear]);
		if (motorRPM > 5500.0f) motorRPM = 5500.0f;
		
		// The index reaches 22 only at the 5500 cap, so it is clamped to 21. For example, 2000 rpm
		// gives index 8 and an efficiency of 1.0.
		int index = (int)(motorRPM / efficiencyTableStep);
		if (index >= efficiencyTable.Length) index = efficiencyTable.Length - 1;
		if (index < 0) index = 0;
		
		// The sign of the gear ratio makes reverse torque negative. For example, torque 100 in
		// first at index 8 gives 900.
		float newTorque = torque * gears[currentGear] * efficiencyTable[index];
		
		
		foreach (WheelData wheel in wheels)
		{
			WheelCollider col = wheel.col;
			if (wheel.motor)
			{
				// Drive is cut once the wheel spins faster than the smoothed target rpm, which
				// limits speed for the current throttle.
				if (Mathf.Abs(col.rpm) > Mathf.Abs(wantedRPM))
				{
					col.motorTorque = 0;
				}
				else
				{
					float curTorque = col.motorTorque;
					if(geri == false)
					{
						// Forward drive moves the torque 10% toward newTorque each step.
						col.motorTorque = curTorque * 0.90f + newTorque * 0.1f;
					}
					if(geri == true)
					{
						// With geri set, the old torque decays by 30% each step and 10% of
						// newTorque is subtracted, so in first gear the wheels are driven
						// backward.
						col.motorTorque = curTorque * 0.70f - newTorque * 0.1f;
					}

				}
				
			}
			
			// Brakes and steering apply to every wheel. Rear wheels have maxSteer 0, so they never
			// steer.
			col.brakeTorque = (brake ? brakeTorque : 0);
			col.steerAngle = steering * wheel.maxSteer;
		}
		
		if (audioSource != null)
		{
			// Pitch is 1 at idleRPM and rises by 2.5 over the span from idle to shiftUpRPM,
			// clamped to 1 through 10. With the defaults it is 3.5 at 2500 rpm.
			audioSource.pitch = Mathf.Clamp(1.0f + ((motorRPM - idleRPM) / (shiftUpRPM-idleRPM) * 2.5f), 1, 10f);
			
			if (motorRPM > 100)
			{
				if (!audioSource.isPlaying)
				{
					audioSource.Play();
				}
				// Every step above 100 rpm pushes the stop time forward, so the sound stops only
				// after killEngineSoundTimeout seconds spent below that level.
				killEngine = Time.time + killEngineSoundTimeout;
			}
			else if (audioSource.isPlaying && (Time.time > killEngine))
			{
				audioSource.Stop();
			}
		}
	}
	
	public void OnGUI()
	{
	}
}
