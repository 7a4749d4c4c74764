// Stand-in for the Unity engine (not Unity's code): UnityEngine.UI, UnityEngine.Events and
// UnityEngine.EventSystems, with the members that the scripts and the start use.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text = "";
	}

	public class Image : Behaviour {
		public Sprite sprite;
		public float fillAmount = 1;
		public Material material = new Material();
	}

	public class InputField : Behaviour {
		public string text = "";
	}

	public class Button : Behaviour {
		public Events.UnityEvent onClick = new Events.UnityEvent();
	}
}

namespace UnityEngine.Events {
	public delegate void UnityAction();

	public class UnityEvent {
		List<UnityAction> llamadas = new List<UnityAction>();

		public void AddListener(UnityAction call) { llamadas.Add(call); }
		public void Invoke() { foreach (UnityAction l in llamadas.ToList()) l(); }

		// For Instantiate: a listener on an object inside the copy moves to the copy's object.
		internal UnityEvent Copia(Dictionary<Object, Object> mapa) {
			return new UnityEvent { llamadas = llamadas.Select(l => l.Target is Object o && mapa.TryGetValue(o, out Object nuevo) ? (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), nuevo, l.Method) : l).ToList() };
		}
	}
}

namespace UnityEngine.EventSystems {
	public class EventSystem : MonoBehaviour {
		public static EventSystem current;
		GameObject seleccionado;

		void OnEnable() { current = this; }
		public void SetSelectedGameObject(GameObject selected) { seleccionado = selected; }
	}
}
