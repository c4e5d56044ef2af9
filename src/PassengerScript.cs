using UnityEngine;

public class PassengerScript : MonoBehaviour 
{

	public enum gender
	{
		Male, Female
	}
	
	public GameObject bus;
	public Transform[] busDoor;
	public int moveToward;
	public float speedMoving;
	public bool inBus;
	public bool destReached;
	GameManagerScript gameManager;
	public float disappearAfter;		//destreached then disappearafter
	public float stopDistance;		//stop distance
	public gender Gender;
	float time;
	// Use this for initialization
	void Start ()
	{
		gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManagerScript>();
		//FIND OUR BUS
		if(bus == null)
		{
			bus = GameObject.FindGameObjectWithTag("Player");
		}
		//FIND BUS DOORS
		if(busDoor[0] == null)
		{
			busDoor[0] = GameObject.Find("Door1").transform;
		}
		if(busDoor[1] == null)
		{
			busDoor[1] = GameObject.Find("Door2").transform;
		}
		// The passenger walks to whichever door is nearer at spawn, fixed for its lifetime.
		if(Vector3.Distance(transform.position, busDoor[0].position) < Vector3.Distance (transform.position, busDoor[1].position))
		{
			moveToward = 0;
		}else
		{
			moveToward = 1;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{

		if(Vector3.Distance(transform.position, busDoor[moveToward].position) > 2 && !inBus)	//Move to our bus
		{
			transform.position = Vector3.MoveTowards(transform.position, busDoor[moveToward].position, Time.deltaTime * speedMoving);
			if(Gender == gender.Female)
			{
				animation.Play("walk");
			}else
			{
				animation.Play("maleWalk"); 
			}
			transform.LookAt(busDoor[moveToward]);
			// Horizontal bus velocity is zeroed each frame while a passenger walks to the door,
			// holding the bus in place; vertical speed is kept.
			Vector3 rigidbodyStop = bus.rigidbody.velocity;
			rigidbodyStop.z = 0;
			rigidbodyStop.x = 0;
			bus.rigidbody.velocity = rigidbodyStop;
		}
		//If passengers reaches the bus
		else if(Vector3.Distance(transform.position, busDoor[moveToward].position) <= 2 && !inBus)
		{
			// Within 2 units the passenger boards: it is counted, added to the list, parented to
			// the bus and hidden until a stop releases it.
			inBus = true;	//passenger got in if distance between bus door and passenger is less than 2
			gameManager.noOfPassengerIn += 1;	//No of passengers increase
			gameManager.passengersIn.Add(gameObject);
			transform.parent = bus.transform;	//parent becomes bus
			gameObject.SetActive(false);
		}
		else if(inBus)		//Sit at the bus
		{
			//Move till our currentStop is encountered
			if(Vector3.Distance(transform.position, gameManager.currentStop.parent.position) > stopDistance && !destReached)
			{
				transform.position = Vector3.MoveTowards(transform.position, gameManager.currentStop.parent.position, Time.deltaTime * speedMoving);
				transform.LookAt(gameManager.currentStop.parent);
				if(Gender == gender.Female)
				{
					animation.Play("walk");
				}else
				{
					animation.Play("maleWalk"); 
				}
			}
			//Destination reaches after few seconds, passenger stops
			else if (disappearAfter > time)
			{
				time += Time.deltaTime;
				if(Gender == gender.Female)
				{
					animation.Play("idle");
				}else
				{
					animation.Play("maleIdle"); 
				}
				destReached = true;
			}
			//After passenger stopped then disappears
			else
			{
				gameObject.SetActive(false);
			}
		}
	}
}
