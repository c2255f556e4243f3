using UnityEngine;

public class ServerInfo : MonoBehaviour
{
	// Спрайт фона.
	public UISprite background;
	// Сервер полон, если условие сработает, меняем цвет.
	public Color roomIsFullColor;
	
	// Названия карты.
	public UILabel mapName;
	// Имя комнаты.
	public UILabel serverName;
	// Количество игроков.
	public UILabel maxPlayers;
	
	// Информация комнаты.
	public RoomInfo roomInfo;
	
	// Тоже самое.
	private bool roomIsFull;
	
	// При входе на сервер вставляет информацию о комнаты в объект.
	public void SetServerInfo(RoomInfo room)
	{
		// Запрашеваем инфу.
		roomInfo = room;
		
		// Меняем название карты.
		mapName.text = RoomCustomPropertiesStatic.GetMapName(roomInfo);
		
		// Получаем имя сервера.
		serverName.text = room.name;
		
		// Количество игроков на сервере.
		maxPlayers.text = room.playerCount + "/" + room.maxPlayers;
		
		// Если игроков на сервере максимальное количество, меняем в true переменную и на цвет.
		if (room.playerCount == room.maxPlayers)
		{
			background.color = roomIsFullColor;
			roomIsFull = true;
		}
	}
	
	// Вызывается при нажатии на метку.
	private void OnClick()
	{
		if (!roomIsFull)
		{
			// Checks again on click because the room may have filled since the label was built.
			// The RoomInfo is the copy kept from list creation.
			if (roomInfo.playerCount == roomInfo.maxPlayers)
			{
				background.color = roomIsFullColor;
				roomIsFull = true;
				
				return;
			}
		
			MenuSystem.instance.StartJoinServer(roomInfo);
		}
	}
}
