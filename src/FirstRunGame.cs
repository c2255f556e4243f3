/*
 * Unity component with no behavior of its own, holding two GameObject references and a UIInput set
 * in the Inspector.
 */
using UnityEngine;
using ProCore.NetworkCore;
using ProCore.LevelEditorCore;
using ProCore;
using UnityEngine.SocialPlatforms;

public class FirstRunGame : MonoBehaviour {
    public GameObject connectGooglePlay;
    public GameObject selectNick;
    [Header ("Select Nick")]
    public UIInput inputLabel;
}
