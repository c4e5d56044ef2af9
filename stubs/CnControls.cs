// Stand-in for CnControls, the on-screen stick and buttons: they read the engine's Input, which the host feeds.
using UnityEngine;

namespace CnControls
{
	public static class CnInputManager
	{
		public static bool GetButton (string name) => Input.GetButton(name);
		public static float GetAxis (string name) => Input.GetAxis(name);
	}

	public class SimpleButton : Component
	{
	}
}
