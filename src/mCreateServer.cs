using UnityEngine;


public class mCreateServer : MonoBehaviour 
{	
	// For set a name room.
	public UIInput serverName;
	
	// Maximum players in room.
	public int maxPlayers;
	
	// For visual.
	public UILabel maxPlayersLabel;
	
	public static mCreateServer instance;
	
	private void Start()
	{
		instance = this;
		
		// Start serer name.
		serverName.value = "Room " + Random.Range(0, 999);
	}
	
	// If user write one name, we check this name where aren't server with this name. Also check bad words.
	public void OnSubmitServerName()
	{
		string newName = serverName.value;
		
		RoomInfo[] rooms = PhotonNetwork.GetRoomList();
		
		// If the name matches an existing room, it is replaced with a random one. The new name is
		// not checked again.
		for (int i = 0; i < rooms.Length; i++)
		{
			if (rooms[i].name == newName)
			{
				serverName.value = "Room " + Random.Range(0, 999);
				break;
			}
		}
		
		// An empty submitted name is also replaced.
		if (string.IsNullOrEmpty(newName))
		{
			serverName.value = "Room " + Random.Range(0, 999);
		}
		
		// Bad-word filtering runs last, so it applies to whichever name was finally chosen.
		serverName.value = BadWordSystem.Replace(serverName.value);
	}
	
	// Set maximum players in room.
	public void SetMaxPlayers()
	{
		// UIProgressBar.current is set only inside the slider's change callback; called from
		// anywhere else, this does nothing.
		if (UIProgressBar.current != null)
		{
			float currentProgressBarValue = UIProgressBar.current.value;
			
			int newValue = 0;
			
			// The slider snaps to steps. Exactly 0 means 4 players, and each band picks the step
			// near it. A value that falls in no band, including gaps such as 0.2 or 0.75, gives
			// 16.
			if (currentProgressBarValue != 0)
			{
				if (currentProgressBarValue < 0.17f && currentProgressBarValue > 0.16f) // 6
				{
					newValue = 6;
				}
				else if (currentProgressBarValue < 0.4f && currentProgressBarValue > 0.3f) // 8
				{
					newValue = 8;
				}
				else if (currentProgressBarValue < 0.6 && currentProgressBarValue > 0.49f) // 10
				{
					newValue = 10;
				}
				else if (currentProgressBarValue < 0.7 && currentProgressBarValue > 0.6f) // 12
				{
					newValue = 12;
				}
				else if (currentProgressBarValue < 0.9 && currentProgressBarValue > 0.8f) // 14
				{
					newValue = 14;
				}
				else // 16
				{
					newValue = 16;
				}
			}
			else
			{
				newValue = 4;
			}
			
			maxPlayersLabel.text = newValue.ToString();
			maxPlayers = newValue;
		}
	}
}
