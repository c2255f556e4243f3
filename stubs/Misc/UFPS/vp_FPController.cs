// Stand-in for UFPS vp_FPController: the first-person controller's (de)activation and teleport.
using UnityEngine;

public class vp_FPController : MonoBehaviour
{
	public void ActivateGameObject(bool active)
	{
		gameObject.SetActive(active);
	}

	public void SetPosition(Vector3 position)
	{
		transform.position = position;
	}
}
