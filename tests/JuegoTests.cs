using System.Globalization;
using System.Linq;
using HeathenEngineering.OSK.v2;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs 1 to 14 in the scene that ejemplo builds, with the player's actions of ejemplo.
public class JuegoTests : Prueba {
	static string Pantalla { get { return Motor.Pantalla(); } }
	/// <summary>
	/// Takes the first object of type T.
	/// </summary>
	static T Busca<T>() { return Object.FindObjectsOfType<T>()[0]; }
	static CambiaCanvas Pantallas { get { return GameObject.FindWithTag("GestionPantallas").GetComponent<CambiaCanvas>(); } }

	static void Juega(params string[] acciones) {
		foreach (string accion in acciones) Escena.Accion(accion);
	}

	static void HastaRosco(string url) {
		Escena.Construye(url);
		// 0.1 s (5 frames) lets the scene start before the first action.
		Pasos(.1f);
		Juega("Jugar", "Nombre=ABC", "OK");
	}

	void HastaPreguntas() {
		HastaRosco(Servicio());
		Hasta(() => Pantalla.Contains("Pregunta: Con la A"));
		// The 0.6 s wait lets the question's entry finish. LanzaAniEsperaAlClipEnCadaEntrada shows
		// that an answer given sooner is ignored.
		Pasos(.6f);
	}

	[Fact]
	public void PantallasSiguenYSinUsoVuelvenAlInicio() {
		Escena.Construye(UrlLibre());
		Pasos(.1f);
		Juega("Jugar");
		// At 29 s without input the keyboard screen is still up; by 31 s the game is back on the
		// start screen.
		Pasos(29);
		Assert.Contains("Teclado", Pantalla);
		Pasos(2);
		Assert.Contains("Jugar", Pantalla);
		Pantallas.canvasActual = 3;
		// From screen 3 the next screen wraps around to 0.
		Pantallas.SiguienteCanvas();
		Assert.Equal(0, Pantallas.canvasActual);
		Assert.Contains("Jugar", Pantalla);
	}

	[Fact]
	public void NombreDelCampoYSinNombreSeQueda() {
		Escena.Construye(UrlLibre());
		Pasos(.1f);
		// OK with an empty name must keep screen 1.
		Juega("Jugar", "OK");
		Assert.Equal(1, Pantallas.canvasActual);
		Juega("Nombre=XYZ", "OK");
		Assert.Equal(2, Pantallas.canvasActual);
		Assert.Equal("XYZ", Busca<GestionPuntuaciones>().usuario);
		Assert.Equal("", Busca<GestionPuntuaciones>().campoEntrada.text);
	}

	[Fact]
	public void TecladoEnMayusculasHastaTresLetras() {
		Escena.Construye(UrlLibre());
		Pasos(.1f);
		Juega("Jugar");
		Pasos(1.1f);
		// Typing A, Shift, B must print "Ab".
		Juega("Teclado", "A", "Shift", "B");
		Assert.Contains("Salida: Ab", Pantalla);
		// A Return key that the scene lacks is built here and tied to the scene's keyboard. After
		// Borrar leaves "A", pressing it appends "\n".
		OnScreenKeyboardKey intro = new GameObject("Intro").AddComponent<OnScreenKeyboardKey>();
		intro.type = KeyClass.Return;
		intro.key = "\n";
		intro.keyboard = Busca<OnScreenKeyboard>();
		Juega("Borrar");
		intro.PressKey();
		Assert.Equal("A\n", Busca<KeyboardController>().outputText.text);
		// Borrar drops the "\n". Of C, D and E only three letters in all fit, so the output ends
		// as "ACD".
		Juega("Borrar", "Shift", "C", "D", "E");
		Pasos(1.1f);
		Assert.Contains("Salida: ACD", Pantalla);
		Assert.DoesNotContain("Shift", Pantalla);
		Juega("OK");
		Assert.Equal("ACD", Busca<GestionPuntuaciones>().usuario);
	}

