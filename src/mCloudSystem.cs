using UnityEngine;


using System;

using System.Text;

public class mCloudSystem : MonoBehaviour 
{
	// Save and load event subscribe.
	private void OnEnable()
	{
		// Subscribes while enabled and unsubscribes in OnDisable, so a disabled or destroyed
		// object never receives snapshot callbacks.
		Prime31.GPGManager.loadSnapshotSucceededEvent += loadSnapshotSucceededEvent;
		Prime31.GPGManager.loadSnapshotFailedEvent += loadSnapshotFailedEvent;
		Prime31.GPGManager.saveSnapshotSucceededEvent += saveSnapshotSucceededEvent;
		Prime31.GPGManager.saveSnapshotFailedEvent += saveSnapshotFailedEvent;
	}
	
	// Save and load event unsubscribe.
	private void OnDisable()
	{
		Prime31.GPGManager.loadSnapshotSucceededEvent -= loadSnapshotSucceededEvent;
		Prime31.GPGManager.loadSnapshotFailedEvent -= loadSnapshotFailedEvent;
		Prime31.GPGManager.saveSnapshotSucceededEvent -= saveSnapshotSucceededEvent;
		Prime31.GPGManager.saveSnapshotFailedEvent -= saveSnapshotFailedEvent;
	}

	// If press one cloud button, call show panel and player can save data.
	public void OnCloudClick()
	{
		// The first click only starts sign-in; the panel opens on a later click once signed in.
		if (Prime31.PlayGameServices.isSignedIn())
		{
			mPanelSystem.Show("Cloud");
		}
		else
		{
			Prime31.PlayGameServices.authenticate();
		}
	}
	
	// In cloud panel if player would like load data, he press one button.	
	public void OnLoadData()
	{
		mSimpleLabel.ShowLabel(Localization.Get("Loading..."));
		
		// Saving and loading must use the same snapshot name, "PropHuntPortable".
		Prime31.PlayGameServices.loadSnapshot("PropHuntPortable");
	}

	// In cloud panel if player would like save data, he press one button.	
	public void OnSaveData()
	{
		Boomlagoon.JSON.JSONObject newObject = new Boomlagoon.JSON.JSONObject();
		
		// One of scripts in my game projects time save.
		newObject.Add("TimeSave", DateTime.Now.ToString("MM/dd/yyyy H:mm:ss"));
		
		// All json values keep hunter skills.
		newObject.Add("Coins", CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("Coins", 0));
		
		newObject.Add("Kills", CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("Kills", 0));
		
		newObject.Add("HealthSkillHunter", CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("HealthSkillHunter", 0));
		
		newObject.Add("SpeedSkillHunter", CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("SpeedSkillHunter", 0));
		
		newObject.Add("JumpSkillHunter", CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("JumpSkillHunter", 0));
		
		newObject.Add("DamageSkillHunter", CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("DamageSkillHunter", 0));
		
		newObject.Add("SelectSkin", CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("SelectSkin", 0));
		
		// Skins are numbered 1 to 12; the upper bound of 13 is exclusive.
		for (int i = 1; i < 13; i++)
		{
			newObject.Add("BuySkin" + i.ToString(), CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("BuySkin" + i.ToString(), false));
		}
		
		// All json values keep props skills.
		newObject.Add("HealthSkillProps", CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("HealthSkillProps", 0));
		
		newObject.Add("SpeedSkillProps", CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("SpeedSkillProps", 0));
		
		newObject.Add("JumpSkillProps", CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("JumpSkillProps", 0));
		
		// Create json file.
		string file = newObject.ToString();
		
		// Encoding json file.
		UTF8Encoding encoding = new UTF8Encoding();
            	
		// Saved as UTF-8, while loading decodes with Encoding.Default; the two agree only when
		// Default is UTF-8 or the text is ASCII.
		byte[] data = encoding.GetBytes(file);
		
		// Save this file to google drive.
		Prime31.PlayGameServices.saveSnapshot("PropHuntPortable", true, data, string.Empty, Prime31.GPGSnapshotConflictPolicy.MostRecentlyModified);
	}
	
	// If callback load show successful, read json and set values.
	private void loadSnapshotSucceededEvent(Prime31.GPGSnapshot snapshot)
	{
		mSimpleLabel.HideLabel("Account");
		
		// An empty snapshot skips restoring and leaves the local progress as it is.
		string s = System.Text.Encoding.Default.GetString(snapshot.snapshotData);
		print(s);
		
		if (!string.IsNullOrEmpty(s))
		{
			Boomlagoon.JSON.JSONObject json = Boomlagoon.JSON.JSONObject.Parse(s);
			
			if (json != null)
			{
				// Casting to int truncates; the saved values are whole numbers, so nothing is
				// lost.
				CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("Coins", (int)json.GetNumber("Coins"));
				
				CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("Kills", (int)json.GetNumber("Kills"));
				
				CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("HealthSkillHunter", (int)json.GetNumber("HealthSkillHunter"));
				
				CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("SpeedSkillHunter", (int)json.GetNumber("SpeedSkillHunter"));
				
				CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("JumpSkillHunter", (int)json.GetNumber("JumpSkillHunter"));
				
				CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("DamageSkillHunter", (int)json.GetNumber("DamageSkillHunter"));
				
				CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("SelectSkin", (int)json.GetNumber("SelectSkin"));
			
				for (int i = 1; i < 13; i++)
				{
					// because old version of file load will be crash, proverka if this know.
					if (json.ContainsKey("BuySkin" + i.ToString())) 
					{
						CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("BuySkin" + i.ToString(), json.GetBoolean("BuySkin" + i.ToString()));
					}
				}
				
				CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("HealthSkillProps", (int)json.GetNumber("HealthSkillProps"));
				
				CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("SpeedSkillProps", (int)json.GetNumber("SpeedSkillProps"));
				
				CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("JumpSkillProps", (int)json.GetNumber("JumpSkillProps"));
				
				// The account and coins labels show what was loaded.
				DispatcherSystem.Dispatch("AccountPanel");
				DispatcherSystem.Dispatch("UpdateCoinsLabel");
			}
		}
	}

	// If load error, player write this error message.
	private void loadSnapshotFailedEvent(string error)
	{
		// The error stays on the "Account" label for 2 seconds.
		mSimpleLabel.ShowLabel("Error: " + error, 2, "Account");
	}
	
	// If callback save show successful, hide label about save.
	private void saveSnapshotSucceededEvent()	
	{
		mSimpleLabel.HideLabel("Account");
	}
	
	// If save error, player write this error message.	
	private void saveSnapshotFailedEvent(string error)
	{
		mSimpleLabel.ShowLabel("Error: " + error, 2, "Account");
	}
}
