/*
 * Holds the scene's prop objects and a limit, reached through a static instance.
 */
using UnityEngine;

public class ScenePropsList : MonoBehaviour
{
	public GameObject[] props;
	public int maxDisableProps;
	public static ScenePropsList instance;

	void Awake ()
	{
		instance = this;
	}
}
