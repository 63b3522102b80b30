// Stand-in for the SoundManager audio library (not the real one): effect and music volume, mute, clip groups.
using System.Collections.Generic;
using UnityEngine;

public static class SoundManager {
	static readonly Dictionary<string, List<AudioClip>> groups = new Dictionary<string, List<AudioClip>>();
	static bool muted;

	/// <summary>Every clip played as an effect, in order (host call: read what sounded).</summary>
	public static readonly List<AudioClip> played = new List<AudioClip>();
	public static float volumeSFX { get; private set; } = 1f;
	public static float volumeMusic { get; private set; } = 1f;

	static SoundManager() { Host.onReset += Reset; }

	/// <summary>Host call: puts a clip in a named group.</summary>
	public static void AddToGroup(string group, AudioClip clip) {
		List<AudioClip> list;
		if (!groups.TryGetValue(group, out list)) groups[group] = list = new List<AudioClip>();
		list.Add(clip);
	}

	/// <summary>Host call (also run by Host.Reset): forgets groups and played clips, unmutes, volumes back to full.</summary>
	public static void Reset() {
		groups.Clear(); played.Clear(); muted = false; volumeSFX = 1f; volumeMusic = 1f;
	}

	/// <summary>A clip of the group picked at random; null (with a warning) for an empty or unknown group.</summary>
	public static AudioClip LoadFromGroup(string group) {
		List<AudioClip> list;
		if (group == null || !groups.TryGetValue(group, out list) || list.Count == 0) {
			Debug.LogWarning("SoundManager: no clips in group " + group);
			return null;
		}
		return list[UnityEngine.Random.Range(0, list.Count)];
	}

	/// <summary>Plays a clip as an effect; nothing while muted or for no clip.</summary>
	public static void PlaySFX(AudioClip clip) {
		if (muted || clip == null) return;
		played.Add(clip);
	}

	/// <summary>Toggles mute for effects and music.</summary>
	public static void Mute() { muted = !muted; }
	public static bool IsMuted() { return muted; }
	public static void SetVolumeSFX(float volume) { volumeSFX = Mathf.Clamp01(volume); }
	public static void SetVolumeMusic(float volume) { volumeMusic = Mathf.Clamp01(volume); }
}
