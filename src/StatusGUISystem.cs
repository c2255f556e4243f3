/*
 * Stacks status messages: each new line is added to labels, and every label is tweened to a
 * vertical offset so the newest sits at 0. After five seconds a line fades out over 0.2 s and
 * moves from labels to the pool for reuse.
 */
using Photon;
using UnityEngine;
using System.Collections.Generic;

public class StatusGUISystem : Photon.MonoBehaviour
{
	public GameObject target;
	
	public Transform parent;
	
	public Holoville.HOTween.EaseType posAnimation;
	
	public List<Transform> labels = new List<Transform>();
	public List<Transform> pool = new List<Transform>();

	public static StatusGUISystem instance;
	
	void Start()
	{
		instance = this;
	}
	
	/// <summary>
	/// Raises the new line event.
	/// </summary>
	/// <param name="text">Text.</param>
	public void OnNewLine(string text)
	{
		Transform pos = null;
		
		if(pool.Count == 0)
		{
			GameObject obj = (GameObject) Instantiate(target, Vector3.zero, Quaternion.identity);
			pos = obj.transform;
			pos.gameObject.SetActive(true);
			pos.parent = parent;
			pos.localScale = Vector3.one;
			pos.localPosition = Vector3.right * 300;
		}
		else
		{
			pos = pool[0];
			pos.localPosition = Vector3.right * 300;
			pool.RemoveAt(0);
			nHOTween.AlphaTween(pos.gameObject, .1f, 1, false, 0, 0, null);
		}
		
		pos.GetComponent<UILabel>().text = text;
		pos.name = "Status_" + Time.time;
		
		labels.Add(pos);

		List<int> sizesSprites = new List<int>();

		for(int i = 0; i < labels.Count; i++)
		{
			sizesSprites.Add(labels[labels.Count - i - 1].GetComponent<UILabel>().height);
		}

		for(int i = 0; i < labels.Count; i++)
		{
			int height = 0;

			// sizesSprites holds heights newest first, so label i moves down by the heights of all
			// newer labels. For example, heights 20, 30 and 40 from oldest to newest land at −70,
			// −40 and 0.
			for(int f = 0; f < sizesSprites.Count - i - 1; f++)
			{
				height += sizesSprites[f];
			}

			Vector3 p = Vector3.down * height;

			nHOTween.PositionTween(labels[i].gameObject, .5f, p, false, posAnimation, 0, null);
		}
		
		vp_Timer.In(5, () =>
		{
			nHOTween.AlphaTween(pos.gameObject, .2f, 0, false, 0, 0, null);

			vp_Timer.In(.2f, () =>
			{     			
				labels.Remove(pos);
				pool.Add(pos);
			});
		});
	}
}