	[Fact]
	public void RoscoColocaLasLetrasEnElCirculoYEmpiezanLasPreguntas() {
		HastaRosco(Servicio());
		Transform letras = Busca<ColocaRosco>().contenedor;
		Hasta(() => letras.childCount == 2);
		var a = (RectTransform)letras.Find("A");
		Assert.Equal(new Vector2(-960, -540), a.anchoredPosition);
		Hasta(() => Pantalla.Contains("Pregunta: Con la A"));
		// Camera plus the 7 letters of the questions file.
		Assert.Equal(8, letras.childCount);
		Assert.Equal(new Vector2(0, 400), a.anchoredPosition);
		var c = (RectTransform)letras.Find("C");
		// C is index 2 of 7 on a radius-400 circle measured from the top. The angle 2/7 × 6.28 ≈
		// 1.794 rad gives x ≈ 390 and y ≈ -88.7.
		Assert.Equal(Mathf.Sin(2 / 7f * 6.28f) * 400, c.anchoredPosition.x, .01f);
		Assert.Equal(Mathf.Cos(2 / 7f * 6.28f) * 400, c.anchoredPosition.y, .01f);
		Assert.Contains("B: [pendiente]", Pantalla);
	}

	[Fact]
	public void ConBypassAniLasLetrasQuedanEnSuSitioDeUnaVez() {
		Escena.Construye(Servicio());
		// Set before the start frames so the first placement already skips the animation.
		Busca<ColocaRosco>().bypassAni = true;
		Pasos(.1f);
		Juega("Jugar", "Nombre=ABC", "OK");
		Transform letras = Busca<ColocaRosco>().contenedor;
		Hasta(() => letras.childCount > 1);
		Assert.Equal(8, letras.childCount);
		Assert.Equal(new Vector2(0, 400), ((RectTransform)letras.Find("A")).anchoredPosition);
		Assert.Null(letras.Find("G").GetComponent<Coloca1Sprite>());
	}

	[Fact]
	public void PreguntasMarcanAciertosYFallosYEnvianLaPuntuacion() {
		HastaPreguntas();
		// Answers for letters A to E with their expected marks: three right, two wrong.
		foreach (var (respuesta, letra, sprite) in new[] { ("2", "A", "acertado"), ("1", "B", "fallado"), ("1", "C", "acertado"), ("1", "D", "fallado"), ("1", "E", "acertado") }) {
			Assert.Contains(letra + ": [actual]", Pantalla);
			Juega(respuesta);
			Assert.Contains(letra + ": [" + sprite + "]", Pantalla);
			Assert.Contains(sprite == "acertado" ? "respuestaBien" : "respuestaMal", Pantalla);
			// 1.6 s (80 frames) between answers.
			Pasos(1.6f);
		}
		Assert.Equal(3, Veces("AudioSource: acierto"));
		Assert.Equal(2, Veces("AudioSource: fallo"));
		Assert.Equal(3, Pantallas.canvasActual);
		int puntos = int.Parse(Busca<GestionPuntuaciones>().textPuntos.text);
		float tiempo = float.Parse(Busca<GestionPreguntas>().txTiempo.text);
		// The shown time is rounded, so a ±0.5 s band is allowed. For example, a time of 12
		// accepts 3792 to 3808.
		Assert.InRange(puntos, Mathf.RoundToInt((4 - (tiempo + .5f) / 60) * 1000), Mathf.RoundToInt((4 - (tiempo - .5f) / 60) * 1000));
		Hasta(() => Pantalla.Contains("Nombre: ABC"));
		Assert.Contains("Puntuacion: " + puntos, Pantalla);
	}

