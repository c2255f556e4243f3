/*
 * Counts down round time, 600 seconds by default. At zero it shows a status line, adds 5 stored
 * coins, restarts the countdown and posts the coin total when signed in.
 */
using UnityEngine;
using Prime31;
using CodeStage.AntiCheat.ObscuredTypes;

public class MoneySystem : MonoBehaviour
{
	public RoundSystem roundSystem;
	private ObscuredFloat startTime;
	public ObscuredFloat time = 600;

	void Start ()
	{
		startTime = time;
	}
	
	void Update ()
	{
		if (roundSystem.roundState == RoundSystem.RoundState.PlayRound) {
			// Time only drains during PlayRound, so other states keep the remainder.
			time -= Time.deltaTime;

			if (time <= 0) {
				roundSystem.OnSendStatusLine (Localization.Get ("10Coins"), true, string.Empty);
				time = startTime;
				ObscuredPrefs.SetInt ("Coins", ObscuredPrefs.GetInt ("Coins") + 5);

				if (PlayGameServices.isSignedIn ()) {
					PlayGameServices.submitScore ("LEADERBOARD_COINS_ID", ObscuredPrefs.GetInt ("Coins"), string.Empty);
				}
			}
		}
	}
}
