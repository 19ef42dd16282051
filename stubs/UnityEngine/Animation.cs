// Stand-in for the engine (Unity 4.x API), not the engine itself: animation states that keep
// time by name, and an audio source that records what it was asked to play. No pose or sound.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationClip : Object {
		public float length = 1;
	}

	public class AnimationState : Object {
		public float speed = 1;
		public WrapMode wrapMode;
		public float weight;
		public float time;
		public float length = 1;
		internal bool playing;
		public float normalizedTime { get { return time / length; } set { time = value * length; } }
	}

	public class Animation : Behaviour, IEnumerable {
		List<AnimationState> states = new List<AnimationState>();
		public WrapMode wrapMode;
		public AnimationClip clip;

		internal override void OnCloned() {
			states = states.Select(s => (AnimationState)s.Copy()).ToList();
		}

		// A state is made on first use; it takes its length from the default clip of that name.
		public AnimationState this[string name] {
			get {
				AnimationState state = states.FirstOrDefault(s => s.name == name);
				if (state == null) {
					state = new AnimationState { name = name };
					if (clip != null && clip.name == name) state.length = clip.length;
					states.Add(state);
				}
				return state;
			}
		}

		// The named state plays at weight 1 (from where it is, if it already plays); the others stop.
		public bool Play(string animation) {
			AnimationState state = this[animation];
			foreach (AnimationState other in states.Where(s => s != state)) Stop(other);
			state.playing = true;
			state.weight = 1;
			return true;
		}
		public void CrossFade(string animation) { Play(animation); }
		public bool IsPlaying(string name) { return states.Any(s => s.name == name && s.playing); }

		static void Stop(AnimationState state) {
			state.playing = false;
			state.weight = 0;
			state.time = 0;
		}

		public IEnumerator GetEnumerator() { return states.ToList().GetEnumerator(); }

		// Playing states advance by speed x time; a Once state stops at its end.
		internal void Advance(float deltaTime) {
			foreach (AnimationState state in states.Where(s => s.playing)) {
				state.time += state.speed * deltaTime;
				WrapMode mode = state.wrapMode == WrapMode.Default ? wrapMode : state.wrapMode;
				if ((mode == WrapMode.Default || mode == WrapMode.Once) && state.time >= state.length) Stop(state);
			}
		}
	}

	public class AudioClip : Object {
		public float length = 1;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1;
		public float pitch = 1;
		public bool isPlaying;
		// Every clip it was asked to play, in order, so a run can see what sounded.
		public List<AudioClip> played = new List<AudioClip>();

		internal override void OnCloned() { played = new List<AudioClip>(); }

		public void Play() {
			isPlaying = true;
			played.Add(clip);
		}
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { played.Add(clip); }
	}
}
