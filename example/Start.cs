// The start scene (build index 0: the consent and permission checks) and the Logo splash that goes on to the menu.
using UnityEngine;

public static partial class Game
{
	static void BuildStart()
	{
		GameObject root = Make("Start");
		root.AddComponent<SceneRoot>();
		Keep("AdSystem", typeof(AdSystem));
		root.AddComponent<GDPR>().countries = (TextAsset)Resources.Load("countries");
		root.AddComponent<UIText>().enabled = false;
		root.AddComponent<AndroidPermissions>();
	}

	static void BuildLogo()
	{
		GameObject root = Make("Logo");
		root.AddComponent<SceneRoot>();
		root.AddComponent<UILabel>().text = "Logo";
		root.AddComponent<Splash>();
	}
}

// Shows the logo for a second, then loads the menu.
public class Splash : MonoBehaviour
{
	void Start()
	{
		Invoke("Next", 1);
	}

	void Next()
	{
		Application.LoadLevel(1);
	}
}
