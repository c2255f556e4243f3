// Stand-in for NGUI: scroll view, center-on-child, drag-drop item and NGUITools.SetActive.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public float dragAmountX;
	public float dragAmountY;

	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		dragAmountX = x;
		dragAmountY = y;
	}
}

public static class SpringPanel
{
	public delegate void OnFinished();
}

public class UICenterOnChild : MonoBehaviour
{
	public SpringPanel.OnFinished onFinished;
	public GameObject centeredObject;

	/// <summary>
	/// Calls onFinished at once and moves nothing, while NGUI springs the panel and calls it when
	/// the motion ends.
	/// </summary>
	public void CenterOn(Transform target)
	{
		if (target == null)
		{
			return;
		}
		centeredObject = target.gameObject;
		if (onFinished != null)
		{
			onFinished();
		}
	}
}

public class UIDragDropItem : MonoBehaviour
{
	protected Transform mTrans;

	protected virtual void Start()
	{
		mTrans = transform;
	}

	protected virtual void OnDragDropEnd()
	{
	}
}

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state)
	{
		if (go != null)
		{
			go.SetActive(state);
		}
	}
}
