/*
 * While gameStat is Main and the bus is within rayLength, casts forward rays from the car's first
 * two children and stores the tag of any Collider or Player hit in Objtag. Each car then scans all
 * OtherCar-tagged cars. If any one reports a hit, it pauses all HOTween tweens and honks on a
 * timer; otherwise it resumes tweens and spins its tyres.
 */
using UnityEngine;

public class CivilianCarAI : MonoBehaviour 
{
	GameManagerScript gameManager;
	RaycastHit hit;		//To declare raycast object
	public string Objtag;
	public GameObject[] allCars;
	public bool rayCasted;

	//Honking variables
	Transform bus;
	public float distanceFromBus;
	public float HonkLoopTime = 10f;
	float timehonkLapse;

	public Transform[] tyres;
	public float speedRotateTyre;

	public float rayLength = 20;
	// Use this for initialization
	void Start () 
	{
		gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManagerScript>();
		allCars = GameObject.FindGameObjectsWithTag("OtherCar");
		bus = GameObject.FindGameObjectWithTag("Player").transform;
		// Starting the lapse at the full loop time makes the first honk play as soon as blocking
		// begins.
		timehonkLapse = HonkLoopTime;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(gameManager.gameStat == GameStatus.Main)
		{
			distanceFromBus = Vector3.Distance(transform.position, bus.position);	//To get distance from player
			if(distanceFromBus <= rayLength)	//Draw ray if from of bus is near
			{
				// The ray from child 1 is cast only when child 0's ray misses or hits an object
				// with some other tag.
				if (Physics.Raycast (transform.GetChild(0).position, transform.forward, out hit, rayLength)
					&& (hit.collider.tag == "Collider" || hit.collider.tag == "Player"))
				{
					Debug.DrawLine(transform.GetChild(0).position, hit.point , Color.red);
					Objtag = hit.collider.tag;
				}
				else if (Physics.Raycast (transform.GetChild(1).position, transform.forward, out hit, rayLength)
					&& (hit.collider.tag == "Collider" || hit.collider.tag == "Player"))
				{
					Debug.DrawLine(transform.GetChild(1).position, hit.point , Color.red);
					Objtag = hit.collider.tag;
				}
				else
				{
					Objtag = string.Empty;
				}
			}else
			{
				Objtag = string.Empty;
			}
			CheckEveryCarRay();
		}
	}

	void CheckEveryCarRay()
	{
		for(int i = 0; i < allCars.Length; ++i)
		{
			// The result is shared: one blocked car sets rayCasted on every instance. An empty
			// allCars array leaves the value from the previous frame.
			if(allCars[i].GetComponent<CivilianCarAI>().Objtag == "Player" || allCars[i].GetComponent<CivilianCarAI>().Objtag == "Collider")
			{
				rayCasted = true;
				break;
			}else
			{
				rayCasted = false;
			}
		}

		if(rayCasted)	//if a car is in front
		{
			Holoville.HOTween.HOTween.Pause();
			Honking();
		}else
		{
			Holoville.HOTween.HOTween.Play();
			TyreMove();
		}

	}
	//Honking when bus is behind
	void Honking()
	{
		if(timehonkLapse >= HonkLoopTime)
		{
			audio.Play ();
			timehonkLapse = 0;
		}else
		{
			timehonkLapse += Time.deltaTime;
		}
	}

	//rotating all car tyres
	void TyreMove()
	{
		for(int i = 0; i < tyres.Length; ++i)
		{
			tyres[i].Rotate(new Vector3(Time.deltaTime * speedRotateTyre, 0, 0 ));
		}
	}
}
