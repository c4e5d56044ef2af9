// Stand-in for HOTween (Holoville.HOTween), the tween engine that moves the traffic: it only pauses and
// plays all tweens, and prints a change.
using System;

namespace Holoville.HOTween
{
	public static class HOTween
	{
		public static bool paused;

		public static void Pause () => Set(true);
		public static void Play () => Set(false);

		static void Set (bool pause)
		{
			if (pause != paused)
			{
				Console.WriteLine(pause ? "Traffic paused" : "Traffic playing");
			}
			paused = pause;
		}
	}
}
