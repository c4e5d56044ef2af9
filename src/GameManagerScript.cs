/*
 * Holds per-level state. It reads the chosen level from PlayerPrefs, has LevelManager place the
 * bus and stops, and counts the timer down while gameStat is Main. Reaching zero fails the level
 * through GameButtonScript, and reaching lastStop completes it. Passengers add themselves to
 * passengersIn when boarding, and CheckPassengersIn drops them off at stops.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class GameManagerScript : MonoBehaviour
{
	public GameStatus gameStat;
	
	public int noOfPassengerIn;
	public List<GameObject> passengersIn;
	public Transform currentStop;
	public LevelManager levelManager;
	public int levelNo;
	public int stageNo;
	public GameObject lastStop;
	public bool isApplicationQuitting;	//to check if user quit the application quitting
	public Text timertext;
	public Text timeAS;
	public float timer;
	float startTime;

	public Texture2D [] TerrainTextures;
	public TerrainData terraindata;
	public Terrain terrain = null;
	public int textureTiling;
	//Last level
	public bool lastLevel;

	public GameButtonScript btnScript;
	// Use this for initialization
	void Start ()
	{
		levelNo = PlayerPrefs.GetInt("LevelNo");
		// Levels 10–29 are shifted back to 0–9 so that each stage scene indexes its own level
		// array; for example, 14 becomes 4.
		if(levelNo >= 10 && levelNo < 20)
		{
			levelNo -= 10;
		}else if(levelNo >= 20 && levelNo < 30)
		{
			levelNo -= 20;
		}
		// The stage number is the scene build index, matching the scenes 1–3 that MainMenuScript
		// loads for each level range.
		stageNo = Application.loadedLevel;
		noOfPassengerIn = 0;
		levelManager.StartGame(levelNo);
		startTime = timer;
		ChangeTerrainTexture(textureTiling);
		if(PlayerPrefs.GetInt("Sound") == 0)
		{
			AudioListener.volume = 0;
		}
	}

	void Update ()
	{

		if(gameStat == GameStatus.Main)
		{
			//Timer When Started
			if(timer > 0)
			{
				timer -= Time.deltaTime;
				timertext.text = Mathf.Round(timer).ToString();
			}else if(timer <= 0)
			{
				btnScript.LevelFailed();
			}
			//Level completed when last stop achieved
			if(currentStop != null)
			{
				if(lastStop.transform == currentStop)
				{
					//LEVEL COMPLETED
					btnScript.LevelCompleted();
				}
			}
		}
	}

	public void CheckPassengersIn()
	{
		if(lastStop == currentStop.gameObject)	//Last stop then all passenegers get down
		{
			if(passengersIn.Count > 0)
			{
				for (int i = 0; i < passengersIn.Count ; i++) 
				{
					passengersIn[i].SetActive(true);
					passengersIn[i].transform.parent = currentStop.parent;
				}
				// Removing index i and then decrementing i keeps removing element 0 until the list
				// is empty, lowering the count once per passenger.
				for (int i = 0; i < passengersIn.Count; ++i)
				{
					passengersIn.Remove(passengersIn[i]);
					--i;
					--noOfPassengerIn;
				} 
			}
		}else
		{
			// Integer Random.Range excludes its upper bound, so with 4 passengers aboard, 1 to 3
			// of them get off.
			int randNo = Random.Range(1, passengersIn.Count);
			if(passengersIn.Count > 0)
			{
				for (int i = 0; i < randNo ; i++) 
				{
					passengersIn[i].SetActive(true);
					passengersIn[i].transform.parent = currentStop.parent;
				}
				// Drops off the first randNo passengers in boarding order and stops early if the
				// list empties.
				while (randNo > 0 && passengersIn.Count > 0)
				{
					--randNo;
					passengersIn.Remove(passengersIn[0]);
					--noOfPassengerIn;
				} 
			}
		}
	}
	
	public void TimeAddSub (float timeAddSub)
	{
		timeAS.text = Mathf.Round(timeAddSub).ToString();
		timeAS.gameObject.SetActive(true);
		timer += timeAddSub;
		// Each call starts its own one-second coroutine that hides the popup text.
		StartCoroutine(DisableText());
	}

	
	IEnumerator DisableText ()
	{
		yield return new WaitForSeconds(1f);
		timeAS.gameObject.SetActive(false);
	}

	public void ChangeTerrainTexture(int tiling)
	{
		SplatPrototype [] splats = new SplatPrototype[1];
		splats[0] = new SplatPrototype();	//or you will get nullreferenceexception
		splats[0].texture = TerrainTextures[0]; 
		splats[0].tileSize = new  Vector2(tiling,tiling);
		terraindata.splatPrototypes = splats;
	}
}
