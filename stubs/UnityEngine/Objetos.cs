// Stand-in for the Unity engine (not Unity's code): Object, GameObject, Component, Transform,
// RectTransform, Behaviour, MonoBehaviour and coroutines, with the rules of Unity that the scripts
// rely on: activation messages, RequireComponent, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine {
	public class Object {
		public string name;

		public override string ToString() { return name; }

		/// <summary>
		/// Takes effect at once and sends no OnDestroy, unlike Unity, which delays destruction
		/// until after the current Update loop and calls OnDestroy.
		/// </summary>
		public static void Destroy(Object obj) {
			if (obj is GameObject go) {
				go.destruido = true;
				Motor.Sincroniza(go);
				go.transform.Suelta();
			} else {
				Component c = (Component)obj;
				c.gameObject.componentes.Remove(c);
			}
		}

		/// <summary>
		/// Only a GameObject can be cloned here; Unity also accepts a component and returns the
		/// clone's matching component.
		/// </summary>
		public static Object Instantiate(Object original) {
			var mapa = new Dictionary<Object, Object>();
			GameObject copia = Copia((GameObject)original, mapa);
			foreach (Component c in mapa.Values.OfType<Component>()) {
				for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						object valor = f.GetValue(c);
						if (valor is Object o && mapa.TryGetValue(o, out Object nuevo)) f.SetValue(c, nuevo);
						else if (valor is UnityEvent e) f.SetValue(c, e.Copia(mapa));
					}
				}
				if (c is MonoBehaviour m) {
					m.despierto = m.iniciado = false;
					m.corrutinas = new List<Coroutine>();
				}
			}
			copia.transform.padre = null;
			Motor.raices.Add(copia.transform);
			Motor.Sincroniza(copia);
			return copia;
		}

		static GameObject Copia(GameObject g, Dictionary<Object, Object> mapa) {
			var copia = (GameObject)g.MemberwiseClone();
			copia.enEscena = false;
			mapa[g] = copia;
			copia.componentes = g.componentes.Select(c => { var k = (Component)c.MemberwiseClone(); mapa[c] = k; return k; }).ToList();
			copia.transform.hijos = g.transform.hijos.Select(h => Copia(h.gameObject, mapa).transform).ToList();
			return copia;
		}

		public static T[] FindObjectsOfType<T>() {
			return Motor.Activos().SelectMany(g => g.componentes.OfType<T>()).ToArray();
		}
	}

	public class GameObject : Object {
		internal List<Component> componentes = new List<Component>();
		internal bool enEscena = true, destruido;
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name) {
			this.name = name;
			// Every object gets a RectTransform, where Unity gives a plain Transform.
			componentes.Add(new RectTransform { gameObject = this });
			Motor.raices.Add(transform);
		}

		public Transform transform { get { return (Transform)componentes[0]; } }
		public bool activeInHierarchy { get { return activeSelf && !destruido && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value) {
			activeSelf = value;
			Motor.Sincroniza(this);
		}

		/// <summary>
		/// Gives null for any unmatched tag, unlike Unity, which throws for a tag that is not
		/// defined.
		/// </summary>
		public static GameObject FindWithTag(string tag) {
			return Motor.Activos().FirstOrDefault(g => g.tag == tag);
		}

		public Component GetComponent(Type type) { return componentes.FirstOrDefault(type.IsInstanceOfType); }
		public T GetComponent<T>() { return componentes.OfType<T>().FirstOrDefault(); }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType) {
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true)) {
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			}
			var c = (Component)Activator.CreateInstance(componentType);
			c.gameObject = this;
			foreach (FieldInfo f in componentType.GetFields()) {
				if (f.FieldType == typeof(UnityEvent) && f.GetValue(c) == null) f.SetValue(c, new UnityEvent());
			}
			componentes.Add(c);
			if (c is MonoBehaviour m && enEscena) Motor.Activa(m);
			return c;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	public class Transform : Component {
		internal Transform padre;
		internal List<Transform> hijos = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent { get { return padre; } }
		public Transform root { get { return padre == null ? this : padre.root; } }
		public int childCount { get { return hijos.Count; } }
		public Transform GetChild(int index) { return hijos[index]; }
		/// <summary>
		/// Matches only a direct child's exact name, unlike Unity, which also follows paths such as
		/// a/b.
		/// </summary>
		public Transform Find(string n) { return hijos.FirstOrDefault(h => h.gameObject.name == n); }

		/// <summary>
		/// worldPositionStays is ignored and the local position is kept either way, unlike Unity
		/// when it is true.
		/// </summary>
		public void SetParent(Transform p, bool worldPositionStays) {
			Suelta();
			padre = p;
			(p == null ? Motor.raices : p.hijos).Add(this);
			Motor.Sincroniza(gameObject);
		}

		internal void Suelta() { (padre == null ? Motor.raices : padre.hijos).Remove(this); }
	}

	public class RectTransform : Transform {
		public Vector2 anchorMin = new Vector2(.5f, .5f);
		public Vector2 anchorMax = new Vector2(.5f, .5f);
		public Vector2 anchoredPosition;
		public Vector2 sizeDelta = new Vector2(100, 100);
		public Vector3 anchoredPosition3D { set { anchoredPosition = value; } }
		// With the pivot at the centre, the lower left corner relative to the anchors.
		public Vector2 offsetMin { get { return anchoredPosition - sizeDelta * .5f; } }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool despierto, iniciado;
		internal List<Coroutine> corrutinas = new List<Coroutine>();

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) {
			var c = new Coroutine(routine);
			corrutinas.Add(c);
			c.Avanza();
			return c;
		}

		public void Invoke(string methodName, float time) {
			Motor.invocaciones.Add((this, methodName, Time.time + time));
		}
	}

	public sealed class Coroutine {
		readonly IEnumerator rutina;
		object espera;
		int desde;
		internal bool terminada;

		internal Coroutine(IEnumerator rutina) { this.rutina = rutina; }

		// Whatever it waits for, it goes on no sooner than the next frame.
		internal bool Lista() {
			return Motor.fotograma > desde && (espera switch {
				WaitForSeconds w => Time.time >= w.fin,
				WWW www => www.isDone,
				Coroutine c => c.terminada,
				_ => true
			});
		}

		internal void Avanza() {
			try {
				terminada = !rutina.MoveNext();
				espera = terminada ? null : rutina.Current;
				desde = Motor.fotograma;
			} catch (Exception e) {
				terminada = true;
				Debug.Log(e);
			}
		}
	}

	public sealed class WaitForSeconds {
		internal float fin;
		public WaitForSeconds(float seconds) { fin = Time.time + seconds; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute {
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	public sealed class HideInInspector : Attribute {
	}
}
