/*
 * Runs one timed quiz round. Inicio resets state and posts a request for numPreguntas questions,
 * and the reply either shows an error panel or starts the round. Each question marks its letter on
 * the ring, fills the four answers and waits for the panel animation, and CompruebaResultado
 * scores a click, pauses, then loads the next question. Update measures elapsed time against
 * tiempoMax while numActual is above zero. Finalizar is reached after the last question or on
 * timeout; it zeroes numActual, computes the score and hands it to GestionPuntuaciones on the same
 * GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

public class GestionPreguntas : MonoBehaviour {

	/// <summary>
	/// 1-based number of the question on screen, incremented when that question is loaded; zero
	/// means no round is running, which stops the timer in Update.
	/// </summary>
	int numActual;
	int falladas;
	/// <summary>
	/// 1-based number of the right answer, compared with the button number passed to
	/// CompruebaResultado.
	/// </summary>
	int correcta;

	public GameObject panelPreguntas;
	public Text txPregunta;
	public Text[] txRespuestas;
	public Sprite spRespuesta;
	public Sprite spRespuestaBien;
	public Sprite spRespuestaMal;
	public GestionAnimaciones aniPreguntas;

	public AudioSource objetoAudio;
	public AudioClip acAcierto;
	public AudioClip acFallo;
	public AudioClip acTimeOut;
	float tiempo;
	float tiempo0;

	public GameObject panelTiempo;
	public Text txTiempo;
	public Image imReloj;

	public Transform panelRosco;
	public Sprite spPendiente;
	public Sprite spActual;
	public Sprite spFallado;
	public Sprite spAcertado;
	Vector2 size0sp;

	/// <summary>
	/// esperando is true while a result is shown or the question animation runs, and clicks are
	/// ignored then; respondida records whether the current question got an answer, for the timeout
	/// count.
	/// </summary>
	bool esperando;
	bool respondida;

	public CambiaCanvas GestionPantallas;
	public GameObject panelError;

	public Text debugText;
	private void debug(string texto){
		debugText.text = debugText.text + "\n" + texto;
		print(texto);
	}

	JSONNode jsn;
	public string phpFileList = "http://scores.example/directorioX/registra_acceso.php";

	public int numPreguntas = 5;
	public float esperaResultados = 1.0f;
	public float tiempoMax = 60.0f;
	public float aumentoSpActual = 1.4f;

	void Start(){
		Reset();
	}
	public void Reset(){
		panelPreguntas.SetActive(false);
		panelTiempo.SetActive(false);
		numActual = 0;
		falladas = 0;
		tiempo = 0.0f;
		tiempo0 = 0.0f;
	}
	void Update () {
		if(numActual>0){
			tiempo = Time.time - tiempo0;
			txTiempo.text = Mathf.RoundToInt(tiempo).ToString();
			imReloj.fillAmount = tiempo / tiempoMax;
			if((tiempo / tiempoMax)>=1){
				txTiempo.text = ((int)tiempoMax).ToString();
				imReloj.fillAmount = 1;
				// Every question not yet answered counts as missed: with 5 questions and question
				// 3 on screen unanswered, 5 - 3 + 1 = 3 are added; if it was answered, only 2.
				falladas = falladas + (numPreguntas - numActual + (respondida ? 0 : 1));
				objetoAudio.PlayOneShot (acTimeOut);
				debug("Fin de tiempo! (pregunta actual: "+numActual+")");
				Finalizar();
			}
		}
	}

	public void Inicio(){
		Reset();
		SacaListaPreguntas();
	}
	public void SacaListaPreguntas() {
		WWWForm form = new WWWForm();
		form.AddField("limit", numPreguntas);

		string jugador = GetComponent<GestionPuntuaciones>().usuario;
		if(jugador != null && jugador != string.Empty){
			form.AddField("usuario", jugador);
		}
		WWW w = new WWW(phpFileList, form);

		StartCoroutine(EsperaRespuestaListaPreguntas(w));
	}
	IEnumerator EsperaRespuestaListaPreguntas(WWW respuesta){

		yield return respuesta;
		if(respuesta.error != null){
			debug("WWW Error: " + respuesta.error);

			GameObject newClon = Instantiate (panelError) as GameObject;
			// worldPositionStays false keeps the panel's own layout values under the root of the
			// questions panel's hierarchy.
			newClon.transform.SetParent (panelPreguntas.transform.root, false);
			PanelError error = newClon.GetComponent<PanelError> ();
			error.label.text = "No ha funcionado la conexion con Internet. \nHaga el favor de activarla para continuar.";

		}else{
			jsn = JSONNode.Parse(respuesta.text);
			debug("WWW Preguntas Ok! Text: " + jsn[0]);

			if(jsn["status"].AsInt != 1){
				debug("Ha habido un error en www: "+ jsn["error"]);
				GameObject newClon = Instantiate (panelError) as GameObject;
				newClon.transform.SetParent (panelPreguntas.transform.root, false);
				newClon.GetComponent<PanelError> ().label.text = "Ha habido un error en www: "+ jsn["error"];
				yield break;
			}else{
				IniciaPreguntas();
			}
		}
	}
	void IniciaPreguntas(){
		for(int i=0;i<numPreguntas;i++){
			// Each ring letter is found by the child name given in the reply's Letra field; a name
			// with no match makes Find return null.
			Transform trLetra = panelRosco.Find(jsn["data"][i]["Letra"]);
			trLetra.GetComponent<Image>().sprite = spPendiente;
		}
		// Normal letter size, read from ring child 1, used to enlarge the current letter and to
		// restore it after answering.
		size0sp = panelRosco.GetChild(1).GetComponent<RectTransform>().sizeDelta;
		Vector3 psnZ = panelPreguntas.transform.localPosition;
		panelPreguntas.transform.localPosition = new Vector3(-1200,psnZ.y);

		panelPreguntas.SetActive(true);
		panelTiempo.SetActive(true);
		// The clock starts only here, after the questions arrived, so the network wait is not
		// timed.
		tiempo0 = Time.time;
		StartCoroutine(SiguientePregunta());
	}
	public void CompruebaResultado(int respuesta){
		if(!esperando)StartCoroutine(CompruebaResultadoCo(respuesta));
	}
	IEnumerator CompruebaResultadoCo(int respuesta){
		esperando=true;
		respondida=true;
		// numActual was already incremented when this question loaded, so its entry is numActual -
		// 1.
		Transform trLetra = panelRosco.Find(jsn["data"][(numActual-1)]["Letra"]);
		if(respuesta==correcta){
			trLetra.GetComponent<Image>().sprite = spAcertado;
			txRespuestas[respuesta-1].transform.parent.GetComponent<Image>().sprite = spRespuestaBien;

			objetoAudio.PlayOneShot (acAcierto);
			debug("Correcto!");
		}else{
			falladas++;
			trLetra.GetComponent<Image>().sprite = spFallado;
			txRespuestas[respuesta-1].transform.parent.GetComponent<Image>().sprite = spRespuestaMal;

			objetoAudio.PlayOneShot (acFallo);
			debug("Fallos: "+falladas);
		}

		yield return new WaitForSeconds(esperaResultados);

		txRespuestas[respuesta-1].transform.parent.GetComponent<Image>().sprite = spRespuesta;
		// Time ran out during the pause: Finalizar has already ended the game.
		if(numActual==0) yield break;
		trLetra.GetComponent<RectTransform>().sizeDelta = size0sp;
		esperando=false;
		StartCoroutine(SiguientePregunta());
	}
	IEnumerator SiguientePregunta(){
		if(numActual<numPreguntas){
			Transform trLetra = panelRosco.Find(jsn["data"][numActual]["Letra"]);
			trLetra.GetComponent<Image>().sprite = spActual;
			trLetra.GetComponent<RectTransform>().sizeDelta = size0sp * aumentoSpActual;
			txPregunta.text = jsn["data"][numActual]["Pregunta"];

			for(int i=0;i<4;i++){
				txRespuestas[i].text = jsn["data"][numActual]["Respuesta"+(i+1).ToString()];
			}
			correcta = jsn["data"][numActual]["Correcta"].AsInt;
			numActual++;
			respondida=false;

			// Clicks stay blocked until the entry animation has finished.
			esperando=true;
			yield return StartCoroutine(aniPreguntas.LanzaAni(2));
			esperando=false;
		}else{
			Finalizar();
		}
	}
	int PuntuacionFinal(){
		float ptsxcm = 1000;
		// Example: 5 questions, 1 missed, 30 of 60 seconds used gives (5 - 1 + 1 - 0.5) * 1000 =
		// 4500; negative results are raised to zero.
		int pts = Mathf.RoundToInt( (numPreguntas - falladas + 1 - (tiempo / tiempoMax)) * ptsxcm);
		pts = pts<0 ? 0 : pts;
		return pts;
	}
	void Finalizar(){
		// Zeroing numActual first stops the timer check in Update, so a timeout cannot end the
		// round a second time.
		numActual=0;
		debug("Total falladas: "+falladas+", Puntos: "+PuntuacionFinal());
		GetComponent<GestionPuntuaciones>().EnviaPuntos(PuntuacionFinal());
		GestionPantallas.SiguienteCanvas();
	}
}
