using System;
using DG.Tweening;
using UnityEngine;

namespace Telretor.Audio {
	/// <summary>
	/// Sound effects. They play only while the player's sound setting is on.
	/// </summary>
	public static class Sound {
		#region VARIABLES
		public enum State {
			ENABLE, DISABLE
		}

		public static State state = (State)Storage.GetInt("states.sound");
		#endregion

		#region STATIC METHODS
		public static State ChangeState() {
			state = state == State.ENABLE ? State.DISABLE : State.ENABLE;

			Storage.SetInt("states.sound", (int)state);
			Storage.Save();

			return state;
		}

		/// <summary>
		/// A volume or pitch of -1 keeps the source's own value.
		/// </summary>
		public static void Play(AudioSource source, double volume = -1, double pitch = -1) {
			if(state == State.ENABLE) {
				Set(source, volume, pitch);
				source.Play();
			}
		}

		public static void Stop(AudioSource source) {
			source.Stop();
		}

		/// <summary>
		/// Moves the volume from one value to another over the given seconds on the tween clock, then
		/// calls done. A new fade of the same source replaces the running one.
		/// </summary>
		public static void Fade(AudioSource source, double time, double from, double to, Action<AudioSource> done) {
			DOTween.Kill(source);

			source.volume = (float)from;

			DOTween.Sequence()
				.Append(DOTween.To(value => source.volume = value, (float)from, (float)to, (float)time))
				.AppendCallback(() => done(source))
				.SetId(source);
		}

		internal static void Set(AudioSource source, double volume, double pitch) {
			if(volume >= 0) source.volume = (float)volume;
			if(pitch >= 0) source.pitch = (float)pitch;
		}
		#endregion
	}

	/// <summary>
	/// Music. It plays only while the player's music setting is on; turning the setting off stops the
	/// current music and turning it on plays it again.
	/// </summary>
	public static class Music {
		#region VARIABLES
		public enum State {
			ENABLE, DISABLE
		}

		public static State state = (State)Storage.GetInt("states.music");

		static AudioSource current;
		#endregion

		#region STATIC METHODS
		public static State ChangeState() {
			state = state == State.ENABLE ? State.DISABLE : State.ENABLE;

			Storage.SetInt("states.music", (int)state);
			Storage.Save();

			if(current != null) {
				switch(state) {
					case State.ENABLE: current.Play(); break;
					case State.DISABLE: current.Stop(); break;
				}
			}

			return state;
		}

		public static void Play(AudioSource source, double volume = -1, double pitch = -1) {
			current = source;

			if(state == State.ENABLE) {
				Sound.Set(source, volume, pitch);
				source.Play();
			}
		}

		public static void Stop(AudioSource source) {
			if(source == current) current = null;
			source.Stop();
		}

		/// <summary>
		/// Like Sound.Fade, and it also starts the music if it is not playing yet (when music is on).
		/// </summary>
		public static void Fade(AudioSource source, double time, double from, double to, Action<AudioSource> done) {
			current = source;

			if(state == State.ENABLE && !source.isPlaying) {
				source.Play();
			}

			Sound.Fade(source, time, from, to, done);
		}
		#endregion
	}

	/// <summary>
	/// Pitch that climbs with quick repeats (e.g. coins picked up in a row): each Update within time
	/// seconds of the last one adds step, up to max; after a longer gap it starts again at min.
	/// </summary>
	[Serializable]
	public class State {
		public float min = 1f;
		public float max = 2f;
		public float step = 0.05f;
		public float time = 1f;

		float value;
		float last = float.NegativeInfinity;

		public float Update() {
			value = Time.time - last > time ? min : System.Math.Min(value + step, max);
			last = Time.time;

			return value;
		}
	}
}
