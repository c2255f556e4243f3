// Stand-in for CodeStage Anti-Cheat Toolkit: SpeedHackDetector compares game time with the real clock each real second.
using UnityEngine;

namespace CodeStage.AntiCheat.Detectors
{
	public static class SpeedHackDetector
	{
		private static System.Action callback;
		private static float realStart;
		private static float gameStart;

		static SpeedHackDetector()
		{
			Host.Frame += Check;
			Host.Resetting += delegate() { callback = null; };
		}

		public static void StartDetection(System.Action onDetected)
		{
			callback = onDetected;
			realStart = Time.realtimeSinceStartup;
			gameStart = Time.time;
		}

		private static void Check()
		{
			if (callback == null)
			{
				return;
			}
			float real = Time.realtimeSinceStartup - realStart;
			if (real < 1f)
			{
				return;
			}
			float game = Time.time - gameStart;
			realStart = Time.realtimeSinceStartup;
			gameStart = Time.time;
			if (System.Math.Abs(game - real) > 0.2f * real)
			{
				System.Action detected = callback;
				callback = null;
				detected();
			}
		}
	}
}
