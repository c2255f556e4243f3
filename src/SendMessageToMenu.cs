/*
 * Carries a message across a scene load. SendMessage creates a persistent object on demand and
 * stores the text. Once scene 1 loads, the text is shown as a menu label for 3 seconds, after a
 * 0.3-second delay.
 */
using UnityEngine;
using Sett;

public class SendMessageToMenu : MonoBehaviour
{
	bool isSendMessageText;
	string sendMessageText;
	static SendMessageToMenu instance;

	void Awake ()
	{
		instance = this;
		DontDestroyOnLoad (gameObject);
	}

	static void CreateObject ()
	{
		if (instance == null) {
			GameObject go = new GameObject ("SendMessageToMenu");
			go.AddComponent<SendMessageToMenu> ();
		}
	}

	public static void SendMessage (string text)
	{
		CreateObject ();
		instance.isSendMessageText = true;
		instance.sendMessageText = text;
	}

	void OnLevelWasLoaded (int i)
	{
		if (i == 1) {
			if (isSendMessageText) {
				Invoke ("SendMessageData", 0.3f);
			}
		}
	}

	void SendMessageData ()
	{
		mSimpleLabel.ShowLabel (sendMessageText, 3f, "Menu");
		isSendMessageText = false;
	}
}
