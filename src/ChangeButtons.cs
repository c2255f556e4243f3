/*
 * Lets a player drag a UI button and resize it by double-click. Position and scale are stored per
 * nameButton in PlayerPrefsPlus, so the layout survives restarts. A "ChangeButtonDefault" event
 * resets each listening button.
 */
using UnityEngine;
using UnionAssets.FLE;

public class ChangeButtons : UIDragDropItem
{
	public string nameButton;

	protected override void Start ()
	{
		base.Start ();
		// The default position is recorded 0.1 seconds after Start and before any saved position
		// is applied. It is rewritten on every launch.
		vp_Timer.In (0.1f, delegate() {
			PlayerPrefsPlus.SetVector3 (nameButton + "DefaultPosition", mTrans.localPosition);
			mTrans.localPosition = PlayerPrefsPlus.GetVector3 (nameButton + "Position", mTrans.localPosition);
			mTrans.localScale = PlayerPrefsPlus.GetVector3 (nameButton + "Scale", mTrans.localScale);
			DispatcherSystem.AddEventListener ("ChangeButtonDefault", OnDefaultPosition);
		});
	}

	void OnDefaultPosition ()
	{
		mTrans.localPosition = PlayerPrefsPlus.GetVector3 (nameButton + "DefaultPosition");
		mTrans.localScale = Vector3.one;
		PlayerPrefsPlus.SetVector3 (nameButton + "Position", mTrans.localPosition);
		PlayerPrefsPlus.SetVector3 (nameButton + "Scale", mTrans.localScale);
	}

	protected override void OnDragDropEnd ()
	{
		base.OnDragDropEnd ();
		PlayerPrefsPlus.SetVector3 (nameButton + "Position", mTrans.localPosition);
	}

	void OnDoubleClick ()
	{
		// Each double-click adds 0.1 to the scale, and anything past 1.7 wraps back to 0.8. For
		// example, a scale of 1.8 becomes 0.8.
		mTrans.localScale += Vector3.one * 0.1f;

		if (mTrans.localScale.x > 1.7f) {
			mTrans.localScale = Vector3.one * 0.8f;
		}

		PlayerPrefsPlus.SetVector3 (nameButton + "Scale", mTrans.localScale);
	}
}