	// A question answered in the pause before the time runs out is not counted again.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void AlAcabarseElTiempoLasQueQuedanCuentanComoFalladas(bool fallaEnLaPausa) {
		HastaPreguntas();
		Juega("2");
		// One right answer, then the clock is run to its end. In the true case B is answered wrong
		// during the last second, and it still counts once among the 4 failed.
		Pasos(59);
		if (fallaEnLaPausa) Juega("1");
		Pasos(1);
		Assert.Equal(1, Veces("AudioSource: tiempo"));
		Assert.Contains("Total falladas: 4, Puntos: 1000", salida.ToString());
		Assert.Equal(3, Pantallas.canvasActual);
		Hasta(() => Pantalla.Contains("Puntuacion: 1000"));
	}

	[Fact]
	public void PuntuacionesSeEnvianSeListanYSeBorran() {
		Escena.Construye(Servicio());
		Pasos(.1f);
		GestionPuntuaciones puntuaciones = Busca<GestionPuntuaciones>();
		// With no usuario set, the user and score texts are expected hidden.
		puntuaciones.EnviaPuntos(900);
		Assert.False(puntuaciones.textUser.gameObject.activeSelf);
		Assert.False(puntuaciones.textPuntos.gameObject.activeSelf);
		puntuaciones.usuario = "ABC";
		puntuaciones.EnviaPuntos(1200);
		puntuaciones.usuario = "XYZ";
		puntuaciones.EnviaPuntos(3400);
		Pantallas.canvasActual = 2;
		Pantallas.SiguienteCanvas();
		// Ten rows are built, but only the two named scores fill them, highest first. The rest
		// have background, name and score all disabled.
		Hasta(() => puntuaciones.contenedorFilas.childCount == 10);
		FilaPuntuaciones[] filas = Object.FindObjectsOfType<FilaPuntuaciones>();
		Assert.Equal(new[] { "XYZ", "ABC" }, filas.Take(2).Select(f => f.nombre.text));
		Assert.Equal("3400", filas[0].puntuacion.text);
		Assert.All(filas.Skip(2), f => Assert.False(f.fondo.enabled || f.nombre.enabled || f.puntuacion.enabled));
		Assert.Contains("Usuario: XYZ", Pantalla);
		Juega("Volver");
		// Volver must remove every row and return to the start screen.
		Assert.Equal(0, puntuaciones.contenedorFilas.childCount);
		Assert.Contains("Jugar", Pantalla);
	}

	[Theory]
	[InlineData("letras")]
	[InlineData("preguntas")]
	public void SinServicioSaleElPanelDeErrorYSuInicioVuelveAlPrincipio(string caido) {
		// Either the whole scene points at a dead port, or only the questions URL does, after
		// letters came from the service.
		HastaRosco(caido == "letras" ? UrlLibre() : Servicio());
		Busca<GestionPreguntas>().phpFileList = UrlLibre();
		Hasta(() => Pantalla.Contains("Mensaje: No ha funcionado la conexion"));
		Juega("Inicio");
		Assert.Equal(0, Pantallas.canvasActual);
		Assert.Empty(Object.FindObjectsOfType<PanelError>());
		// The error panel must be destroyed, not just hidden, so none remains under screen 2.
		Assert.Null(Pantallas.listaCanvas[2].transform.Find("PanelError"));
	}

	[Fact]
	public void RespuestaConEstadoCeroSeAnotaYNoSigue() {
		string url = Servicio();
		Escena.Construye(url);
		// The scores service lacks "app" here, so it answers status 0 and no tile may appear.
		Busca<ColocaRosco>().phpLettersList = url + "puntuaciones";
		Pasos(.1f);
		Juega("Jugar", "Nombre=ABC", "OK");
		Hasta(() => salida.ToString().Contains("Ha habido un error en www: falta el campo app"));
		Pasos(3);
		Assert.Equal(1, Busca<ColocaRosco>().contenedor.childCount);

		// Reset starts a second scene in the same test while keeping the service running.
		Motor.Reinicia();
		Escena.Construye(url);
		Busca<GestionPreguntas>().numPreguntas = 8;
		Pasos(.1f);
		Juega("Jugar", "Nombre=ABC", "OK");
		// The questions file holds 7, so asking for 8 gets status 0.
		Hasta(() => salida.ToString().Contains("Ha habido un error en www: solo hay 7 preguntas"));
		Assert.DoesNotContain("Pregunta:", Pantalla);
	}

	[Fact]
	public void HiddenButtomCodigos() {
		Escena.Construye(UrlLibre());
		Pasos(.1f);
		HiddenButtom codigos = Busca<HiddenButtom>();
		// Each code is typed into the field and then takes effect on the hidden button. An unknown
		// code turns the debug sign, FPS view and credits text back off.
		Juega("Codigo=deb", "Oculto");
		Assert.True(codigos.cartelDebug.activeSelf && codigos.visualizadorFPS.activeSelf);
		Juega("Codigo=cub", "Oculto", "Creditos");
		Assert.Contains("Texto: Powered by: lumora.example", Pantalla);
		Juega("Codigo=vel", "Oculto", "Creditos");
		// Each URL must be opened exactly once.
		Assert.Equal(1, Veces("OpenURL: http://lumora.example"));
		Assert.Equal(1, Veces("OpenURL: http://velvane.example"));
		Juega("Codigo=ros", "Oculto");
		Assert.True(codigos.roscoScript.bypassAni);
		Assert.Contains("Ani Rosco Off", Pantalla);
		Juega("Codigo=xyz", "Oculto");
		Assert.False(codigos.cartelDebug.activeSelf || codigos.visualizadorFPS.activeSelf);
		Assert.DoesNotContain("Powered", Pantalla);
	}

	[Fact]
	public void LanzaAniEsperaAlClipEnCadaEntrada() {
		HastaPreguntas();
		Juega("2");
		Pasos(1.06f);
		Assert.Contains("Pregunta: Con la B", Pantalla);
		// An answer given right after the new question shows must be ignored; after 0.6 s the same
		// answer counts.
		Juega("3");
		Assert.Contains("B: [actual]", Pantalla);
		Pasos(.6f);
		Juega("3");
		Assert.Contains("B: [acertado]", Pantalla);
	}

	[Fact]
	public void AccionesAlMostrarYOcultarLaPantalla() {
		HastaRosco(Servicio());
		Transform letras = Busca<ColocaRosco>().contenedor;
		Assert.True(letras.GetChild(0).gameObject.activeSelf);
		Hasta(() => letras.childCount > 3);
		// Going back to the first screen must delete the tiles and switch off the camera's
		// picture.
		Pantallas.PrimerCanvas();
		Assert.Equal(1, letras.childCount);
		Assert.False(letras.GetChild(0).gameObject.activeSelf);
	}

	[Fact]
	public void EscapeSale() {
		Escena.Construye(UrlLibre());
		Pasos(.1f);
		Assert.False(Motor.terminado);
		Juega("Escape");
		// One frame lets the Escape key reach Application.Quit, which sets Motor.terminado.
		Pasos(Paso);
		Assert.True(Motor.terminado);
	}

	[Fact]
	public void FondoAvanzaYVuelveACero() {
		Escena.Construye(UrlLibre());
		Pasos(Paso);
		Material fondo = Busca<AnimaFondo>().GetComponent<Renderer>().material;
		Assert.InRange(fondo.mainTextureScale.x, 1, 1.5f);
		float x = fondo.mainTextureOffset.x;
		Pasos(1);
		// Bounds are 0.004 and 0.4 for one second of advance.
		Assert.InRange(fondo.mainTextureOffset.x - x, .05f * 2 * Paso * 2, .05f * 4 * 2);
		// Just under 10, one more frame must bring the offset to exactly 0.
		fondo.mainTextureOffset = new Vector2(9.9999f, 0);
		Pasos(Paso);
		Assert.Equal(0, fondo.mainTextureOffset.x);
	}

	[Fact]
	public void FPSBarrasYEtiquetas() {
		Escena.Construye(UrlLibre());
		Pasos(.1f);
		Juega("Codigo=deb", "Oculto");
		Pasos(4);
		// Skips the first label line and drops the "GUI.Label " prefix. Values are parsed with the
		// current culture, while the box text below uses the invariant one.
		float[] Etiquetas() => Pantalla.Split('\n').Where(l => l.StartsWith("GUI.Label ")).Skip(1).Select(l => float.Parse(l.Substring(10), CultureInfo.CurrentCulture)).ToArray();
		float[] a50 = Etiquetas();
		// The third label is 50 at 0.02 s frames. After 100 frames of 0.04 s it must read 25, with
		// the first label not lower and the second lower.
		Assert.Equal(50, a50[2], .01f);
		Assert.Contains("GUI.Box (x:38.40, y:540.00, width:96.00, height:" + (-10.8f * a50[0]).ToString("F2", CultureInfo.InvariantCulture), Pantalla);
		for (int i = 0; i < 100; i++) Motor.Fotograma(.04f);
		float[] a25 = Etiquetas();
		Assert.True(a25[0] >= a50[0]);
		Assert.Equal(25, a25[2], .01f);
		Assert.True(a25[1] < a50[1]);
	}

	[Fact]
	public void WebCamFrontalEnElMaterialAjustadaAlAspecto() {
		// Among two devices the front-facing one is expected to play.
		WebCamTexture.devices = new[] { new WebCamDevice { name = "Trasera" }, new WebCamDevice { name = "Frontal", isFrontFacing = true } };
		HastaRosco(UrlLibre());
		Pasos(.1f);
		GameObject camara = Busca<ColocaRosco>().pantallaCam;
		Assert.IsType<WebCamTexture>(camara.GetComponent<WebCamMat>().materialCam.mainTexture);
		Assert.Equal(1, Veces("WebCamTexture.Play: Frontal"));
		// Expected y scale is 4 / 1.25 = 3.2.
		Assert.Equal(4 / 1.25f, camara.transform.localScale.y, .001f);

		WebCamTexture.devices = new[] { new WebCamDevice { name = "Trasera" } };
		Motor.Reinicia();
		HastaRosco(UrlLibre());
		Pasos(.1f);
		// With only a rear device, no texture is put on the material.
		Assert.Null(Busca<WebCamMat>().materialCam.mainTexture);
	}
}
