/*
 * Runs the main menu as a state machine over currentStatus. Each Goto method sets the state and
 * shows one panel through EnableDisablePanel, and Escape steps back one screen or opens the quit
 * prompt. Sound, music and control settings live in PlayerPrefs, with missing keys defaulted on
 * start. Per-stage progress unlocks level buttons, and StartLevel stores the chosen level and
 * loads its stage scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuScript : MonoBehaviour
{
	public MainMenuStatus currentStatus;

	[System.Serializable]
	public class panels
	{
		public GameObject loadingPanel;
		public GameObject levelsPanel;
		public GameObject stagePanel;
		public GameObject mainPanel;
		public GameObject QuitPanel;
		public GameObject soundOnBtn;
		public GameObject soundOffBtn;
		public GameObject musicOnBtn;
		public GameObject musicOffBtn;
		public GameObject controlPanel;
		public GameObject[] stages;
	}
	[System.Serializable]
	public class Stages
	{
		public GameObject[] lockLevels;
	}
	
	public panels panel;
	public Stages[] stages;
	public AudioClip errorClip, BtnClip;

	public Image tiltImage, touchImage;
	// Use this for initialization
	void Start () 
	{
		// Restores the global volume, which the game scene sets to 0 when sound is off.
		AudioListener.volume = 1;
		CheckLevelCompleted(1);
		CheckLevelCompleted(2);
		CheckLevelCompleted(3);
		CheckMusicOnOff();
		CheckSoundOnOff();
		CheckControl();
	}

	void Update ()
	{
		if (Input.GetKeyDown(KeyCode.Escape)) //if back button is pressed
		{
			if(currentStatus == MainMenuStatus.isMain)
			{
				GotoQuit();
			}
			else
			{
				// The quit, control and stage screens go back to the main menu; level select goes
				// back to stage select.
				if((currentStatus == MainMenuStatus.isQuit) || (currentStatus == MainMenuStatus.isControlPanel))
				{
					GotoMain();
				}else if(currentStatus == MainMenuStatus.isStageSelect)
				{
					GotoMain();
				}else if(currentStatus == MainMenuStatus.isLevelSelect)
				{
					GotoStageSelect();
				}
			}
		}
	}

	public void GotoMain ()
	{
		currentStatus = MainMenuStatus.isMain;
		EnableDisablePanel(panel.mainPanel);
	}

	public void GotoLevelSelect (int stageNo)
	{
		currentStatus = MainMenuStatus.isLevelSelect;
		for(int i = 0; i < panel.stages.Length; ++i)
		{
			panel.stages[i].SetActive(false);
		}
		// stageNo indexes panel.stages directly, so it is 0-based here, while CheckLevelCompleted
		// uses 1-based stage numbers.
		panel.stages[stageNo].SetActive (true);
		EnableDisablePanel(panel.levelsPanel);
	}

	public void GotoStageSelect ()
	{
		currentStatus = MainMenuStatus.isStageSelect;
		EnableDisablePanel(panel.stagePanel);
	}

	public void GotoQuit ()
	{
		currentStatus = MainMenuStatus.isQuit;
		EnableDisablePanel(panel.QuitPanel);
	}
	
	public void StartLevel (int levelNo)
	{
		PlayerPrefs.SetInt("LevelNo", levelNo);
		EnableDisablePanel(panel.loadingPanel);
		// Levels below 10, negatives included, load scene 1; 10–19 load scene 2; 20–29 load scene
		// 3. For example, 12 loads scene 2, where the game manager maps it to level 2. Values of
		// 30 or more load nothing.
		if(levelNo < 10)
		{
			Application.LoadLevel(1);
		}else if (levelNo < 20 && levelNo >= 10)
		{
			 Application.LoadLevel(2);
		}else if(levelNo < 30 && levelNo >=20)
		{
			 Application.LoadLevel(3);
		}

	}

	/// <summary>
	/// loadingPanel is not in the hide list, so once shown it stays up until the scene changes.
	/// Every switch also plays the button sound.
	/// </summary>
	void EnableDisablePanel (GameObject panelName)
	{
		panel.stagePanel.SetActive(false);
		panel.levelsPanel.SetActive(false);
		panel.mainPanel.SetActive(false);
		panel.QuitPanel.SetActive(false);
		panel.controlPanel.SetActive(false);
		panelName.SetActive(true);
		BtnSound();
	}

	void CheckLevelCompleted (int stageNo)
	{
		// A stage's LevelsCompleted value n hides the first n lock overlays. A missing key reads
		// as 0 and unlocks nothing.
		int levelsCompleted = PlayerPrefs.GetInt(stageNo+"LevelsCompleted");
		for(int i = 0; i < levelsCompleted; ++i)
		{
			stages[stageNo-1].lockLevels[i].SetActive(false);
		}
	}

	public void QuitYes ()
	{
		Application.Quit();
	}

	public void QuitNo ()
	{

		GotoMain();
	}

	public void SoundOff () 
	{
		PlayerPrefs.SetInt("Sound", 0);
		CheckSoundOnOff();
	}

	public void SoundOn()
	{
		PlayerPrefs.SetInt("Sound", 1);
		CheckSoundOnOff();
	}

	public void MusicOn()
	{
		PlayerPrefs.SetInt("Music", 1);
		CheckMusicOnOff();		 
	}

	public void MusicOff()
	{
		PlayerPrefs.SetInt("Music", 0);
		CheckMusicOnOff();
	}

	public void DeleteAll ()
	{
		PlayerPrefs.DeleteAll();	//Delete al player prefs
		//Reset game scene
		Application.LoadLevel(0);
	}

	public void UnlockALL ()
	{
		// 9 is the highest value LevelCompleted can write, and reloading the menu reapplies the
		// unlocks.
		PlayerPrefs.SetInt(1 + "LevelsCompleted", 9);
		PlayerPrefs.SetInt(2 + "LevelsCompleted", 9);
		PlayerPrefs.SetInt(3 + "LevelsCompleted", 9);
		Application.LoadLevel (0);
	}

	public void CheckMusicOnOff ()
	{
		// A missing Music key counts as on and is written as 1; any stored value other than 0 or 1
		// changes nothing.
		if(PlayerPrefs.HasKey("Music"))
		{
			if(PlayerPrefs.GetInt("Music") == 1)
			{
				audio.Play();	//Play music
				panel.musicOnBtn.SetActive(true);
				panel.musicOffBtn.SetActive(false);
			}else if(PlayerPrefs.GetInt("Music") == 0)
			{
				audio.Stop();	//Stop Music
				panel.musicOnBtn.SetActive(false);
				panel.musicOffBtn.SetActive(true);
			}
		}else
		{
			PlayerPrefs.SetInt("Music", 1);
			panel.musicOnBtn.SetActive(true);
			panel.musicOffBtn.SetActive(false);
			audio.Play();
		}
	}

	public void CheckSoundOnOff ()
	{
		if(PlayerPrefs.HasKey("Sound"))
		{
			if(PlayerPrefs.GetInt("Sound") == 1)
			{
				panel.soundOnBtn.SetActive(true);
				panel.soundOffBtn.SetActive(false);
			}else if(PlayerPrefs.GetInt("Sound") == 0)
			{
				panel.soundOnBtn.SetActive(false);
				panel.soundOffBtn.SetActive(true);
			}
		}else
		{
			PlayerPrefs.SetInt("Sound", 1);
			panel.soundOnBtn.SetActive(true);
			panel.soundOffBtn.SetActive(false);
		}
	}

	public void ChangetoTilt ()
	{
		PlayerPrefs.SetInt("Control", 1);
		CheckControl();
	}

	public void ChangetoTouch ()
	{
		PlayerPrefs.SetInt("Control", 0);
		CheckControl();
	}

	void CheckControl ()
	{
		// 0 means touch and 1 means tilt, so a missing key reads as touch. Any other value is
		// reset to touch, and the active choice is tinted green.
		if(PlayerPrefs.GetInt("Control") == 0)
		{
			//Touch Control
			tiltImage.color = Color.white;
			touchImage.color = Color.green;
		}else if(PlayerPrefs.GetInt("Control") == 1)
		{
			//Tilt Control
			tiltImage.color = Color.green;
			touchImage.color = Color.white;
		}else
		{
			PlayerPrefs.SetInt("Control", 0);
			tiltImage.color = Color.white;
			touchImage.color = Color.green;
		}
	}

	public void MoreClick ()
	{
		Application.OpenURL ("https://play.google.com/store/apps/developer?id=ExampleStudio");
	}

	public void GotoControlPanel ()
	{
		currentStatus = MainMenuStatus.isControlPanel;
		EnableDisablePanel(panel.controlPanel);
	}

	public void ErrorSound ()
	{
		// Both clip helpers play only when Sound is exactly 1.
		if(PlayerPrefs.GetInt("Sound") == 1)
		{
			//Error Sound
			audio.PlayOneShot(errorClip);
		}
	}
	public void BtnSound ()
	{
		if(PlayerPrefs.GetInt("Sound") == 1)
		{
			//Bt Press Sound
			audio.PlayOneShot(BtnClip);
		}
	}
}
