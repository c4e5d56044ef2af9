using UnityEngine;

public class Checkpoint : MonoBehaviour
{
	public bool m_StartEnabled;
	public Checkpoint m_NextCheckpoint;
	GameManagerScript gameManager;

	void Start ()
	{
		gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManagerScript>();
	}

	// Only the level's first stop starts open; each one opens the next.
	public void StartGame ()
	{
		gameObject.SetActive(m_StartEnabled);
	}

	void OnTriggerEnter (Collider col)
	{
		if(col.tag == "Player")
		{
			gameManager.currentStop = transform;
			gameManager.CheckPassengersIn();
			// The passengers waiting here walk to the bus now that it has come.
			while(transform.childCount > 0)
			{
				Transform passenger = transform.GetChild(0);
				passenger.parent = transform.parent;
				passenger.gameObject.SetActive(true);
			}
			if(m_NextCheckpoint != null)
			{
				m_NextCheckpoint.gameObject.SetActive(true);
			}
			gameObject.SetActive(false);
		}
	}
}
