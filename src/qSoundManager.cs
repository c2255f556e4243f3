/*
 * Plays named sounds through pooled game objects, each tied to one clip of a named list entry.
 * Play picks a random clip, reuses an idle object for that name and clip or instantiates a new
 * one, and adds it to the playing list. The qSoundObject reports back by id: a finished or stopped
 * sound goes back to the pool, and a paused one moves to the pause list, which UnPause takes from.
 * The static methods reach the manager through a shared static instance.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class qSoundManager : MonoBehaviour
{
	public bool DontDestroyThis;
	/// <summary>
	/// Passed to each new sound object, which then survives scene loads.
	/// </summary>
	public bool DontDestroySoundObjects;
	
	public GameObject soundObject;
	
	[System.Serializable]
	public class SoundClass
	{
		public string name;
		public AudioClip[] clips;
	}
	public List<SoundClass> soundList=new List<SoundClass>();
	
	
	public class SoundObjectClass
	{
		public string name;
		public GameObject go;
		public qSoundObject script;
		public int id;
		/// <summary>
		/// Index into the named entry's clips, fixed when the object is created, so pool lookups
		/// must match it.
		/// </summary>
		public int selectClip;
	}
	/// <summary>
	/// Objects move between these lists as they play, finish and pause.
	/// </summary>
	private List<SoundObjectClass> soundObjectEnable=new List<SoundObjectClass>();
	private List<SoundObjectClass> soundObjectPool=new List<SoundObjectClass>();
	private List<SoundObjectClass> soundObjectPause=new List<SoundObjectClass>();
	
	/// <summary>
	/// The manager's own object; finished sound objects are parked under it.
	/// </summary>
	private static GameObject root;
	
	private void Awake()
	{
		// Each Awake overwrites the static instance, so the static methods act on the last manager
		// to wake.
		instance=this;
		if (DontDestroyThis) DontDestroyOnLoad(gameObject);
		
		root=gameObject;
	}
	private static qSoundManager instance;
	private SoundClass GetSoundClass(string soundName)
	{
		for (int i=0; i<soundList.Count; ++i)
		{
			// The first match wins, so later entries with a duplicate name are never used.
			if (soundList[i].name==soundName) return soundList[i];
		}
		return null;
	}
	private SoundObjectClass GetPoolObject(string soundName, int selectClip)
	{
		for (int i=0; i<soundObjectPool.Count; ++i)
		{
			// Both name and clip index must match, because a pooled object keeps the clip it was
			// given in AddSettings.
			if (soundObjectPool[i].name==soundName&&soundObjectPool[i].selectClip==selectClip)
			{
				SoundObjectClass result=soundObjectPool[i];
				// Removed so the same pooled object cannot be handed out twice.
				soundObjectPool.RemoveAt(i);
				return result;
			}
		}
		return null;
	}
	/// <summary>
	/// Looks up the instance id that the sound object reports back, and optionally takes the entry
	/// out of the playing list.
	/// </summary>
	private SoundObjectClass GetEnableSoundObject(int id, bool isRemove)
	{
		for (int i=0; i<soundObjectEnable.Count; ++i)
		{
			if (soundObjectEnable[i].id==id)
			{
				SoundObjectClass result=soundObjectEnable[i];
				if (isRemove) { soundObjectEnable.RemoveAt(i); }
				return result;
			}
		}
		return null;
	}
	private SoundObjectClass GetEnableSoundObject(string soundName, bool isRemove)
	{
		for (int i=0; i<soundObjectEnable.Count; ++i)
		{
			// A sound object destroyed with the parent it played under is dropped here.
			if (soundObjectEnable[i].go==null) { soundObjectEnable.RemoveAt(i--); }
			else if (soundObjectEnable[i].name==soundName)
			{
				SoundObjectClass result=soundObjectEnable[i];
				if (isRemove) { soundObjectEnable.RemoveAt(i); }
				return result;
			}
		}
		return null;
	}
	private SoundObjectClass GetPauseSoundObject(string soundName, bool isRemove)
	{
		for (int i=0; i<soundObjectPause.Count; ++i)
		{
			if (soundObjectPause[i].name==soundName)
			{
				SoundObjectClass result=soundObjectPause[i];
				if (isRemove) { soundObjectPause.RemoveAt(i); }
				return result;
			}
		}
		return null;
	}
	
	public static void Play(string soundName, float fade=0, float volume=1.0f, Vector3 position=new Vector3(), Transform parent=null)
	{
		SoundClass sound=instance.GetSoundClass(soundName);
		if (sound==null)
		{
			Debug.LogWarning("'"+soundName+"'such element not found");
			return;
		}
		
		// The integer Range excludes the upper bound, so with three clips selectClip is 0, 1 or 2.
		int selectClip=Random.Range(0, sound.clips.Length);
		SoundObjectClass SoundObject=instance.GetPoolObject(soundName, selectClip);
		
		if (SoundObject==null)
		{
			SoundObject=new SoundObjectClass();
			GameObject go=(GameObject)Instantiate(instance.soundObject);
			SoundObject.go=go;
			SoundObject.script=go.GetComponent<qSoundObject>();
			SoundObject.name=soundName;
			SoundObject.id=go.GetInstanceID();
			SoundObject.selectClip=selectClip;
			
			// Only new objects get settings; a pooled one already holds this clip and this
			// manager.
			SoundObject.script.AddSettings(instance, SoundObject.id, sound.clips[selectClip], instance.DontDestroySoundObjects);
		}
		else
		{
			SoundObject.go.SetActive(true);
		}
		// With a null parent, the position ends up in world space.
		SoundObject.go.transform.parent=parent;
		SoundObject.go.transform.localPosition=position;
		
		instance.soundObjectEnable.Add(SoundObject);
		
		SoundObject.script.Play(fade, volume);
	}
	public static void Pause(string soundName, float fade=0)
	{
		// Finds the first playing object of that name without removing it; the move to the pause
		// list happens when the sound object calls OnPauseSound.
		SoundObjectClass SoundObject=instance.GetEnableSoundObject(soundName, false);
		
		if (SoundObject!=null)
		{
			SoundObject.script.Pause(fade);
		}
	}
	public static void UnPause(string soundName, float fade=0, float volume=1.0f)
	{
		// Takes the first paused object of that name, and Play resumes from where the source
		// stopped.
		SoundObjectClass SoundObject=instance.GetPauseSoundObject(soundName, true);
		
		if (SoundObject!=null)
		{
			SoundObject.script.Play(fade, volume);
			instance.soundObjectEnable.Add(SoundObject);
		}
	}
	public static void Stop(string soundName, float fade=0)
	{
		// As with Pause, the object stays listed until OnFinishSound runs after any fade.
		SoundObjectClass SoundObject=instance.GetEnableSoundObject(soundName, false);
		
		if (SoundObject!=null)
		{
			SoundObject.script.Stop(fade);
		}
	}
	
	public void OnFinishSound(int id)
	{
		// Removes the reporting object from the playing list by id.
		SoundObjectClass SoundObject=GetEnableSoundObject(id, true);
		
		instance.soundObjectPool.Add(SoundObject);
		// Parked under the manager and deactivated, so GetPoolObject can reactivate it for the
		// same name and clip.
		SoundObject.go.transform.parent=root.transform;
		SoundObject.go.transform.localPosition=Vector3.zero;
		SoundObject.go.SetActive(false);
	}
	
	public void OnPauseSound(int id)
	{
		SoundObjectClass SoundObject=GetEnableSoundObject(id, true);
		
		instance.soundObjectPause.Add(SoundObject);
	}
}
