/*
 * On each StartRound event, the master client gives each scene prop roughly a 20% chance of being
 * hidden. Every client then sets its own copies to match the result.
 */
using UnityEngine;
using UnionAssets.FLE;

public class RoundPropsSetActive : Photon.MonoBehaviour
{
	public GameObject[] props;
	public int maxDisableProps;

	void Start ()
	{
		props = ScenePropsList.instance.props;
		maxDisableProps = ScenePropsList.instance.maxDisableProps;
		DispatcherSystem.AddEventListener ("StartRound", OnRandom);
	}

	void OnRandom ()
	{
		if (PhotonNetwork.isMasterClient) {
			int[] rand = new int[props.Length];

			for (int i = 0; i < props.Length; i++) {
				if (Random.value > 0.8f) {
					rand [i] = 1;
				}
				else {
					rand [i] = 0;
				}
			}

			photonView.RPC ("OnSetProps", PhotonTargets.All, rand);
		}
	}

	[RPC]
	void OnSetProps (int[] rand)
	{
		if (rand == null || props == null) {
			return;
		}

		// Only indices present in both arrays are applied, so differing array lengths skip the
		// extra entries instead of throwing.
		int count = Mathf.Min (rand.Length, props.Length);

		for (int i = 0; i < count; i++) {
			if (props [i] == null) {
				continue;
			}

			if (rand [i] == 1) {
				props [i].SetActive (false);
			}
			else {
				props [i].SetActive (true);
			}
		}
	}
}
