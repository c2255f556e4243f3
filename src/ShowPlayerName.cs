/*
 * Every 0.1 s, casts a ray up to 50 units from the centre of the camera and writes the hit
 * player's name into NGUIRoundSystem's shared label, clearing it on a miss. Hunters and spectators
 * see names only for colliders tagged "Player", while props also see "Player Prop". Start needs
 * NGUIRoundSystem.instance, which that class sets in Awake.
 */
using UnityEngine;

public class ShowPlayerName : MonoBehaviour
{
#region Variables
	/// <summary>
	/// Player
	/// </summary>
	public PlayerEnum player;
	public enum PlayerEnum
	{
		Hunter,
		Prop,
		Spectate
	}
	public Camera cam;

#region Private
	/// <summary>
	/// UILabel
	/// </summary>
	private UILabel label;
	/// <summary>
	/// Player name
	/// </summary>
	private string playerName;
	/// <summary>
	/// Time until the next raycast, reset to 0.1 s after each cast.
	/// </summary>
	private float timer = 0.1f;
	#endregion
	#endregion

#region MonoBehaviour Functions
	void Start()
	{
		// Find UILabel
		label = NGUIRoundSystem.instance.playerNameLabel;
		// My player name
		playerName = PhotonNetwork.player.name;
	}

	void Update()
	{
		timer -= Time.deltaTime;

		if(timer < 0)
		{
			timer = 0.1f;

			Ray ray = cam.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));


			RaycastHit hit;
			if(Physics.Raycast(ray, out hit, 50))
			{
				if(player == PlayerEnum.Hunter || player == PlayerEnum.Spectate)
				{
					if(hit.collider.CompareTag("Player"))
					{
						// The name is taken from the root object of the hit, so player roots must
						// carry the player's name. When the local player's own name is hit, the
						// label keeps its previous text.
						string otherP = hit.transform.root.name;

						if(otherP != playerName)
						{
							label.text = otherP;
						}
					}
					else
					{
						label.text = string.Empty;
					}
				}
				else if(player == PlayerEnum.Prop)
				{
					if(hit.collider.CompareTag("Player Prop") || hit.collider.CompareTag("Player"))
					{
						string otherP = hit.transform.root.name;

						if(otherP != playerName)
						{
							label.text = otherP;
						}
					}
					else
					{
						label.text = string.Empty;
					}
				}
			}
			else
			{
				label.text = string.Empty;
			}
		}
	}
#endregion
}
