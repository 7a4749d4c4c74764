/*
 * Tests components one at a time on objects built by hand. Each test starts from an engine reset
 * by Prueba, steps fixed 0.02 s frames with Pasos, and counts printed lines with Veces. Nuevo
 * makes each object, with an optional parent. Rosco, Posicion, Letras and EnSuSitio build and read
 * a ring of letter tiles for the two placement tests, which both use child 0 of the container as
 * the camera's picture.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs 15 to 20: components that the game's scene does not use, each on the few objects it needs.
public class ComponentesTests : Prueba {
	static GameObject Nuevo(string nombre, Transform padre) {
		var g = new GameObject(nombre);
		// With a null parent the object stays at the root.
		if (padre != null) g.transform.SetParent(padre, false);
		return g;
	}

	/// <summary>
	/// Clip lengths are 1 s and 0.5 s. The checks expect no "Fin ani" line by 0.7 s (35 frames),
	/// "Fin ani0" by 0.9 s, no "Fin ani1" by 1.2 s, and "Fin ani1" by 1.4 s. Exactly two lines by
	/// 3.4 s means nothing more fires after the last clip.
	/// </summary>
	[Theory]
	[InlineData(typeof(TestAnimaciones))]
	[InlineData(typeof(TestAnimacionesUp))]
	public void CadaClipAlLlegarASuEventoLanzaElSiguiente(Type tipo) {
		GameObject g = Nuevo("Animado", null);
		// The two tested types are distinct, so their "clips" field is set by reflection. Both
		// clips share the name "a".
		tipo.GetField("clips").SetValue(g.AddComponent(tipo), new[] { new AnimationClip { name = "a", length = 1 }, new AnimationClip { name = "a", length = .5f } });
		// An Animation is added only when the tested type has not already put one on the object.
		if (g.GetComponent<Animation>() == null) g.AddComponent<Animation>();
		Pasos(.7f);
		Assert.Equal(0, Veces("Fin ani"));
		Pasos(.2f);
		Assert.Equal(1, Veces("Fin ani0"));
		Pasos(.3f);
		Assert.Equal(0, Veces("Fin ani1"));
		Pasos(.2f);
		Assert.Equal(1, Veces("Fin ani1"));
		Pasos(2);
		Assert.Equal(2, Veces("Fin ani"));
	}

	[Fact]
	public void CorrutinaDeStartAcabaTresSegundosDespues() {
		Nuevo("Corrutina", null).AddComponent<TestCoroutine>();
		Pasos(2.9f);
		Assert.Equal(0, Veces("Done"));
		Pasos(.2f);
		string[] lineas = salida.ToString().Split('\n');
		// Substring(9) and Substring(5) skip "Starting " and "Done ". The one-frame tolerance on
		// the 3 s difference allows for the coroutine ending on a frame boundary.
		float inicio = float.Parse(lineas.Single(l => l.StartsWith("Starting ")).Substring(9));
		float fin = float.Parse(lineas.Single(l => l.StartsWith("Done ")).Substring(5));
		Assert.Equal(3, fin - inicio, Paso + .001f);
	}

	[Fact]
	public void AccionAlActivarseCadaVez() {
		GameObject g = Nuevo("Acciones", null);
		// The object is inactive when the component and listener are added, so each of the two
		// activations below produces exactly one line.
		g.SetActive(false);
		AccionesOnEnable_Test acciones = g.AddComponent<AccionesOnEnable_Test>();
		acciones.accion.AddListener(() => acciones.SomethingToDo("hola"));
		g.SetActive(true);
		g.SetActive(false);
		g.SetActive(true);
		Assert.Equal(2, Veces("I done did something! hola"));
	}

	[Fact]
	public void WebCamDePrueba() {
		// WebCamTexture.devices is static, so the test sets its own list. "Primera" is first and
		// "Segunda" is the front-facing one.
		WebCamTexture.devices = new[] { new WebCamDevice { name = "Primera" }, new WebCamDevice { name = "Segunda", isFrontFacing = true } };
		Text debug = Nuevo("Debug", null).AddComponent<Text>();
		GameObject g = Nuevo("Cam", null);
		g.SetActive(false);
		g.AddComponent<Renderer>().material = new Material();
		g.AddComponent<testWebCam>().debugText = debug;
		g.SetActive(true);
		Pasos(2 * Paso);
		var textura = (WebCamTexture)g.GetComponent<Renderer>().material.mainTexture;
		Assert.Equal(1, Veces("WebCamTexture.Play: Primera"));
		// The test adds no GUITexture, so these checks expect testWebCam to have put one there
		// holding the same texture.
		Assert.Same(textura, g.GetComponent<GUITexture>().texture);
		Assert.Equal(new Rect(0, 0, 1280, 1024), g.GetComponent<GUITexture>().pixelInset);
		Assert.Contains("Device:Segunda | IS FRONT FACING:True", debug.text);

		GameObject lienzo = Nuevo("Lienzo", null);
		lienzo.AddComponent<Canvas>();
		testWebCamSprite sprite = Nuevo("Sprite", lienzo.transform).AddComponent<testWebCamSprite>();
		sprite.canvas = sprite.gameObject.AddComponent<Image>();
		sprite.debugText = debug;
		sprite.rott = new Vector3(0, 0, 90);
		sprite.scall = new Vector3(2, 1, 1);
		Pasos(2 * Paso);
		Assert.IsType<WebCamTexture>(sprite.canvas.material.mainTexture);
		Assert.Equal(1, Veces("WebCamTexture.Play: Segunda"));
		Assert.Contains("Canvas: (x:0.00, y:0.00, width:1920.00, height:1080.00)", debug.text);
		// The values fit a 90° z rotation times a (2,1,1) scale. The rotation columns (0,1) and
		// (-1,0) become (0,2) and (-1,0), giving m[1,0]=2, m[0,1]=-1 and m[0,0]=0.
		Matrix4x4 m = sprite.canvas.material.GetMatrix("_Rotation");
		Assert.Equal(2, m[1, 0], .0001f);
		Assert.Equal(-1, m[0, 1], .0001f);
		Assert.Equal(0, m[0, 0], .0001f);
	}

	// Child 0 of the container is the camera's picture; the tiles come from a prefab under an inactive holder.
	static (Transform contenedor, GameObject camara, GameObject clon) Rosco(Transform lienzo) {
		Transform contenedor = Nuevo("Contenedor", lienzo).transform;
		GameObject camara = Nuevo("Camara", contenedor);
		GameObject moldes = Nuevo("Moldes", lienzo);
		// The holder is inactive, so the tile template under it never shows or runs.
		moldes.SetActive(false);
		GameObject clon = Nuevo("Letra", moldes.transform);
		clon.AddComponent<Image>();
		// Letras reads each tile's letter from this child Text.
		clon.AddComponent<Coloca1Sprite>().texto = Nuevo("Texto", clon.transform).AddComponent<Text>();
		return (contenedor, camara, clon);
	}

	static Transform Posicion(Transform padre, Vector2 anclaje, Vector2 posicion) {
		var r = (RectTransform)Nuevo("Posicion", padre).transform;
		r.anchorMax = anclaje;
		r.anchoredPosition = posicion;
		// The placement test reads anchoredPosition (-300,0) back from posicionIniA, so this
		// localPosition write must not disturb it.
		r.localPosition = new Vector3(0, posicion.y);
		return r;
	}

	static string[] Letras(Transform contenedor) {
		// Starts at child 1 to skip the camera's picture, giving childCount - 1 letters.
		return Enumerable.Range(1, contenedor.childCount - 1).Select(i => contenedor.GetChild(i).GetChild(0).GetComponent<Text>().text).ToArray();
	}

	static void EnSuSitio(Transform letra, float x, float y) {
		Vector2 posicion = ((RectTransform)letra).anchoredPosition;
		Assert.Equal(x, posicion.x, .5f);
		Assert.Equal(y, posicion.y, .5f);
	}

	[Fact]
	public void ColocaRosco0PoneLasLetrasEnElCirculoYLasBorra() {
		GameObject lienzo = Nuevo("Lienzo", null);
		lienzo.AddComponent<Canvas>();
		var (contenedor, camara, clon) = Rosco(lienzo.transform);
		ColocaRosco0 rosco = lienzo.AddComponent<ColocaRosco0>();
		rosco.debugText = lienzo.AddComponent<Text>();
		(rosco.contenedor, rosco.pantallaCam, rosco.clon) = (contenedor, camara, clon);
		rosco.posicionIniA = Posicion(lienzo.transform, Vector2.one, new Vector2(-300, 0));
		rosco.posicionIniB = Posicion(lienzo.transform, Vector2.one, new Vector2(300, 0));
		rosco.posicionUp = Posicion(lienzo.transform, new Vector2(.5f, 1), new Vector2(0, -400));
		rosco.posiciones = new[] { rosco.posicionUp };
		rosco.letras = new[] { "X", "Y", "Z", "W" };
		rosco.Inicia();
		// After 0.32 s (16 frames) only the first tile exists, and it is still at posicionIniA.
		Pasos(.32f);
		Assert.Equal(2, contenedor.childCount);
		Assert.Equal(new Vector2(-300, 0), ((RectTransform)contenedor.GetChild(1)).anchoredPosition);
		Pasos(3);
		Assert.Equal(new[] { "X", "Y", "Z", "W" }, Letras(contenedor));
		EnSuSitio(contenedor.GetChild(1), 0, 140);
		EnSuSitio(contenedor.GetChild(2), -200, 340);
		int hijos = lienzo.transform.childCount;
		// Deleting must keep the canvas's own child count, leave only the camera under the
		// container, and switch the camera off.
		rosco.BorraElementos();
		Assert.Equal(1, contenedor.childCount);
		Assert.Equal(hijos, lienzo.transform.childCount);
		Assert.False(camara.activeSelf);
	}

	[Fact]
	public void ColocaSpritesPoneLasLetrasEnElCirculoYLasBorra() {
		GameObject lienzo = Nuevo("Lienzo", null);
		var (contenedor, camara, clon) = Rosco(lienzo.transform);
		// This variant sits on the container itself, so it has no contenedor field to set.
		ColocaSprites rosco = contenedor.gameObject.AddComponent<ColocaSprites>();
		rosco.debugText = lienzo.AddComponent<Text>();
		(rosco.pantallaCam, rosco.clon) = (camara, clon);
		rosco.posicionIniA = Posicion(lienzo.transform, Vector2.one, new Vector2(-300, 0));
		rosco.posicionIniB = rosco.posicionIniA;
		// Six targets at y = 300, 220, 140, 60, -20 and -100, all with x 0.
		rosco.posiciones = Enumerable.Range(0, 6).Select(i => Posicion(lienzo.transform, Vector2.one, new Vector2(0, 300 - 80 * i))).ToArray();
		rosco.letras = new[] { "X", "Y" };
		// Inicia is expected to switch the camera's picture back on.
		camara.SetActive(false);
		rosco.Inicia();
		Assert.True(camara.activeSelf);
		Pasos(3);
		Assert.Equal(new[] { "X", "Y" }, Letras(contenedor));
		EnSuSitio(contenedor.GetChild(1), 0, 200);
		EnSuSitio(contenedor.GetChild(2), 0, -200);
		rosco.BorraElementos();
		Assert.Equal(1, contenedor.childCount);
		Assert.False(camara.activeSelf);
	}

	[Fact]
	public void AspectosEnCicloConEspejo() {
		GameObject g = Nuevo("Pantalla", null);
		// Scale y is 2, so aspect 1.5 gives x = -3 and aspect 2 gives x = -4. The sign is
		// negative, mirrored. A second Cambia cycles back to 1.5, and y stays 2.
		g.transform.localScale = new Vector3(1, 2, 1);
		CambiaAspecto aspecto = g.AddComponent<CambiaAspecto>();
		aspecto.aspectos = new[] { 1.5f, 2f };
		Pasos(Paso);
		Assert.Equal(-3, g.transform.localScale.x);
		aspecto.Cambia();
		Assert.Equal(-4, g.transform.localScale.x);
		aspecto.Cambia();
		Assert.Equal(-3, g.transform.localScale.x);
		Assert.Equal(2, g.transform.localScale.y);
	}
}
