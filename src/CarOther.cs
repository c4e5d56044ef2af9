/*
 * When this object enters a trigger tagged Building, it takes two seconds off the game manager's
 * timer and plays its sound, then ignores further hits until timeToWait seconds have passed.
 */
using UnityEngine;

public class CarOther : MonoBehaviour 
{
	GameManagerScript gameManager;
	public string name;
	bool accidented;
	public float timeToWait;
	float timeLapse;


	// Use this for initialization
	void Start () 
	{
		gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManagerScript>();	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(accidented)
		{
			if(timeLapse < timeToWait)
			{
				timeLapse += Time.deltaTime;
			}
			else
			{
				accidented = false;
			}
		}
	}

	void OnTriggerEnter(Collider col)
	{
		if(col.gameObject.tag == "Building" && !accidented)
		{
			gameManager.TimeAddSub(-2);
			accidented = true;
			timeLapse = 0;
			audio.Play ();
		}
	}
}
