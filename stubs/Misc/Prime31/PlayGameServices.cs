// Stand-in for Prime31 Play Game Services: sign-in, scores, achievement steps and snapshots kept in memory.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public enum GPGSnapshotConflictPolicy
	{
		MostRecentlyModified
	}

	public class GPGSnapshot
	{
		public byte[] snapshotData;
	}

	public static class GPGManager
	{
		public static event Action<GPGSnapshot> loadSnapshotSucceededEvent;
		public static event Action<string> loadSnapshotFailedEvent;
		public static event Action saveSnapshotSucceededEvent;
		public static event Action<string> saveSnapshotFailedEvent;

		static GPGManager()
		{
			Host.Resetting += delegate()
			{
				loadSnapshotSucceededEvent = null;
				loadSnapshotFailedEvent = null;
				saveSnapshotSucceededEvent = null;
				saveSnapshotFailedEvent = null;
			};
		}

		internal static void LoadSucceeded(GPGSnapshot snapshot)
		{
			if (loadSnapshotSucceededEvent != null) loadSnapshotSucceededEvent(snapshot);
		}

		internal static void LoadFailed(string error)
		{
			if (loadSnapshotFailedEvent != null) loadSnapshotFailedEvent(error);
		}

		internal static void SaveSucceeded()
		{
			if (saveSnapshotSucceededEvent != null) saveSnapshotSucceededEvent();
		}

		internal static void SaveFailed(string error)
		{
			if (saveSnapshotFailedEvent != null) saveSnapshotFailedEvent(error);
		}
	}

	public static class PlayGameServices
	{
		public static bool signedIn;
		public static Dictionary<string, long> scores = new Dictionary<string, long>();
		public static Dictionary<string, int> achievementSteps = new Dictionary<string, int>();
		public static Dictionary<string, byte[]> snapshots = new Dictionary<string, byte[]>();
		private static List<KeyValuePair<float, Action>> pending = new List<KeyValuePair<float, Action>>();

		static PlayGameServices()
		{
			Host.Frame += RunPending;
			Host.Resetting += delegate()
			{
				signedIn = false;
				scores.Clear();
				achievementSteps.Clear();
				snapshots.Clear();
				pending.Clear();
			};
		}

		private static void NextFrame(Action action)
		{
			pending.Add(new KeyValuePair<float, Action>(Time.realtimeSinceStartup, action));
		}

		// Runs what was asked before this frame began; what a handler asks now waits for the next frame.
		private static void RunPending()
		{
			float now = Time.realtimeSinceStartup;
			List<KeyValuePair<float, Action>> due = pending.FindAll(p => p.Key < now);
			pending.RemoveAll(p => p.Key < now);
			foreach (KeyValuePair<float, Action> p in due)
			{
				p.Value();
			}
		}

		public static bool isSignedIn()
		{
			return signedIn;
		}

		/// <summary>
		/// Signs in at once with no prompt, unlike Play Games, which signs in asynchronously.
		/// </summary>
		public static void authenticate()
		{
			signedIn = true;
		}

		public static void submitScore(string leaderboardId, long score, string tag = null)
		{
			long best;
			if (signedIn && (!scores.TryGetValue(leaderboardId, out best) || score > best))
			{
				scores[leaderboardId] = score;
			}
		}

		/// <summary>
		/// Steps grow without limit in this stub, while Play Games stops an incremental achievement
		/// at its total steps.
		/// </summary>
		public static void incrementAchievement(string achievementId, int steps)
		{
			int current;
			if (signedIn)
			{
				achievementSteps.TryGetValue(achievementId, out current);
				achievementSteps[achievementId] = current + steps;
			}
		}

		public static void loadSnapshot(string name)
		{
			byte[] data;
			if (!signedIn)
			{
				NextFrame(() => GPGManager.LoadFailed("not signed in"));
			}
			else if (!snapshots.TryGetValue(name, out data))
			{
				NextFrame(() => GPGManager.LoadFailed("no snapshot named " + name));
			}
			else
			{
				GPGSnapshot snapshot = new GPGSnapshot { snapshotData = (byte[])data.Clone() };
				NextFrame(() => GPGManager.LoadSucceeded(snapshot));
			}
		}

		public static void saveSnapshot(string name, bool createIfMissing, byte[] data, string description, GPGSnapshotConflictPolicy policy)
		{
			if (!signedIn)
			{
				NextFrame(() => GPGManager.SaveFailed("not signed in"));
			}
			else if (!createIfMissing && !snapshots.ContainsKey(name))
			{
				NextFrame(() => GPGManager.SaveFailed("no snapshot named " + name));
			}
			else
			{
				snapshots[name] = (byte[])data.Clone();
				NextFrame(GPGManager.SaveSucceeded);
			}
		}

		/// <summary>
		/// Prints the stored steps instead of opening the Play Games achievements screen.
		/// </summary>
		public static void showAchievements()
		{
			Console.WriteLine("[PlayGameServices] achievements: " + string.Join(", ", achievementSteps));
		}

		public static void showLeaderboards()
		{
			Console.WriteLine("[PlayGameServices] leaderboards: " + string.Join(", ", scores));
		}
	}
}
