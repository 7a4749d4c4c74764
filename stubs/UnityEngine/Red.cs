// Stand-in for the Unity engine (not Unity's code): WWW posts its WWWForm over HTTP and sets text or
// error. Requests go out one at a time, in the order they were made.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine {
	public class WWWForm {
		internal List<KeyValuePair<string, string>> campos = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { campos.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	public class WWW {
		static readonly HttpClient cliente = new HttpClient();
		static Task cola = Task.CompletedTask;
		public string text, error;
		volatile bool hecho;

		public WWW(string url, WWWForm form) {
			cola = cola.ContinueWith(_ => Envia(url, form)).Unwrap();
		}

		public bool isDone { get { return hecho; } }

		async Task Envia(string url, WWWForm form) {
			try {
				HttpResponseMessage respuesta = await cliente.PostAsync(url, new FormUrlEncodedContent(form.campos));
				text = await respuesta.Content.ReadAsStringAsync();
				if (!respuesta.IsSuccessStatusCode) error = (int)respuesta.StatusCode + " " + respuesta.ReasonPhrase;
			} catch (Exception e) {
				error = e.Message;
			}
			hecho = true;
		}
	}
}
