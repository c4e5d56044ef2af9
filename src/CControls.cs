/*
 * Forwards CnControls input to the controler component on the same object every frame: the Jump
 * button becomes a press or release, and the horizontal axis becomes steering.
 */
using UnityEngine;
using CnControls;

public class CControls : MonoBehaviour 
{
	public controler changeControls;
	public GameObject gearUp, gearDown;
	public SimpleButton accControl;

	void OnEnable ()
	{
		changeControls = GetComponent<controler>();
	}

	void Update ()
	{
		if(CnInputManager.GetButton("Jump"))
		{
			changeControls.PointerDown ();
		}
		else
		{
			changeControls.PointerUp();
		}
		changeControls.SteerPointerDown (CnInputManager.GetAxis("Horizontal"));
	}

	public void GearUpDown ()
	{
		// Toggles between forward (1) and reverse (-1). Any value below 1, including 0, switches
		// to 1, and the two gear icons mirror the new state.
		if(changeControls.gearVal < 1)
		{
			changeControls.gearVal = 1;
			gearUp.SetActive (true);
			gearDown.SetActive (false);
		}
		else
		{
			changeControls.gearVal = -1;
			gearUp.SetActive (false);
			gearDown.SetActive (true);
		}
	}
}
