/*
 * Each frame, reads keys, buttons and Unity axes, and passes each reading to qInput under a
 * binding name taken from the inputs and axes lists. The static SetKey and SetAxis create a
 * persistent instance on first use, then add a binding or retarget an existing one with the same
 * name. On Android, key and Unity-axis reads are skipped.
 */
using UnityEngine;
using System.Collections.Generic;

public class qInputSettings : MonoBehaviour {

	bool isMobile;
	bool isGamePad;

	static qInputSettings instance;

	[System.Serializable ]
	public class InputClass{
		public string name;
		public KeyCode key;
		[Header("Joystick Settings")]
		public string button;
	}

	[System.Serializable ]
	public class AxesClass{
		public string name;
		public string axis;
		[Header("Joystick Settings")]
		public string negativeButton;
		public string positiveButton;
		public float value;
		public float valueTo;
		public float sensetivity = 0.25f;
	}

	public List<InputClass> inputs = new List<InputClass>();
	public List<AxesClass> axes = new List<AxesClass>();
	List<string> gamepadManager = new List<string>();

	void Awake(){
		// Any later Awake replaces this reference, so the static setters act on the newest
		// instance.
		instance = this;
		DontDestroyOnLoad(gameObject);

		if(Application.platform == RuntimePlatform.Android){
			isMobile = true;
		}
	}

	void Update () {

		for (int i = 0; i < inputs.Count; i++) {

			if(!isMobile){
				if(Input.GetKey(inputs[i].key)){
					qInput.SetKey(inputs[i].name);
				}
				if(Input.GetKeyUp(inputs[i].key)){
					qInput.SetKeyUp(inputs[i].name);
				}
			}

			if (isGamePad) {
				if( Input.GetButton(inputs[i].button) ){
					qInput.SetKey( inputs[i].name );
				}

				if( Input.GetButtonUp(inputs[i].button) ){
					qInput.SetKeyUp( inputs[i].name );
				}
			}
		}

		for (int i = 0; i < axes.Count; i++) {
			if(!isMobile){
				qInput.SetAxis(axes[i].name , Input.GetAxis(axes[i].axis));
			}

			if(isGamePad){
				// Pressing both buttons or neither gives a target of 0.
				if(Input.GetButton(axes[i].negativeButton) && !Input.GetButton(axes[i].positiveButton)){
					axes[i].valueTo = -1;
				}else if(!Input.GetButton(axes[i].negativeButton) && Input.GetButton(axes[i].positiveButton)){
					axes[i].valueTo = 1;
				}else{
					axes[i].valueTo = 0;
				}

				// Moves value toward valueTo by at most sensetivity per frame: with 0.25, going
				// from 0 to 1 takes four frames.
				axes[i].value = Mathf.MoveTowards(axes[i].value , axes[i].valueTo , axes[i].sensetivity);

				qInput.SetAxis(axes[i].name , axes[i].value);
			}
		}
	
	}

	static void CreateObject(){
		if (instance == null) {
			// AddComponent runs Awake right away on this new active object, so instance is set
			// before the caller uses it.
			GameObject g = new GameObject("qInputSettings");
			g.AddComponent<qInputSettings>();
		}
	}

	/// <summary>
	/// Returns the first matching index, or -1, which SetKey treats as a new binding.
	/// </summary>
	int FindKey(string name){

		for (int i = 0; i < inputs.Count; i++) {
			if(inputs[i].name == name){
				return i;
			}
		}

		return -1;
	}

	int FindAxes(string name){
		
		for (int i = 0; i < axes.Count; i++) {
			if(axes[i].name == name){
				return i;
			}
		}
		
		return -1;
	}
	
	public static void SetKey(string name , KeyCode key){

		CreateObject ();

		int c = instance.FindKey (name);

		if (c == -1) {
			InputClass g = new InputClass();
			g.key = key;
			g.name = name;
			instance.inputs.Add(g);
		}else{
			instance.inputs[c].key = key;
		}
	}

	public static void SetAxis(string name , string axis){

		CreateObject ();

		int c = instance.FindAxes (name);
		
		if (c == -1) {
			AxesClass g = new AxesClass();
			g.name = name;
			g.axis = axis;
			instance.axes.Add(g);
		}else{
			instance.axes[c].axis = axis;
		}
	}
}
