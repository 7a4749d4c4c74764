/*
 * Holds the player's name and exchanges scores with the server. GuardaNombre stores the name and
 * moves to the next screen, EnviaPuntos shows and posts a finished round's score, and SacaLista
 * requests a ranking whose rows MuestraPuntuaciones adds under contenedorFilas. usuario is also
 * read by GestionPreguntas when it asks for questions. Replies are JSON whose status field is 1 on
 * success.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

public class GestionPuntuaciones : MonoBehaviour {

	public InputField campoEntrada;
	public Text campoEntradaT;

	[HideInInspector]
	public string usuario=string.Empty;
	public Text textUser;
	public Text textPuntos;

	public GameObject filaTexto;
	public Transform contenedorFilas;
	public int filasMax = 10;

	public Text debugText;
	private void debug(string texto){
		debugText.text = debugText.text + "\n" + texto;
		print(texto);
	}

	public string phpFileInsert = "http://scores.example/directorioX/registra_acceso.php";
	public string phpFileList = "http://scores.example/directorioX/registra_acceso.php";

	void Start () {
	}

	public void GuardaNombre(){
		// The input field's text takes priority and the Text field is the fallback; when both are
		// empty the screen does not change.
		if(campoEntrada.text != string.Empty ){
			usuario = campoEntrada.text;
			campoEntrada.text = string.Empty;
		}else{
			if(campoEntradaT.text != string.Empty ){
				usuario = campoEntradaT.text;
				campoEntradaT.text = string.Empty;
			}else{
				return;
			}
		}
		// Needs an object tagged GestionPantallas carrying a CambiaCanvas component.
		GameObject mgr = GameObject.FindWithTag("GestionPantallas");
		CambiaCanvas cc = mgr.GetComponent<CambiaCanvas>();
		cc.SiguienteCanvas();
		
	}
	public void EnviaPuntos(int puntos){
		// Without a name the score labels are hidden and no request is made.
		if(usuario == string.Empty){
			textUser.text = string.Empty;
			textUser.gameObject.SetActive(false);
			textPuntos.gameObject.SetActive(false);
			return;
		}
		textUser.text = usuario;
		textPuntos.text = puntos.ToString();
		textUser.gameObject.SetActive(true);
		textPuntos.gameObject.SetActive(true);

		WWWForm form = new WWWForm();
		form.AddField("app", "rosco");
		form.AddField("usuario", usuario);
		form.AddField("puntos", puntos.ToString());
		form.AddField("flag", "1");

		debug("EnviaPuntos: "+usuario+" - "+puntos);
		WWW w = new WWW(phpFileInsert, form);
		StartCoroutine(EsperaRespuestaEnvio(w));
	}
	IEnumerator EsperaRespuestaEnvio(WWW respuesta){
		yield return respuesta;

		if(respuesta.error != null){
			debug("WWW Error Envio: " + respuesta.error);
		}else{
			JSONNode jsn = JSONNode.Parse(respuesta.text);
			debug("WWW Envio Ok! Text: " + jsn[0]);
			
			if(jsn["status"].AsInt == 1){
				debug("se ha insertado el Registro: "+jsn["registro_id"]);
			}else{
				debug("Ha habido un error en www: "+ jsn["error"]);
			}
		}
	}

	public void SacaLista(int cantidad) {
		WWWForm form = new WWWForm();
		form.AddField("app", "rosco");
		form.AddField("limit", cantidad);

		WWW w = new WWW(phpFileList, form);
		StartCoroutine(EsperaRespuestaLista(w));
	}
	IEnumerator EsperaRespuestaLista(WWW respuesta){

		yield return respuesta;
		if(respuesta.error != null){
			debug("WWW Error: " + respuesta.error);
		}else{
			JSONNode jsn = JSONNode.Parse(respuesta.text);
			debug("WWW Scores Ok! Text: " + jsn[0]);

			if(jsn["status"].AsInt != 1){
				debug("Ha habido un error en www: "+ jsn["error"]);
				yield break;
			}else{
				MuestraPuntuaciones(jsn);
			}
		}
	}
	void MuestraPuntuaciones(JSONNode jsn){
		debug("Insertando "+filasMax+" registros");
		// Always creates filasMax rows, even when the reply holds fewer records; for an index with
		// no record the row is kept but its background and texts are disabled.
		for(int i=0;i<filasMax;i++){
			GameObject filaText = Instantiate(filaTexto) as GameObject;
			filaText.transform.SetParent(contenedorFilas, false);

			FilaPuntuaciones fila = filaText.GetComponent<FilaPuntuaciones>();
			if(jsn["data"][i].ToString() == string.Empty){
				fila.fondo.enabled = false;
				fila.nombre.enabled = false;
				fila.puntuacion.enabled = false;
				debug("registro "+i+" vacio en BBDD");
			}else{
				fila.nombre.text = jsn["data"][i]["Usuario"];
				fila.puntuacion.text = jsn["data"][i]["Puntos"];
			}
		}
	}
	public void BorraFilas(){
		// MuestraPuntuaciones only appends rows, so this must run before a new listing or the old
		// rows remain; it walks from the last child down to the first.
		for(int i=(contenedorFilas.childCount-1);i>=0;i--){
			Destroy(contenedorFilas.GetChild(i).gameObject);
		}
	}
}
