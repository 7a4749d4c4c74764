// The start of Rosco. It does Unity's part and no more: builds in code the objects, prefabs and wiring
// that the scripts use (no scene file), runs frames in real time on the engine stand-in, takes the
// player's actions from standard input and prints the screen after each one.
//   ejemplo [service base URL], by default http://127.0.0.1:8080/
// One action a line: NAME clicks the active button NAME; NAME=TEXT writes TEXT into the active input
// field or Text NAME; Escape presses Escape; a line that names nothing only prints the screen.
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using HeathenEngineering.OSK.v2;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Escena {
	/// <summary>
	/// With a null padre the object stays at the root where the GameObject constructor put it.
	/// Under an inactive parent it leaves the scene at once, so components added to it later wake
	/// only when that parent is shown.
	/// </summary>
	static GameObject Nuevo(string nombre, Transform padre) {
		var g = new GameObject(nombre);
		if (padre != null) g.transform.SetParent(padre, false);
		return g;
	}

	static Text Texto(string nombre, Transform padre, string texto) {
		Text t = Nuevo(nombre, padre).AddComponent<Text>();
		t.text = texto;
		return t;
	}

	/// <summary>
	/// Label and Button share one object, so its name is both what Pantalla prints and what an
	/// action line names to click it. A null accion leaves the click free for a listener the caller
	/// adds once its own script is on the object.
	/// </summary>
	static GameObject Boton(string nombre, Transform padre, string texto, UnityAction accion) {
		GameObject b = Texto(nombre, padre, texto).gameObject;
		Button boton = b.AddComponent<Button>();
		if (accion != null) boton.onClick.AddListener(accion);
		return b;
	}

	/// <summary>
	/// Screens start inactive, so scripts placed under them get no Awake or OnEnable until the
	/// screen is switched on.
	/// </summary>
	static Canvas Pantalla(string nombre) {
		Canvas c = Nuevo(nombre, null).AddComponent<Canvas>();
		c.gameObject.SetActive(false);
		return c;
	}

	// Missing art: blank placeholders that have only a name.
	static Sprite Dibujo(string nombre) { return new Sprite { name = nombre }; }

	/// <summary>
	/// Objects that stay active, such as Gestor, run Awake and OnEnable as each script is added,
	/// before the fields set after it; Start waits for the first frame, when the wiring is
	/// complete.
	/// </summary>
	public static void Construye(string url) {
		Text debug = Texto("Debug", null, "");
		debug.gameObject.SetActive(false);
		FPSvisualizer fps = Nuevo("FPS", null).AddComponent<FPSvisualizer>();
		fps.estilo = new GUIStyle();
		fps.gameObject.SetActive(false);
		Renderer fondo = Nuevo("Fondo", null).AddComponent<Renderer>();
		fondo.material = new Material { name = "fondo" };
		fondo.gameObject.AddComponent<AnimaFondo>();
		Nuevo("Quit", null).AddComponent<Quit>();
		Nuevo("EventSystem", null).AddComponent<EventSystem>();

		Canvas inicio = Pantalla("Inicio"), nombre = Pantalla("Nombre"), rosco = Pantalla("Rosco"), puntuaciones = Pantalla("Puntuaciones");
		GameObject gestionPantallas = Nuevo("GestionPantallas", null);
		// The tag makes this object reachable with GameObject.FindWithTag, which looks only at
		// active objects.
		gestionPantallas.tag = "GestionPantallas";
		CambiaCanvas pantallas = gestionPantallas.AddComponent<CambiaCanvas>();
		pantallas.listaCanvas = new[] { inicio, nombre, rosco, puntuaciones };
		pantallas.tiempoReset = 30;
		pantallas.debugText = debug;

		GameObject gestor = Nuevo("Gestor", null);
		ColocaRosco colocaRosco = gestor.AddComponent<ColocaRosco>();
		GestionPreguntas preguntas = gestor.AddComponent<GestionPreguntas>();
		GestionPuntuaciones puntos = gestor.AddComponent<GestionPuntuaciones>();
		colocaRosco.phpLettersList = url + "letras";
		preguntas.phpFileList = url + "preguntas";
		puntos.phpFileInsert = puntos.phpFileList = url + "puntuaciones";
		colocaRosco.debugText = preguntas.debugText = puntos.debugText = debug;
		preguntas.GestionPantallas = pantallas;

		// Prefabs is switched off before anything goes under it, so its children are never active:
		// their scripts get no Awake, OnEnable or frames, and Accion never sees them.
		Transform prefabs = Nuevo("Prefabs", null).transform;
		prefabs.gameObject.SetActive(false);
		GameObject letra = colocaRosco.clon = Nuevo("Letra", prefabs);
		letra.AddComponent<Image>();
		letra.AddComponent<Coloca1Sprite>().texto = Texto("Texto", letra.transform, "");
		PanelError panelError = Nuevo("PanelError", prefabs).AddComponent<PanelError>();
		panelError.label = Texto("Mensaje", panelError.transform, "");
		Boton("Inicio", panelError.transform, "Inicio", panelError.IrInicio);
		colocaRosco.panelError = preguntas.panelError = panelError.gameObject;
		FilaPuntuaciones fila = Nuevo("Fila", prefabs).AddComponent<FilaPuntuaciones>();
		fila.fondo = fila.gameObject.AddComponent<Image>();
		fila.fondo.sprite = Dibujo("fila");
		fila.nombre = Texto("Nombre", fila.transform, "");
		fila.puntuacion = Texto("Puntuacion", fila.transform, "");
		puntos.filaTexto = fila.gameObject;

		Boton("Jugar", inicio.transform, "Jugar", pantallas.SiguienteCanvas);
		// With an empty label and no Image, Pantalla prints no line for this button, yet the
		// action line Oculto still clicks it.
		GameObject oculto = Boton("Oculto", inicio.transform, "", null);
		HiddenButtom codigos = oculto.AddComponent<HiddenButtom>();
		oculto.GetComponent<Button>().onClick.AddListener(codigos.Activacion);
		// Creditos hangs under Oculto and starts inactive; Accion searches only active objects, so
		// it cannot be clicked until something activates it.
		GameObject creditos = Boton("Creditos", oculto.transform, "", codigos.URL);
		Texto("Texto", creditos.transform, "");
		creditos.SetActive(false);
		// A Text, not an input field: the action line Codigo=TEXT reaches it through the Text
		// branch of Accion.
		codigos.campoEntrada = Texto("Codigo", inicio.transform, "");
		codigos.cartelDebug = debug.gameObject;
		codigos.visualizadorFPS = fps.gameObject;
		codigos.roscoScript = colocaRosco;

		// The field and its screen share the name Nombre; Accion tries input fields before Texts,
		// so Nombre=ANA writes into this field.
		puntos.campoEntrada = Nuevo("Nombre", nombre.transform).AddComponent<InputField>();
		GameObject botonTeclado = Boton("Teclado", nombre.transform, "Teclado", null);
		KeyboardController controlador = botonTeclado.AddComponent<KeyboardController>();
		botonTeclado.GetComponent<Button>().onClick.AddListener(controlador.Muestra);
		Animation animacion = botonTeclado.AddComponent<Animation>();
		animacion.AddClip(new AnimationClip { length = .5f }, "keyboardIn");
		animacion.AddClip(new AnimationClip { length = .5f }, "keyboardOut");
		controlador.outputText = puntos.campoEntradaT = Texto("Salida", nombre.transform, "");
		OnScreenKeyboard teclado = controlador.keyboard = Nuevo("Teclas", nombre.transform).AddComponent<OnScreenKeyboard>();
		// The letters A to Z, then Shift and Borrar: 28 buttons named by their labels, so the
		// action line Q presses key Q.
		foreach (string tecla in Enumerable.Range('A', 26).Select(c => ((char)c).ToString()).Append("Shift").Append("Borrar")) {
			OnScreenKeyboardKey k = Boton(tecla, teclado.transform, tecla, null).AddComponent<OnScreenKeyboardKey>();
			k.key = tecla;
			k.keyboard = teclado;
			k.type = tecla == "Shift" ? KeyClass.Shift : tecla == "Borrar" ? KeyClass.Backspace : KeyClass.String;
			k.GetComponent<Button>().onClick.AddListener(k.PressKey);
		}
		// Children keep the order they were added in, so child 0 is the A key; Find below looks
		// only among direct children.
		teclado.ActiveKey = teclado.transform.GetChild(0).GetComponent<OnScreenKeyboardKey>();
		controlador.teclaShift = teclado.transform.Find("Shift").GetComponent<OnScreenKeyboardKey>();
		Boton("OK", nombre.transform, "OK", puntos.GuardaNombre);

		AccionesOnEnable accionesRosco = rosco.gameObject.AddComponent<AccionesOnEnable>();
		accionesRosco.accionesEnable.AddListener(colocaRosco.Inicia);
		accionesRosco.accionesDisable.AddListener(colocaRosco.BorraElementos);
		Transform letras = colocaRosco.contenedor = preguntas.panelRosco = Nuevo("Letras", rosco.transform).transform;
		GameObject camara = colocaRosco.pantallaCam = Nuevo("Camara", letras);
		camara.SetActive(false);
		camara.transform.localScale = new Vector3(4, 3, 1);
		Image imagenCamara = camara.AddComponent<Image>();
		imagenCamara.sprite = Dibujo("camara");
		WebCamMat webcam = camara.AddComponent<WebCamMat>();
		webcam.materialCam = imagenCamara.material;
		webcam.debugText = debug;
		// These casts hold because the engine's GameObject constructor gives every object a
		// RectTransform.
		RectTransform inicioA = (RectTransform)(colocaRosco.posicionIniA = Nuevo("InicioA", rosco.transform).transform);
		inicioA.anchorMax = new Vector2(0, 0);
		RectTransform inicioB = (RectTransform)(colocaRosco.posicionIniB = Nuevo("InicioB", rosco.transform).transform);
		inicioB.anchorMax = new Vector2(1, 0);
		RectTransform referencia = (RectTransform)(colocaRosco.posicionRef = Nuevo("Referencia", rosco.transform).transform);
		referencia.sizeDelta = new Vector2(0, -400);

		GameObject panel = preguntas.panelPreguntas = Nuevo("Preguntas", rosco.transform);
		TrackAnimacion pista = panel.AddComponent<TrackAnimacion>();
		// The animations sit on the rosco canvas, but all three point at the question panel's
		// TrackAnimacion, each lasting half a second of game time.
		GestionAnimaciones animaciones = preguntas.aniPreguntas = rosco.gameObject.AddComponent<GestionAnimaciones>();
		animaciones.animaciones = new[] { "preguntasSale", "preguntasEspera", "preguntasEntra" }
			.Select(n => new GestionAnimaciones.Animacion { go = pista, clip = new AnimationClip { name = n, length = .5f } }).ToArray();
		preguntas.txPregunta = Texto("Pregunta", panel.transform, "");
		preguntas.spRespuesta = Dibujo("respuesta");
		preguntas.txRespuestas = new Text[4];
		for (int i = 0; i < 4; i++) {
			int n = i + 1;
			GameObject respuesta = Boton(n.ToString(), panel.transform, "", () => preguntas.CompruebaResultado(n));
			respuesta.AddComponent<Image>().sprite = preguntas.spRespuesta;
			preguntas.txRespuestas[i] = Texto("Respuesta", respuesta.transform, "");
		}
		preguntas.panelTiempo = Nuevo("Reloj", rosco.transform);
		preguntas.txTiempo = Texto("Segundos", preguntas.panelTiempo.transform, "");
		preguntas.imReloj = preguntas.panelTiempo.AddComponent<Image>();
		preguntas.imReloj.sprite = Dibujo("reloj");
		preguntas.objetoAudio = gestor.AddComponent<AudioSource>();
		preguntas.acAcierto = new AudioClip { name = "acierto" };
		preguntas.acFallo = new AudioClip { name = "fallo" };
		preguntas.acTimeOut = new AudioClip { name = "tiempo" };
		preguntas.spRespuestaBien = Dibujo("respuestaBien");
		preguntas.spRespuestaMal = Dibujo("respuestaMal");
		preguntas.spPendiente = Dibujo("pendiente");
		preguntas.spActual = Dibujo("actual");
		preguntas.spFallado = Dibujo("fallado");
		preguntas.spAcertado = Dibujo("acertado");

		AccionesOnEnable accionesPuntos = puntuaciones.gameObject.AddComponent<AccionesOnEnable>();
		// The lambda reads filasMax when the screen is enabled, not while wiring, so a value set
		// later still counts.
		accionesPuntos.accionesEnable.AddListener(() => puntos.SacaLista(puntos.filasMax));
		accionesPuntos.accionesDisable.AddListener(puntos.BorraFilas);
		puntos.textUser = Texto("Usuario", puntuaciones.transform, "");
		puntos.textPuntos = Texto("Puntos", puntuaciones.transform, "");
		puntos.contenedorFilas = Nuevo("Filas", puntuaciones.transform).transform;
		Boton("Volver", puntuaciones.transform, "Volver", pantallas.SiguienteCanvas);
	}

	/// <summary>
	/// Tried in order: an exact Escape, then NAME=TEXT split at the first '=', then a button name.
	/// Nombre=A=B gives name Nombre and text A=B; a line starting with '=' has igual 0 and is
	/// looked up as a button. Only active objects are searched and the first match wins.
	/// </summary>
	public static void Accion(string linea) {
		int igual = linea.IndexOf('=');
		try {
			if (linea == "Escape") {
				Motor.PulsaTecla(KeyCode.Escape);
			} else if (igual > 0) {
				string nombre = linea.Substring(0, igual), texto = linea.Substring(igual + 1);
				InputField campo = Object.FindObjectsOfType<InputField>().FirstOrDefault(c => c.gameObject.name == nombre);
				Text etiqueta = Object.FindObjectsOfType<Text>().FirstOrDefault(t => t.gameObject.name == nombre);
				if (campo != null) campo.text = texto;
				else if (etiqueta != null) etiqueta.text = texto;
			} else {
				Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.gameObject.name == linea)?.onClick.Invoke();
			}
		} catch (System.Exception e) {
			// An exception thrown by a listener is logged and the frame loop goes on.
			Debug.Log(e);
		}
	}

	static void Main(string[] args) {
		Construye(args.Length > 0 ? args[0] : "http://127.0.0.1:8080/");
		// Input is read on a background thread so frames keep running while no line has arrived;
		// IsBackground lets the process end even while ReadLine still waits.
		var lineas = new BlockingCollection<string>();
		new Thread(() => {
			for (string l; (l = System.Console.ReadLine()) != null;) lineas.Add(l);
			lineas.CompleteAdding();
		}) { IsBackground = true }.Start();
		// deltaTime is the real time between frames, so game time follows the wall clock; the 16
		// ms sleep allows at most about 60 frames a second.
		var reloj = System.Diagnostics.Stopwatch.StartNew();
		double antes = 0;
		bool imprime = false;
		while (!Motor.terminado) {
			Thread.Sleep(16);
			double ahora = reloj.Elapsed.TotalSeconds;
			Motor.Fotograma((float)(ahora - antes));
			antes = ahora;
			// An action's screen is printed one loop later, after a frame has run its Update,
			// coroutines and animations, and only one line is taken a frame. With input A then B:
			// frame, act A; frame, print, act B; frame, print, input complete, stop.
			if (imprime) System.Console.Write("--- pantalla\n" + Motor.Pantalla());
			imprime = lineas.TryTake(out string linea);
			if (imprime) Accion(linea);
			else if (lineas.IsCompleted) break;
		}
	}
}
