using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts on an empty engine stand-in, with what the scripts print kept in salida, and steps
// frames at a fixed deltaTime.
public abstract class Prueba : IDisposable {
	protected const float Paso = .02f;
	protected readonly StringWriter salida = new StringWriter();
	HttpListener servidor;

	protected Prueba() {
		Console.SetOut(salida);
		Motor.Reinicia();
	}

	// A free port of this machine, where nothing answers.
	protected static string UrlLibre() {
		var escucha = new TcpListener(IPAddress.Loopback, 0);
		escucha.Start();
		int puerto = ((IPEndPoint)escucha.LocalEndpoint).Port;
		escucha.Stop();
		return "http://127.0.0.1:" + puerto + "/";
	}

	// The service stand-in, with its questions file, on a free port.
	protected string Servicio() {
		string url = UrlLibre();
		servidor = Servidor.Arranca(Path.Combine(AppContext.BaseDirectory, "preguntas.json"), url);
		return url;
	}

	protected static void Pasos(float segundos) {
		for (int i = 0; i < Math.Round(segundos / Paso); i++) Motor.Fotograma(Paso);
	}

	// Steps frames until the condition holds; the service answers in real time.
	protected static void Hasta(Func<bool> condicion) {
		for (int i = 0; i < 3000 && !condicion(); i++) {
			Motor.Fotograma(Paso);
			Thread.Sleep(1);
		}
		Assert.True(condicion());
	}

	protected int Veces(string texto) { return salida.ToString().Split('\n').Count(l => l.Contains(texto)); }

	public void Dispose() { servidor?.Close(); }
}
