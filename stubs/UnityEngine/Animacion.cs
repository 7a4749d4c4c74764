// Stand-in for the Unity engine (not Unity's code): Animation, AnimationClip and AnimationEvent. A clip
// plays for its length in game time and calls the functionName of each event it reaches on the
// object's components.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class AnimationEvent {
		public string functionName;
		public float time;
	}

	public class AnimationClip : Object {
		public float length = 1;
		internal List<AnimationEvent> eventos = new List<AnimationEvent>();

		public void AddEvent(AnimationEvent evt) { eventos.Add(evt); }
	}

	public class Animation : Behaviour {
		public AnimationClip clip;
		readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
		AnimationClip actual;
		float tiempo;
		int lanzamientos;

		// Keeps its own copy, so that events added to it stay with this name.
		public void AddClip(AnimationClip clip, string newName) {
			clips[newName] = new AnimationClip { name = newName, length = clip.length, eventos = clip.eventos.ToList() };
		}

		public AnimationClip GetClip(string name) { return clips.GetValueOrDefault(name); }
		public int GetClipCount() { return clips.Count; }
		public void Play() { Lanza(clip); }
		public void CrossFade(string animation) { Lanza(GetClip(animation)); }
		public void Stop() { actual = null; }
		public bool IsPlaying(string name) { return actual != null && actual.name == name; }

		void Lanza(AnimationClip c) {
			actual = c;
			tiempo = 0;
			lanzamientos++;
		}

		internal void Avanza(float deltaTime) {
			if (actual == null) return;
			AnimationClip c = actual;
			int lanzamiento = lanzamientos;
			float antes = tiempo;
			tiempo += deltaTime;
			foreach (AnimationEvent e in c.eventos.Where(e => e.time > antes && e.time <= tiempo)) {
				foreach (MonoBehaviour m in gameObject.componentes.OfType<MonoBehaviour>().ToList()) Motor.Llama(m, e.functionName);
				if (lanzamiento != lanzamientos) return;
			}
			if (tiempo >= c.length) actual = null;
		}
	}
}
