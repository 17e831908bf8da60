/*
 * Plays sound effects by name; the button methods pass fixed names to Play, which reuses one
 * AudioSource and caches each loaded clip by name.
 */
using System.Collections.Generic;
using UnityEngine;

namespace IXNETEC {
	/// <summary>
	/// Plays the named sound clips (Resources "Sounds/<name>") through one AudioSource, made on first use.
	/// </summary>
	public static class SoundManager {
		private static AudioSource _source;
		private static readonly Dictionary<string, AudioClip> Clips = new Dictionary<string, AudioClip>();

		public static void PlayButtonGeneral() {
			Play("sfx_button_general");
		}
		public static void PlayButtonBuy() {
			Play("sfx_button_buy");
		}
		public static void PlayButtonGem() {
			Play("sfx_button_gem");
		}
		public static void PlayButtonNegative() {
			Play("sfx_button_negative");
		}

		public static void Play(string clipName) {
			// Unity's null check is also true once the source has been destroyed, so a new one is
			// made and the cache is emptied with it.
			if (_source == null) {
				_source = new GameObject("SoundManager").AddComponent<AudioSource>();
				Clips.Clear();
			}
			AudioClip clip;
			if (!Clips.TryGetValue(clipName, out clip)) {
				clip = Resources.Load<AudioClip>("Sounds/" + clipName);
				// A name with no clip is cached as null, so its load is not retried.
				Clips[clipName] = clip;
			}
			// With one shared source, a new sound cuts off the one playing.
			_source.clip = clip;
			_source.Play();
		}
	}
}
