using UnityEngine;

public class controler : MonoBehaviour
{
	public int gearVal = 1;
	public float topSpeed = 20;
	public float acceleration = 5;
	public float turnSpeed = 3;
	bool accelerating;
	bool tilt;
	float steer;

	void Start ()
	{
		// The menu's Control setting: 1 steers by tilting the phone, 0 with the stick.
		tilt = PlayerPrefs.GetInt("Control") == 1;
	}

	public void PointerDown ()
	{
		accelerating = true;
	}

	public void PointerUp ()
	{
		accelerating = false;
	}

	public void SteerPointerDown (float value)
	{
		steer = tilt ? Input.acceleration.x : value;
	}

	void Update ()
	{
		// The speed is read back from the rigidbody, so a passenger stopping it holds the bus.
		float speed = Vector3.Dot(rigidbody.velocity, transform.forward);
		speed = Mathf.MoveTowards(speed, accelerating ? gearVal * topSpeed : 0, acceleration * Time.deltaTime);
		// Turning grows with speed, and reverses with it.
		transform.Rotate(0, steer * speed * turnSpeed * Time.deltaTime, 0);
		rigidbody.velocity = transform.forward * speed;
	}
}
