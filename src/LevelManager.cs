/*
 * Sets up one level of a stage. It moves the bus and station to the level's stored pose, resets
 * the stops of every other level, and chains the chosen level's stops into a sequence. It then
 * gives the game manager the timer, last stop and last-level flag. GameManagerScript.Start calls
 * it with a stage-relative index.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour 
{
	public GameManagerScript gameManager;
	public Transform Bus;
	public Transform busStation;
	[System.Serializable]
	public class Levels
	{
		public Checkpoint[] stops;
		public Vector3 busPosition;
		public Vector3 busRotation;
		public float timeLapse;
	}
	
	public Levels [] levelNo;
	// Use this for initialization
	void Start ()
	{
		gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManagerScript>();
		busStation = GameObject.FindGameObjectWithTag("Station").transform;
	}

	public void StartGame (int lNo)
	{
		//Our Bus position where it is static so just change the bus coordinates
		Bus.transform.position = levelNo[lNo].busPosition;
		Bus.transform.eulerAngles = levelNo[lNo].busRotation;
		busStation.transform.eulerAngles = levelNo[lNo].busRotation;
		busStation.transform.position = levelNo[lNo].busPosition;
		// Only the first stop is flagged to start enabled, and its grandparent object is activated
		// so it appears.
		levelNo[lNo].stops[0].m_StartEnabled = true;
		levelNo[lNo].stops[0].transform.parent.parent.gameObject.SetActive(true);
		gameManager.timer = levelNo[lNo].timeLapse;
		for(int i = 0; i < levelNo.Length; ++i)
		{
			if(i !=lNo)
			{
				for (int j = 0; j < levelNo[i].stops.Length; j++) 
				{
					levelNo[i].stops[j].StartGame();
				}
			}
		}
		// Each stop points to the next one through m_NextCheckpoint. The final stop has no
		// successor and becomes the manager's lastStop, which completes the level when reached.
		for(int i = 0; i < levelNo[lNo].stops.Length; ++i)
		{
			if(i < levelNo[lNo].stops.Length-1)
			{
				levelNo[lNo].stops[i].m_NextCheckpoint = levelNo[lNo].stops[i+1];
			}

			levelNo[lNo].stops[i].transform.parent.gameObject.SetActive(true);
			levelNo[lNo].stops[i].StartGame();
			if(i == levelNo[lNo].stops.Length-1)
			{
				gameManager.lastStop = levelNo[lNo].stops[i].gameObject;
			}
		}

		//Last Level true
		if(lNo == levelNo.Length - 1)
		{
			gameManager.lastLevel = true;
		}
	}
}
