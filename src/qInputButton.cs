/*
 * Turns a UI button's press and release into qInput key state under nameButton, optionally fading
 * and shrinking the button while held and restoring it on release. Its saved position and scale
 * are reapplied when enabled and on the UpdateOptions event. Disabling it while held sends a
 * release, so the key cannot stay stuck down.
 */
using MatchWords.GameBasic;
using UnionAssets.FLE;
using UnityEngine;

public class qInputButton : MonoBehaviour {
	public string nameButton;

	public bool isTweenAlpha = true;
	public float mTweenAlpha = 0.5f;
	public float mTweenAlphaDuration = 0.1f;

	public bool isTweenScale;
	public Vector3 mTweenScale = Vector3.one * 0.9f;
	public float mTweenScaleDuration = 0.2f;

	bool isPressed;
	bool isShowButton;

	GameObject mGameObject;

	void Start () {
		mGameObject = gameObject;

		DispatcherSystem.AddEventListener ("UpdateOptions", UpdateOptions);
	}

	void OnEnable () {
		UpdateOptions ();
	}

	void UpdateOptions () {
		// The change is run through vp_Timer with a 0.1 delay rather than applied at once.
		vp_Timer.In (0.1f, delegate() {
			// Stored keys are nameButton followed by Position or Scale, with the current transform
			// value passed as the default.
			transform.localPosition = PlayerPrefsPlus.GetVector3 (nameButton + "Position", transform.localPosition);
			transform.localScale = PlayerPrefsPlus.GetVector3 (nameButton + "Scale", transform.localScale);
		});
	}

	void OnPress (bool pressed) {
		if (pressed) {
			qInput.SetKey(nameButton);
			if (isTweenAlpha) {
				TweenAlpha.Begin (mGameObject, mTweenAlphaDuration, mTweenAlpha);
			}

			if (isTweenScale) {
				TweenScale.Begin (mGameObject, mTweenScaleDuration, mTweenScale);
			}
		} else {
			qInput.SetKeyUp (nameButton);
			if (isTweenAlpha) {
				TweenAlpha.Begin (mGameObject, mTweenAlphaDuration, 1);
			}

			if (isTweenScale) {
				TweenScale.Begin (mGameObject, mTweenScaleDuration, Vector3.one);
			}
		}
		// Remembered so OnDisable knows whether a release is still owed.
		isPressed = pressed;
	}

	void OnDisable () {
		if (isPressed) {
			isPressed = false;
			qInput.SetKeyUp (nameButton);
		}
	}
}
