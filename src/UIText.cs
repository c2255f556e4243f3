/*
 * A component class with no members; the start scene adds it disabled.
 */
using UnityEngine;

public class UIText : MonoBehaviour {
}
