using UnityEngine;

using System.Collections;

public class mUpdateList : MonoBehaviour 
{
	// Метка вывода текста.
	public UILabel label;
	
	// If this true label download string from server.
	public bool downloadText;
	
	// Language which will be writed to label.
	private string language;

	private void OnEnable()
	{
		// The text is reloaded only when the language changed since the last successful download.
		// Local text never sets language, so it reloads on every enable.
		if (Localization.language != language)
		{
			label.text = Localization.Get("Loading...");
			
			if (downloadText)
			{
				StartCoroutine("GetUpdateList");
			}
			else
			{
				GetTextList();
			}
		}
	}
	
	// Получает мои текстовые файлы.
	private void GetTextList()
	{
		// В данный момент поддерживается только русский и английски языка.
		if (Localization.language == "Russia")
		{
			// Resources.Load returns null if the asset is missing, and reading text then throws.
			TextAsset textAsset = (TextAsset)Resources.Load("UpdatesRus");
			
			label.text = textAsset.text;
		}
		else
		{
			TextAsset textAsset = (TextAsset)Resources.Load("UpdatesEng");
			
			label.text = textAsset.text;
		}
	}
	
	// Получает новостной список.
	private IEnumerator GetUpdateList()
	{	
		string url = string.Empty;
		
		// В данный момент поддерживается только русский и английски языка.
		if (Localization.language == "Russia")
		{
			url = URLStorage.updateRus;
		}
		else
		{
			url = URLStorage.updateEng;
		}
	
		WWW www = new WWW(url);
		
		yield return www;
		
		if (!string.IsNullOrEmpty(www.error))
		{
			label.text = www.error;
		}
		else
		{
			label.text = www.text;
			
			// The language is recorded only on success, so an error is retried on the next enable.
			language = Localization.language;
		}
	}
}
