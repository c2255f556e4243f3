/*
 * Survives a scene load. On the load with index -1 it spawns the game UI, has the master client
 * create the shared GameSystem, and then destroys itself.
 */
using UnityEngine;

public class LevelWasLoaded : MonoBehaviour
{
	void Start ()
	{
		DontDestroyOnLoad (gameObject);
	}

	void OnLevelWasLoaded (int i)
	{
		if (i == -1) {
			Instantiate (Resources.Load ("UI/UI Root Game", typeof(GameObject)), Vector3.zero, Quaternion.identity);

			if (PhotonNetwork.isMasterClient) {
				PhotonNetwork.InstantiateSceneObject ("GameSystem", Vector3.zero, Quaternion.identity, 0, null);
			}

			Destroy (gameObject);
		}
  	}
}
