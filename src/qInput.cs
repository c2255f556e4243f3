/*
 * Name-keyed registry of virtual buttons and axes that callers write into and read back much like
 * Unity's Input. Setters record raw state, and Update turns changes in pressed into one-update
 * pressDown and pressUp edges. Every static call first makes sure the single persistent instance
 * exists, so no setup order is needed, and reading a name never set returns false or zero.
 */
using System.Collections.Generic;
using UnityEngine;

public class qInput : MonoBehaviour {
	[System.Serializable]
	public class InputClass {
		public string name;
		public bool pressDown;
		public bool pressed;
		public bool pressing;
		public bool pressUp;
	}

	[System.Serializable]
	public class AxesClass {
		public string name;
		public float value;
	}

	static bool isCreateObject;
	static qInput instance;

	List<AxesClass> axes = new List<AxesClass> ();
	List<InputClass> inputs = new List<InputClass> ();

	void Awake () {
		instance = this;
		DontDestroyOnLoad (gameObject);
	}

	/// <summary>
	/// Edge detection: pressing holds the pressed value seen last update, so a rise sets pressDown
	/// and a fall sets pressUp; both are cleared first, so after SetKey one Update reports
	/// pressDown and the next clears it.
	/// </summary>
	void Update () {
		for(int i = 0; i < inputs.Count; i++) {
			inputs[i].pressDown = false;
			inputs[i].pressUp = false;

			if(inputs[i].pressed) {
				if (!inputs[i].pressing) {
					inputs[i].pressing = true;
					inputs[i].pressDown = true;
				}
			} else {
				if (inputs[i].pressing) {
					inputs[i].pressing = false;
					inputs[i].pressUp = true;
				}
			}
		}
	}

	static void CreateObject () {
		if (!isCreateObject) {
			GameObject go = new GameObject ("qInput");
			// AddComponent runs Awake at once, so instance is set before the caller uses it on the
			// next line.
			go.AddComponent<qInput> ();
			isCreateObject = true;

			if (Application.platform != RuntimePlatform.Android) {
				qInputSetDefault.SetDefault ();
			}
		}
	}

	/// <summary>
	/// Linear search by exact name; the first match wins and -1 means the name has never been set.
	/// </summary>
	int FindInput (string name) {
		for (int i = 0; i < inputs.Count; i++) {
			if (inputs[i].name == name) {
				return i;
			}
		}
		return -1;
	}

	int FindAxes (string name) {
		for (int i = 0; i < axes.Count; i++) {
			if (axes[i].name == name) {
				return i;
			}
		}
		return -1;
	}

	public static void SetKeyDown (string name) {
		CreateObject ();

		int index = instance.FindInput (name);
		if(index == -1) {
			InputClass newInput = new InputClass();
			newInput.name = name;
			newInput.pressDown = true;
			instance.inputs.Add(newInput);
		} else {
			instance.inputs[index].pressDown = true;
		}
	}

	public static void SetKey (string name) {
		CreateObject ();

		int index = instance.FindInput (name);
		if(index == -1) {
			InputClass newInput = new InputClass();
			newInput.name = name;
			newInput.pressed = true;
			instance.inputs.Add(newInput);
		} else {
			instance.inputs[index].pressed = true;
		}
	}

	public static void SetKeyUp (string name) {
		CreateObject ();

		int index = instance.FindInput (name);
		if(index == -1) {
			InputClass newInput = new InputClass();
			newInput.name = name;
			newInput.pressUp = true;
			instance.inputs.Add(newInput);
		} else {
			// For a known key only pressed is cleared, and the next Update raises pressUp; a key
			// seen for the first time gets pressUp directly instead.
			instance.inputs[index].pressed = false;
		}
	}

	public static void SetAxis (string name, float value) {
		CreateObject ();

		int index = instance.FindAxes (name);
		if(index == -1) {
			AxesClass newAxes = new AxesClass();
			newAxes.name = name;
			newAxes.value = value;
			instance.axes.Add(newAxes);
		} else {
			instance.axes[index].value = value;
		}
	}

	public static bool GetKeyDown (string name) {
		CreateObject ();

		int index = instance.FindInput (name);
		if(index != -1)
			return instance.inputs[index].pressDown;
		return false;
	}
	
	public static bool GetKey (string name) {
		CreateObject ();

		int index = instance.FindInput (name);
		if(index != -1)
			return instance.inputs[index].pressed;
		return false;
	}

	public static bool GetKeyUp (string name) {
		CreateObject ();

		int index = instance.FindInput (name);
		if(index != -1)
			return instance.inputs[index].pressUp;
		return false;
	}

	/// <summary>
	/// An axis keeps its last set value until set again, so it reads nonzero until someone writes
	/// zero.
	/// </summary>
	public static float GetAxis (string name) {
		CreateObject ();

		int index = instance.FindAxes (name);
		if(index != -1)
			return instance.axes[index].value;
		return 0f;
	}
}
