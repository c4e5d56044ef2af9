/*
 * Runs the in-level UI states. Escape toggles gameStat between Main and Pause. Pause, failure and
 * completion each stop time, HOTween tweens, the follow camera and ambient audio, then show the
 * matching panel and ads. ResumeGame restores all of these and turns the camera back on after a
 * short delay. Scene loads first reset timeScale and show the loading panel.
 */
using UnityEngine;

public class GameButtonScript : MonoBehaviour
{
	GameManagerScript gameManager;

	[System.Serializable]
	public class Panels
	{
		public GameObject mainPanel;
		public GameObject pausePanel;
		public GameObject levelFailedPanel;
		public GameObject levelCompletedPanel;
		public GameObject audioObject;
		public GameObject loadinPanel;
	}
	public Panels panels;
	/// <summary>
	/// Looked up by type name on the main camera in Start. Pause and both level-end methods disable
	/// it, and ResumeGame re-enables it through a delayed Invoke.
	/// </summary>
	MonoBehaviour cameraFollow;
	GameObject cameraObject;
	public AudioClip completeAudio, failedAudio;
	public AudioClip hornAudio;
	public GameObject transmission, engine;

	// Use this for initialization
	void Start () 
	{
		gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManagerScript>();
		cameraObject = Camera.main.gameObject;
		cameraFollow = cameraObject.GetComponent("CamSmoothFollow") as MonoBehaviour;
		AdsManager.Instance.HideBanner();
	}

	void Update ()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(gameManager.gameStat == GameStatus.Main)
			{
				PauseGame();
			}else if(gameManager.gameStat == GameStatus.Pause)
			{
				ResumeGame();
			}
		}
	}

	public void GotoMainMenu()
	{
		gameManager.isApplicationQuitting = true;
		// Pause and level end set timeScale to 0, and that global value carries into the next
		// scene, so it is restored before loading.
		Time.timeScale = 1;
		panels.loadinPanel.SetActive(true);
		Application.LoadLevel(0);
	}

	public void Restart ()
	{
		gameManager.isApplicationQuitting = true;
		Time.timeScale = 1;
		panels.loadinPanel.SetActive(true);
		Application.LoadLevel(Application.loadedLevel);
	}

	public void GotoNextLevel()
	{
		if(!gameManager.lastLevel)
		{
			Time.timeScale = 1;
			// Reloading the same scene makes GameManagerScript read this stored value on start;
			// for example, finishing level 3 stores 4.
			PlayerPrefs.SetInt("LevelNo", gameManager.levelNo + 1);
			panels.loadinPanel.SetActive(true);
			Application.LoadLevel(Application.loadedLevel);
		}else
		{
			GotoMainMenu();
		}
	}

	public void EnablePanel(GameObject objectToEnable)
	{
		panels.mainPanel.SetActive(false);
		panels.pausePanel.SetActive(false);
		panels.levelFailedPanel.SetActive(false);
		panels.levelCompletedPanel.SetActive(false);
		objectToEnable.SetActive(true);
	}

	void EnableCameraScript()
	{
		cameraFollow.enabled = true;
	}

	public void PauseGame()
	{
		gameManager.gameStat = GameStatus.Pause;
		EnablePanel(panels.pausePanel);
		// Cancels any camera re-enable still pending from a recent resume, so the camera stays off
		// while paused.
		CancelInvoke("EnableCameraScript");
		cameraFollow.enabled = false;
		panels.audioObject.SetActive(false);
		Time.timeScale = 0;
		Holoville.HOTween.HOTween.Pause();
		AdsManager.Instance.ShowHeyzapInterstitial();
		AdsManager.Instance.ShowBanner();
	}

	public void ResumeGame ()
	{
		gameManager.gameStat = GameStatus.Main;
		EnablePanel(panels.mainPanel);
		panels.audioObject.SetActive(true);
		Time.timeScale = 1;
		Holoville.HOTween.HOTween.Play();
		// The 0.2-second delay runs in scaled time, which has just been set back to 1.
		Invoke("EnableCameraScript",0.2f);
		AdsManager.Instance.HideBanner();
	}

	public void LevelFailed()
	{
		audio.PlayOneShot(failedAudio);
		gameManager.gameStat = GameStatus.LevelFailed;
		EnablePanel(panels.levelFailedPanel);
		CancelInvoke("EnableCameraScript");
		cameraFollow.enabled = false;
		panels.audioObject.SetActive(false);
		Time.timeScale = 0;
		Holoville.HOTween.HOTween.Pause();
		AdsManager.Instance.ShowHeyzapInterstitial();
		AdsManager.Instance.ShowBanner();
	}

	public void LevelCompleted()
	{
		audio.PlayOneShot(completeAudio);
		gameManager.gameStat = GameStatus.LevelCompleted;
		EnablePanel(panels.levelCompletedPanel);
		//Save that level completed
		PlayerPrefs.SetInt(gameManager.stageNo + "Level" + gameManager.levelNo, 1);

		// Progress only moves forward: the stage's LevelsCompleted rises to levelNo + 1 unless it
		// is already past that, and level 9 never writes 10. For example, finishing level 4 with 3
		// stored writes 5.
		if(PlayerPrefs.GetInt(gameManager.stageNo + "LevelsCompleted") <= gameManager.levelNo)
		{
			if(gameManager.levelNo < 9)
			{
				PlayerPrefs.SetInt(gameManager.stageNo + "LevelsCompleted", (gameManager.levelNo + 1));
			}
		}
		CancelInvoke("EnableCameraScript");
		cameraFollow.enabled = false;
		panels.audioObject.SetActive(false);
		Time.timeScale = 0;
		Holoville.HOTween.HOTween.Pause();
		AdsManager.Instance.ShowHeyzapInterstitial();
		AdsManager.Instance.ShowBanner();
	}

	public void CheckSoundOnOff()
	{
		if(PlayerPrefs.GetInt("Sound") == 1)
		{
			engine.audio.Play ();
			transform.audio.Play ();
		}
	}

	//Horn Panel
	public void Horn ()
	{
		audio.PlayOneShot(hornAudio);
	}

}
