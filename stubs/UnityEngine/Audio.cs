// Stand-in for the Unity engine: audio clips, sources, the listener and reverb zones. Nothing is heard.
namespace UnityEngine {

	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	public enum AudioReverbPreset { Off, Generic, Room, Bathroom, Hallway, Cave, Arena, City, ParkingLot, Underwater }

	public sealed class AudioClip : Object {
		public float length { get; internal set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream) {
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public sealed class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		public float minDistance = 1;
		public float maxDistance = 500;
		public AudioRolloffMode rolloffMode;
		bool playing;
		float playTime;

		public bool isPlaying {
			get { return playing; }
		}

		public void Play() {
			playing = clip;
			playTime = 0;
		}

		public void Stop() {
			playing = false;
		}

		// The audio clock: a source that does not loop stops once its clip's length has passed
		// (within 1e-4 s, as the frame loop's timers).
		internal override void Advance(float deltaTime) {
			if (playing) {
				playTime += deltaTime;
				if (!clip || !loop && playTime >= clip.length - 1e-4f) {
					playing = false;
				}
			}
		}
	}

	public sealed class AudioListener : Behaviour {
	}

	public sealed class AudioReverbZone : Behaviour {
		public AudioReverbPreset reverbPreset = AudioReverbPreset.Generic;
		public float minDistance = 10;
		public float maxDistance = 15;
	}
}
