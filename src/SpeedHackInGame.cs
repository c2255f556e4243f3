/*
 * On a detected speed hack, queues a menu message and exits through PauseSystem.
 */
using UnityEngine;
using CodeStage.AntiCheat.Detectors;

public class SpeedHackInGame : MonoBehaviour
{
	void Start ()
	{
		SpeedHackDetector.StartDetection (SpeedHack);
	}
	
	void SpeedHack ()
	{
		SendMessageToMenu.SendMessage ("Speed Hack");
		PauseSystem.instance.OnExit ();
	}
}
