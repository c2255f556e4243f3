/*
 * Downloads an update-notes text when the component starts and shows it in a label. The URL is
 * picked by the system language, and the request's error message is shown in place of the text if
 * the download fails.
 */
using UnityEngine;
using System.Collections;

public class MoreUpdateList : MonoBehaviour 
{
	public UILabel updateListLabel;

	public string urlRus = "https://files.example/PropHunt/UpdatesRus.txt";
	public string urlEng = "https://files.example/PropHunt/UpdatesEng.txt";
	
	private void Start()
	{
		StartCoroutine("GetUpdateList");
	}
	
	private IEnumerator GetUpdateList()
	{	
		string url = string.Empty;
		
		// Only a Russian system language selects urlRus; every other language falls back to
		// urlEng.
		if (Application.systemLanguage == SystemLanguage.Russian)
		{
			url = urlRus;
		}
		else
		{
			url = urlEng;
		}
	
		WWW www = new WWW(url);
		
		yield return www;
		
		if (!string.IsNullOrEmpty(www.error))
		{
			updateListLabel.text = www.error;
		}
		else
		{
			updateListLabel.text = www.text;
		}
	}
}
