// Stand-in for Rosco's web service (registra_acceso.php on the letters and scores hosts), which can't
// be had here: a small HTTP server on this machine that answers the game's form posts with JSON.
//   letras (limit): the questions file's letters, in order, at most limit.
//   preguntas (limit, usuario optional): the first limit questions; fewer in the file: status 0.
//   puntuaciones (app, usuario, puntos, flag): stores the score; (app, limit): the best scores first.
// Start: servidor [questions file] [base URL], by default its own preguntas.json and http://127.0.0.1:8080/.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

public static class Servidor {
	public static HttpListener Arranca(string fichero, string url) {
		List<JsonElement> preguntas = JsonSerializer.Deserialize<List<JsonElement>>(File.ReadAllText(fichero));
		var puntuaciones = new List<(string app, string usuario, int puntos)>();
		var http = new HttpListener();
		http.Prefixes.Add(url);
		http.Start();
		// A request that fails on the way (its client gone) is dropped, and the next one is served.
		Task.Run(() => {
			while (http.IsListening) {
				try { Atiende(http.GetContext(), preguntas, puntuaciones); } catch (Exception) { }
			}
		});
		return http;
	}

	static void Atiende(HttpListenerContext ctx, List<JsonElement> preguntas, List<(string app, string usuario, int puntos)> puntuaciones) {
		NameValueCollection form = HttpUtility.ParseQueryString(new StreamReader(ctx.Request.InputStream).ReadToEnd());
		object respuesta;
		try {
			respuesta = ctx.Request.Url.AbsolutePath.TrimEnd('/').Split('/').Last() switch {
				"letras" => Correcto(preguntas.Take(Entero(form, "limit")).Select(p => new { Letra = p.GetProperty("Letra").GetString() })),
				"preguntas" => Preguntas(preguntas, Entero(form, "limit")),
				"puntuaciones" => Puntuaciones(puntuaciones, form),
				_ => throw new ArgumentException("no hay servicio en " + ctx.Request.Url.AbsolutePath)
			};
		} catch (ArgumentException e) {
			respuesta = new { status = 0, error = e.Message };
		}
		byte[] cuerpo = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(respuesta));
		ctx.Response.ContentType = "application/json; charset=utf-8";
		ctx.Response.OutputStream.Write(cuerpo);
		ctx.Response.Close();
	}

	static object Correcto(object datos) { return new { status = 1, data = datos }; }

	static object Preguntas(List<JsonElement> preguntas, int limite) {
		if (preguntas.Count < limite) throw new ArgumentException("solo hay " + preguntas.Count + " preguntas");
		return Correcto(preguntas.Take(limite));
	}

	static object Puntuaciones(List<(string app, string usuario, int puntos)> puntuaciones, NameValueCollection form) {
		string app = Campo(form, "app");
		if (form["usuario"] == null && form["puntos"] == null) {
			return Correcto(puntuaciones.Where(p => p.app == app).OrderByDescending(p => p.puntos).Take(Entero(form, "limit")).Select(p => new { Usuario = p.usuario, Puntos = p.puntos }));
		}
		var registro = (app, Campo(form, "usuario"), Entero(form, "puntos"));
		Campo(form, "flag");
		puntuaciones.Add(registro);
		return new { status = 1, registro_id = puntuaciones.Count };
	}

	static string Campo(NameValueCollection form, string nombre) {
		return form[nombre] ?? throw new ArgumentException("falta el campo " + nombre);
	}

	static int Entero(NameValueCollection form, string nombre) {
		return int.TryParse(Campo(form, nombre), out int valor) ? valor : throw new ArgumentException("el campo " + nombre + " no es un numero");
	}

	static void Main(string[] args) {
		string url = args.Length > 1 ? args[1] : "http://127.0.0.1:8080/";
		Arranca(args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "preguntas.json"), url);
		Console.WriteLine("Servicio de Rosco en " + url);
		Thread.Sleep(Timeout.Infinite);
	}
}
