/*
 * Exercises qSoundManager's pooled sound objects: each test plays the one-second clip "shot" and
 * follows the object named "SoundObject shot" through fading, ending, pausing and stopping. The
 * constructor builds the prefab that the manager clones and registers the clip before any test
 * plays it. An object that ends or is stopped goes inactive under its manager, and the next Play
 * reuses it.
 */
using UnityEngine;
using Xunit;

public class SoundTests : GameTest
{
	qSoundManager manager;

	public SoundTests()
	{
		GameObject prefab = Host.CreatePrefab("SoundObject");
		prefab.AddComponent<AudioSource>();
		prefab.AddComponent<qSoundObject>();
		manager = new GameObject("Sounds").AddComponent<qSoundManager>();
		manager.soundObject = prefab;
		// 44100 samples at 44100 Hz on one channel: the clip lasts 1 s.
		AudioClip clip = AudioClip.Create("shot", 44100, 1, 44100, false);
		manager.soundList.Add(new qSoundManager.SoundClass { name = "shot", clips = new[] { clip } });
	}

	static AudioSource Source()
	{
		GameObject go = GameObject.Find("SoundObject shot");
		return go == null ? null : go.GetComponent<AudioSource>();
	}

	[Fact]
	public void PlayFadesInAndEndsInPool()
	{
		qSoundManager.Play("nope");
		qSoundManager.Play("shot", 0.5f, 0.8f, new Vector3(1, 2, 3));
		AudioSource s = Source();
		Assert.True(s.isPlaying);
		Assert.Equal(0f, s.volume);
		Assert.Equal(new Vector3(1, 2, 3), s.transform.position);
		Host.Run(0.5f);
		// The volume fades from 0 to 0.8 over 0.5 s.
		Assert.Equal(0.8f, s.volume, 3);
		Host.Run(0.4f);
		Assert.True(s.gameObject.activeSelf);
		Host.Run(0.2f);
		// At 1.1 s the 1 s clip has ended and the object is back in the pool.
		Assert.False(s.gameObject.activeSelf);
		Assert.Equal(manager.transform, s.transform.parent);
		Assert.Equal(1, manager.transform.childCount);
		// Reused after it ended by itself, it plays its whole clip again.
		qSoundManager.Play("shot");
		Assert.Same(s, Source());
		Host.Run(0.5f);
		Assert.True(s.gameObject.activeSelf);
	}

	[Fact]
	public void KeptManagerPlaysAfterLoad()
	{
		GameObject prefab = Host.CreatePrefab("Kept");
		qSoundManager kept = prefab.AddComponent<qSoundManager>();
		// Set on the prefab, so the instance keeps its manager across the scene load.
		kept.DontDestroyThis = true;
		kept.soundObject = manager.soundObject;
		kept.soundList = manager.soundList;
		kept = ((GameObject)Object.Instantiate(prefab)).GetComponent<qSoundManager>();
		Host.RegisterScene("Next", 5, () => { });
		Application.LoadLevel("Next");
		Host.Step();
		qSoundManager.Play("shot");
		AudioSource s = Source();
		Host.Run(1.1f);
		Assert.False(s.gameObject.activeSelf);
		Assert.Equal(kept.transform, s.transform.parent);
	}

	[Fact]
	public void StopPassesCopyGoneWithParent()
	{
		GameObject holder = new GameObject("Holder");
		qSoundManager.Play("shot", 0, 1, Vector3.zero, holder.transform);
		// The copy parented to the holder is destroyed with it, and Stop must pass over it.
		Object.Destroy(holder);
		Host.Step();
		qSoundManager.Play("shot");
		AudioSource s = Source();
		qSoundManager.Stop("shot");
		Assert.False(s.isPlaying);
	}

	[Fact]
	public void PauseKeepsPlace()
	{
		qSoundManager.Play("shot");
		AudioSource s = Source();
		Host.Run(0.4f);
		qSoundManager.Pause("shot");
		Assert.False(s.isPlaying);
		// While paused, the object is not returned to the pool.
		Host.Run(2f);
		Assert.True(s.gameObject.activeSelf);
		qSoundManager.UnPause("shot");
		Assert.True(s.isPlaying);
		Assert.Equal(0.4f, s.time, 3);
		// After resuming at 0.4 s, 0.6 s of the clip remains.
		Host.Run(0.5f);
		Assert.True(s.gameObject.activeSelf);
		Host.Run(0.2f);
		Assert.False(s.gameObject.activeSelf);
	}

	[Fact]
	public void StopReusesPooledObject()
	{
		qSoundManager.Play("shot");
		AudioSource s = Source();
		Host.Run(0.8f);
		qSoundManager.Stop("shot", 0.5f);
		Host.Run(0.26f);
		Assert.True(s.gameObject.activeSelf);
		// Stop fades over 0.5 s, so halfway through the volume is about half.
		Assert.InRange(s.volume, 0.3f, 0.7f);
		Host.Run(0.26f);
		Assert.False(s.gameObject.activeSelf);
		qSoundManager.Play("shot");
		Assert.Same(s, Source());
		// Reuse resets the faded volume to 1.
		Assert.Equal(1f, s.volume);
		// Stop without a fade ends the sound and pools the object at once.
		qSoundManager.Stop("shot");
		Assert.False(s.isPlaying);
		Assert.False(s.gameObject.activeSelf);
		qSoundManager.Play("shot");
		Assert.Same(s, Source());
		// While it plays, the reused object is no longer a child of the manager.
		Assert.Equal(0, manager.transform.childCount);
	}
}
