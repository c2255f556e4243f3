// Stand-in for UFPS vp_Timer: delayed callbacks on the simulated clock, run from Host.Frame.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class vp_Timer
{
	public delegate void Callback();

	private static List<vp_Timer> timers = new List<vp_Timer>();
	private float due;
	private Callback callback;

	static vp_Timer()
	{
		Host.Frame += Run;
		Host.Resetting += delegate() { timers.Clear(); };
	}

	public static void In(float delay, Callback callback)
	{
		timers.Add(new vp_Timer { due = Time.time + delay, callback = callback });
	}

	// Runs the timers due now, earliest first (ties in the order they were set); timers set by a
	// callback wait at least until the next frame.
	private static void Run()
	{
		float now = Time.time;
		List<vp_Timer> ready = timers.Where(t => t.due <= now).OrderBy(t => t.due).ToList();
		foreach (vp_Timer timer in ready)
		{
			if (timers.Remove(timer))
			{
				timer.callback();
			}
		}
	}
}
