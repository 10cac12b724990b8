// Stand-in for the Unity engine: animation clips and their events, the legacy Animation and the Animator.
using System.Collections.Generic;

namespace UnityEngine {

	public sealed class AnimationEvent {
		public float time;
		public string functionName;
		public float floatParameter;
		public int intParameter;
	}

	public sealed class AnimationClip : Object {
		public float length;
		internal List<AnimationEvent> eventList = new List<AnimationEvent>();

		public AnimationEvent[] events {
			get { return eventList.ToArray(); }
		}

		// Kept in the order of their times, the order they are sent in.
		public void AddEvent(AnimationEvent evt) {
			eventList.Insert(eventList.FindLastIndex(e => e.time <= evt.time) + 1, evt);
		}
	}

	// A clip on a clock of its own, sending each event to the object when its time passes.
	internal sealed class ClipPlayer {
		internal AnimationClip clip;
		bool loop;
		float time;
		int next;

		internal ClipPlayer(AnimationClip clip, bool loop) {
			this.clip = clip;
			this.loop = loop;
		}

		// Moves the clock on; false once a clip that does not loop has reached its end. Times are
		// reached within 1e-4 s, as the frame loop's timers.
		internal bool Advance(float delta, GameObject target) {
			float end = time + delta;
			while (true) {
				List<AnimationEvent> events = clip.eventList;
				while (next < events.Count && events[next].time <= end + 1e-4f) {
					next++;
					target.SendMessage(events[next - 1].functionName, events[next - 1]);
				}
				if (end < clip.length - 1e-4f) {
					time = end;
					return true;
				}
				if (!loop || clip.length <= 0) {
					return loop;
				}
				// Round again with what is left of the step.
				end -= clip.length;
				next = 0;
			}
		}
	}

	public sealed class Animation : Behaviour {
		public AnimationClip clip;
		ClipPlayer player;

		public bool isPlaying {
			get { return player != null; }
		}

		// Plays the clip from the start.
		public void Play() {
			player = clip ? new ClipPlayer(clip, false) : null;
		}

		internal override void Advance(float deltaTime) {
			ClipPlayer current = player;
			// An event may have played the clip again meanwhile.
			if (current != null && !current.Advance(deltaTime, gameObject) && player == current) {
				player = null;
			}
		}

		internal override void OnClone() {
			player = null;
		}
	}

	public sealed class Animator : Behaviour {
		// The controller's clips: the first loops all the time, the others play once when the
		// parameter of their name turns on.
		public AnimationClip[] clips = new AnimationClip[0];
		public float speed = 1;
		// Bools are kept as 0 or 1; a name is a parameter of one type only, as in a controller.
		Dictionary<string, float> parameters = new Dictionary<string, float>();
		ClipPlayer looping;
		List<ClipPlayer> playing = new List<ClipPlayer>();

		public bool GetBool(string name) {
			return GetFloat(name) != 0;
		}

		public float GetFloat(string name) {
			float value;
			parameters.TryGetValue(name, out value);
			return value;
		}

		public int GetInteger(string name) {
			return (int)GetFloat(name);
		}

		public void SetBool(string name, bool value) {
			Set(name, value ? 1 : 0);
		}

		public void SetFloat(string name, float value) {
			Set(name, value);
		}

		public void SetInteger(string name, int value) {
			Set(name, value);
		}

		// The clip that a trigger starts uses it up, as a transition does in Unity.
		public void SetTrigger(string name) {
			parameters[name] = PlayClip(name) ? 0 : 1;
		}

		// A parameter reaching 1 from below (a bool set true, a float or int reaching 1) starts its clip.
		void Set(string name, float value) {
			float old = GetFloat(name);
			parameters[name] = value;
			if (old < 1 && value >= 1) {
				PlayClip(name);
			}
		}

		// Plays the clip of that name from the start; false when the controller has none.
		bool PlayClip(string name) {
			for (int i = 1; i < clips.Length; i++) {
				AnimationClip clip = clips[i];
				if (clip && clip.name == name) {
					playing.RemoveAll(p => p.clip == clip);
					playing.Add(new ClipPlayer(clip, false));
					return true;
				}
			}
			return false;
		}

		internal override void Advance(float deltaTime) {
			if (looping == null && clips.Length > 0) {
				looping = new ClipPlayer(clips[0], true);
			}
			float delta = deltaTime * speed;
			if (looping != null) {
				looping.Advance(delta, gameObject);
			}
			foreach (ClipPlayer player in playing.ToArray()) {
				if (!player.Advance(delta, gameObject)) {
					playing.Remove(player);
				}
			}
		}

		// A clone keeps the parameters, not shared, and its clocks start afresh.
		internal override void OnClone() {
			parameters = new Dictionary<string, float>(parameters);
			looping = null;
			playing = new List<ClipPlayer>();
		}
	}
}
