// Stand-in for the Unity engine (not Unity's code): time, log, input, screen, canvas, immediate GUI,
// renderer and materials, textures, the webcam, sprites and audio. The stand-in webcam serves a device
// list that the host may set and, like a camera, gives a 16x16 placeholder until the frame after Play, then
// the size that was asked of it; AudioSource prints the clip it plays.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Application {
		public static void Quit() { Motor.terminado = true; }
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
	}

	public enum KeyCode { Escape }

	public static class Input {
		public static bool GetKeyDown(KeyCode key) { return Motor.teclas.Contains(key); }
	}

	public static class Screen {
		public static int width { get { return 1920; } }
		public static int height { get { return 1080; } }
	}

	public class Canvas : Behaviour {
		public float scaleFactor = 1;
		public Rect pixelRect { get { return new Rect(0, 0, Screen.width, Screen.height); } }
	}

	public class GUIStyle {
	}

	public static class GUI {
		// What OnGUI drew in the last frame, for the screen print.
		internal static List<string> dibujado = new List<string>();

		public static void Box(Rect position, string text) { dibujado.Add("GUI.Box " + position + " " + text); }
		public static void Label(Rect position, string text, GUIStyle style) { dibujado.Add("GUI.Label " + text); }
	}

	public class Texture : Object {
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
	}

	public struct Color {
	}

	// Reached only from WebCamMat.GrabaCaptura, which nothing calls: it needs no more than to compile.
	public class Texture2D : Texture {
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public void SetPixels(Color[] colors) { throw new NotSupportedException(); }
		public void Apply() { throw new NotSupportedException(); }
		public byte[] EncodeToPNG() { throw new NotSupportedException(); }
	}

	public struct WebCamDevice {
		public string name { get; set; }
		public bool isFrontFacing { get; set; }
	}

	public class WebCamTexture : Texture {
		public static WebCamDevice[] devices { get; set; } = { new WebCamDevice { name = "Camara", isFrontFacing = true } };
		public float requestedFPS;
		readonly string dispositivo;
		readonly int anchoPedido, altoPedido;
		int fotogramaPlay = int.MaxValue;

		public override int width { get { return Motor.fotograma > fotogramaPlay ? anchoPedido : 16; } }
		public override int height { get { return Motor.fotograma > fotogramaPlay ? altoPedido : 16; } }

		public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight) : this(deviceName, requestedWidth, requestedHeight, 0) { }
		public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS) {
			dispositivo = deviceName;
			anchoPedido = requestedWidth;
			altoPedido = requestedHeight;
			this.requestedFPS = requestedFPS;
		}

		public void Play() {
			fotogramaPlay = Motor.fotograma;
			Debug.Log("WebCamTexture.Play: " + dispositivo);
		}

		public void Stop() { Debug.Log("WebCamTexture.Stop: " + dispositivo); }

		public Color[] GetPixels() { throw new NotSupportedException(); }
	}

	public class Material : Object {
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		public Vector2 mainTextureScale = Vector2.one;
		readonly Dictionary<string, Matrix4x4> matrices = new Dictionary<string, Matrix4x4>();

		public void SetMatrix(string name, Matrix4x4 value) { matrices[name] = value; }
		public Matrix4x4 GetMatrix(string name) { return matrices[name]; }
	}

	public class Renderer : Component {
		public Material material;
	}

	public class GUITexture : Behaviour {
		public Rect pixelInset;
		public Texture texture;
	}

	public class Sprite : Object {
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {
		public void PlayOneShot(AudioClip clip) { Debug.Log("AudioSource: " + clip); }
	}
}
