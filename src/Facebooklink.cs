/*
 * Button handlers that each open a fixed external web page through Application.OpenURL; no state
 * is kept.
 */
using UnityEngine;

public class Facebooklink : MonoBehaviour {

	//Normal button Canvas UI

	public void fbutton()
	{
		Application.OpenURL("https://web.facebook.com/ExampleStudio");
	}

	public void Ratebutton()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.bus.transport"); 
	}

	public void Morebutton()
	{
		Application.OpenURL("https://play.google.com/store/apps/dev?id=0000000000000000000"); 
	}
}
