/*
 * Holds a prop's name and default rotation as inspector data, with no behaviour.
 */
using UnityEngine;

public class PropScene : MonoBehaviour {
	public string nameProp;
	public Vector3 defaultRotation;
}
