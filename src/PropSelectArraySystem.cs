/*
 * Holds a scene-wide table of props, each with a name, object and damage vector, reachable through
 * the static instance.
 */
using UnityEngine;

public class PropSelectArraySystem : MonoBehaviour
{
	[System.Serializable]
	public class PropClass
	{
		public string name;
		public GameObject prop;
		public Vector2 damage;
	}

	public static PropSelectArraySystem instance;
	public System.Collections.Generic.List<PropClass> propArray = new System.Collections.Generic.List<PropClass> ();

	void Awake ()
	{
		instance = this;
	}

	public int GetProp (string name)
	{
		for (int i = 0; i < propArray.Count; i++) {
			if (propArray [i].name == name) {
				return i;
			}
		}

		// A result of -1 means no prop has that name. With duplicate names, the first index wins.
		return -1;
	}

	public string GetRandomName ()
	{
		return propArray [Random.Range (0, propArray.Count)].name;
	}
}
