// Stand-in for the Unity engine (not Unity's code): the host's side. The host steps frames with a
// given deltaTime; a frame runs Start, Update, Invoke, coroutines, animations and OnGUI on the active
// objects. Pantalla is the stand-in renderer: a line for each active object that shows something.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.UI;

namespace UnityEngine {
	public static class Motor {
		internal static List<Transform> raices = new List<Transform>();
		internal static List<(MonoBehaviour m, string metodo, float cuando)> invocaciones = new List<(MonoBehaviour, string, float)>();
		internal static HashSet<KeyCode> teclas = new HashSet<KeyCode>();
		internal static int fotograma;
		// Set by Application.Quit: the host ends its frame loop.
		public static bool terminado;

		public static void Reinicia() {
			raices.Clear();
			invocaciones.Clear();
			GUI.dibujado.Clear();
			Time.time = 0;
			terminado = false;
		}

		public static void PulsaTecla(KeyCode tecla) { teclas.Add(tecla); }

		internal static IEnumerable<GameObject> Activos() { return Activos(raices); }

		static IEnumerable<GameObject> Activos(List<Transform> lista) {
			foreach (Transform t in lista.ToList().Where(t => t.gameObject.activeSelf)) {
				yield return t.gameObject;
				foreach (GameObject g in Activos(t.hijos)) yield return g;
			}
		}

		public static void Fotograma(float deltaTime) {
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			fotograma++;
			List<GameObject> activos = Activos().ToList();
			List<MonoBehaviour> scripts = activos.SelectMany(g => g.componentes.OfType<MonoBehaviour>()).Where(m => m.enabled).ToList();
			foreach (MonoBehaviour m in scripts.Where(m => !m.iniciado)) {
				m.iniciado = true;
				Llama(m, "Start");
			}
			foreach (MonoBehaviour m in scripts) Llama(m, "Update");
			foreach (var i in invocaciones.Where(i => Time.time >= i.cuando).ToList()) {
				invocaciones.Remove(i);
				Llama(i.m, i.metodo);
			}
			foreach (MonoBehaviour m in scripts) {
				foreach (Coroutine c in m.corrutinas.ToList()) {
					if (m.corrutinas.Contains(c) && c.Lista()) c.Avanza();
				}
				m.corrutinas.RemoveAll(c => c.terminada);
			}
			foreach (Animation a in activos.SelectMany(g => g.componentes.OfType<Animation>()).ToList()) a.Avanza(deltaTime);
			GUI.dibujado.Clear();
			foreach (MonoBehaviour m in scripts) Llama(m, "OnGUI");
			teclas.Clear();
		}

		// A message is called whatever its access; an exception in it is printed and the frame goes on.
		internal static void Llama(MonoBehaviour m, string mensaje) {
			MethodInfo metodo = m.GetType().GetMethod(mensaje, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			try {
				if (metodo?.Invoke(m, null) is IEnumerator rutina) m.StartCoroutine(rutina);
			} catch (TargetInvocationException e) {
				Debug.Log(e.InnerException);
			}
		}

		internal static void Activa(MonoBehaviour m) {
			if (!m.despierto) {
				m.despierto = true;
				Llama(m, "Awake");
			}
			Llama(m, "OnEnable");
		}

		// Sends OnEnable or OnDisable down the hierarchy where being active in it has changed.
		internal static void Sincroniza(GameObject g) {
			bool activo = g.activeInHierarchy;
			if (activo == g.enEscena) return;
			g.enEscena = activo;
			foreach (MonoBehaviour m in g.componentes.OfType<MonoBehaviour>().ToList()) {
				if (activo) {
					Activa(m);
				} else {
					m.corrutinas.Clear();
					Llama(m, "OnDisable");
				}
			}
			foreach (Transform h in g.transform.hijos.ToList()) Sincroniza(h.gameObject);
		}

		public static string Pantalla() {
			var texto = new StringBuilder();
			foreach (GameObject g in Activos()) {
				Text t = g.GetComponent<Text>();
				Image i = g.GetComponent<Image>();
				string escrito = t != null && t.enabled ? t.text : g.GetComponent<InputField>()?.text;
				string sprite = i != null && i.enabled ? i.sprite?.name : null;
				if (string.IsNullOrEmpty(escrito) && sprite == null) continue;
				int nivel = 0;
				for (Transform p = g.transform.parent; p != null; p = p.parent) nivel++;
				texto.AppendLine(new string(' ', 2 * nivel) + g.name + ":" + (string.IsNullOrEmpty(escrito) ? "" : " " + escrito) + (sprite == null ? "" : " [" + sprite + "]"));
			}
			foreach (string linea in GUI.dibujado) texto.AppendLine(linea);
			return texto.ToString();
		}
	}
}
