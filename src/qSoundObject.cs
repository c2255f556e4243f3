/*
 * Drives one AudioSource for the manager. Play sets or fades in the volume and schedules OnStop
 * for the remaining clip time. Pause and Stop kill any running volume tween and may fade to zero
 * first. They then report to the manager by id, so the manager moves this object between its
 * lists.
 */
using UnityEngine;
using Holoville.HOTween;

public class qSoundObject : MonoBehaviour
{
	public AudioSource soundSource;
	/// <summary>
	/// Instance id from the manager, used as the key when reporting back.
	/// </summary>
	private int soundID;
	private float soundVolume;
	private AudioClip soundClip;
	private qSoundManager soundManager;
	private Tweener tween;
	private void Awake()
	{
		if (soundSource==null) soundSource=GetComponent<AudioSource>();
	}
	public void AddSettings(qSoundManager manager, int id, AudioClip sound, bool dontDestroy)
	{
		soundManager=manager;
		soundID=id;
		soundClip=sound;
		soundSource.clip=sound;
		name="SoundObject "+sound.name;
		
		if (dontDestroy) DontDestroyOnLoad(gameObject);
	}
	public void Play(float fader, float volume)
	{
		soundVolume=volume;
		if (fader>0)
		{
			soundSource.volume=0;
			// Fades from zero up to the requested volume over fader seconds.
			tween=HOTween.To(soundSource, fader, "volume", soundVolume);
		}
		else
		{
			soundSource.volume=soundVolume;
		}
		// The delay uses the remaining time, so a 10 s clip paused at 4 s calls OnStop after 6 s.
		Invoke("OnStop", soundClip.length-soundSource.time);
		soundSource.Play();
	}
	public void Pause(float fader)
	{
		// A running fade-in is killed so it cannot work against the fade-out.
		if (tween!=null&&!tween.isComplete)
		{
			tween.Kill();
		}
		if (fader>0)
		{
			tween=HOTween.To(soundSource, fader, "volume", 0);
			// Cancelled at once so the scheduled stop cannot fire during the fade.
			CancelInvoke("OnStop");
			// The source pauses, and the manager is told, only once the volume reaches zero.
			tween.ApplyCallback(CallbackType.OnComplete, delegate()
			{
				soundSource.Pause();
				OnPause();
			});
		}
		else
		{
			CancelInvoke("OnStop");
			soundSource.Pause();
			OnPause();
		}
	}
	public void Stop(float fader)
	{
		if (tween!=null&&!tween.isComplete)
		{
			tween.Kill();
		}
		if (fader>0)
		{
			tween=HOTween.To(soundSource, fader, "volume", 0);
			CancelInvoke("OnStop");
			tween.ApplyCallback(CallbackType.OnComplete, delegate()
			{
				soundSource.Stop();
				OnStop();
			});
		}
		else
		{
			CancelInvoke("OnStop");
			soundSource.Stop();
			OnStop();
		}
	}
	private void OnStop()
	{
		soundManager.OnFinishSound(soundID);
	}
	private void OnPause()
	{
		soundManager.OnPauseSound(soundID);
	}
}
