using UnityEngine;

public class StatisticsPlayerInfo : MonoBehaviour
{
	#region Variables
	/// <summary>
	/// Name.
	/// </summary>
	public UILabel playerName;
	/// <summary>
	/// Deaths.
	/// </summary>
	public UILabel deaths;
	/// <summary>
	/// Ping.
	/// </summary>
	public UILabel ping;
	#endregion

	#region Member Functions
	/// <summary>
	/// Ons the set player.
	/// </summary>
	/// <param name="player">Player.</param>
	public void OnSet(PhotonPlayer player)
	{
		playerName.text = player.name;
		deaths.text = PlayerCustomPropertiesStatic.GetDeaths(player).ToString();
		ping.text = PlayerCustomPropertiesStatic.GetPing(player).ToString();
	}
#endregion
}
