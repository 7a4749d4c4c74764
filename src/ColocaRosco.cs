using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using SimpleJSON;

/**
 * colocaRosco: collabora con Gestiona Preguntas.
 * Lo primero que hace es colocar el panel blanco input que cubre el rosco
 * Primeramente comprueba Letras exitentes y cantidad
 * se repite (hasta llegar a las letras existentes:
 *  coloca el panel, lo desplaza hasta el origen,
 *  Coloca la letra y la anima desde la posición de origen, alejandola y agrandandola
 * Al final llama al boton grande de iniciar
 * 
 * 
 **/
public class ColocaRosco : MonoBehaviour {

	public string phpLettersList = "http://letters.example/directorioX/registra_acceso.php";
	public float timeDur = 1.5f;
	public float timeWait = 0.3f;
	public GameObject pantallaCam;
	public Transform contenedor;
	public GameObject clon;
	public bool bypassAni;
	public Transform posicionIniA;
	public Transform posicionIniB;
	public Transform posicionRef;

	SimpleJSON.JSONNode jsn;

	int contador;
	int numLetras;
	Vector2 canvasSize;
	float radioCirculo;
	Vector2 centroCirculo;

	public GameObject panelError;

	public Text debugText;

	void debug(string texto){
		debugText.text += "\n" + texto;
		print(texto);
	}

	IEnumerator Esperar(float secs){
		yield return new WaitForSeconds(secs);
	}
	void Start () {
	
	}

	public void Inicia(){
		//Iniciar el panel de la camara
		pantallaCam.SetActive(true);

		// obtiene los datos
		Canvas cv = contenedor.root.GetComponent<Canvas>();
		// Canvas size in canvas units, used to turn anchor fractions into positions.
		canvasSize = cv.pixelRect.size/cv.scaleFactor;
		RectTransform rt = posicionRef.GetComponent<RectTransform>();
		// A stretched reference rect has a negative sizeDelta, so negating it gives a positive
		// radius.
		radioCirculo = -rt.sizeDelta.y;
		centroCirculo = new Vector2(0,rt.offsetMin.y - radioCirculo*.5f);
		debug ("Rosco: "+radioCirculo.ToString()+centroCirculo.ToString());
		SacaListaLetras();

	}
	public void SacaListaLetras(){
		WWWForm form = new WWWForm();
		// Asks the service for at most 30 letters.
		form.AddField ("limit",30);
		WWW www = new WWW(phpLettersList,form);
		StartCoroutine(EsperaRespuestaListaLetras(www));
	}
	
	IEnumerator EsperaRespuestaListaLetras(WWW respuesta){
		yield return respuesta;
		// On a network error an error panel is shown and placement never starts.
		if(respuesta.error !=null){
			debug("WWW Error: "+respuesta.error);
			//Aqui se acaba la cosa
			GameObject newClon = Instantiate(panelError) as GameObject;
			newClon.transform.SetParent(contenedor.root,false);
			PanelError error = newClon.GetComponent(typeof(PanelError)) as PanelError;
			error.label.text = "No ha funcionado la conexion con Internet. \nHaga el favor de activarla para continuar.";
		}
		else{
			jsn = JSON.Parse(respuesta.text);
			debug("WWW Letras Ok! Text: "+jsn[0]);
			// Any status other than 1 is logged and shown on an error panel, and no letters are placed.
			if(jsn["status"].AsInt != 1){
				debug("Ha habido un error en www: "+jsn["error"]);
				GameObject newClon = Instantiate(panelError) as GameObject;
				newClon.transform.SetParent(contenedor.root,false);
				(newClon.GetComponent(typeof(PanelError)) as PanelError).label.text = "Ha habido un error en www: "+jsn["error"];
			}
			else{
				numLetras = jsn["data"].Count;
				Inicia2();
			}
		}
	}
	void Inicia2 () {
		contador = 0;

		StartCoroutine(Colocar());
	}

	IEnumerator Colocar(){
		yield return new WaitForSeconds(timeWait);
		contador = 0;
		while(contador<numLetras){
			GameObject newClon = Instantiate(clon) as GameObject;
			newClon.transform.SetParent(contenedor,false);
			newClon.name = jsn["data"][contador]["Letra"];
			// Letters run clockwise from the top, letter k of n at k/n of a turn; with 4 letters
			// that is roughly 0, 90, 180 and 270 degrees.
			float posx = Mathf.Sin(contador/(float)numLetras*2.0f*3.14f)*radioCirculo;
			float posy = Mathf.Cos(contador/(float)numLetras*2.0f*3.14f)*radioCirculo;

			Coloca1Sprite clonScript = newClon.GetComponent(typeof(Coloca1Sprite)) as Coloca1Sprite;
			Vector2 posA;
			Vector2 posB;

			// Anchor fractions are recentred on 0.5 and scaled to the canvas, giving start points
			// measured from the centre.
			posA = (posicionIniA.GetComponent<RectTransform>().anchorMax - Vector2.one*0.5f);
			posA = Vector2.Scale(posA,canvasSize);
			posB = (posicionIniB.GetComponent<RectTransform>().anchorMax - Vector2.one*0.5f);
			posB = Vector2.Scale(posB,canvasSize);
			// Start points are spread along the line from A to B in letter order.
			clonScript.posIni = Vector2.Lerp(posA,posB,contador/(float)jsn["data"].Count);

			clonScript.posFin = new Vector2(posx,posy)+centroCirculo;
			clonScript.timeDur = timeDur;
			clonScript.texto.text = jsn["data"][contador]["Letra"];
			// With bypassAni each letter is placed at once and the loop does not wait.
			if(bypassAni){
				clonScript.ColocaFin();
			}
			else{
				clonScript.Inicia();
				yield return new WaitForSeconds(timeWait);
			}

			contador++;
		}
		// Waits until the last letter's animation has finished before the questions begin.
		yield return new WaitForSeconds(timeWait+timeDur);
		GestionPreguntas gestor = GetComponent(typeof(GestionPreguntas)) as GestionPreguntas;
		gestor.Inicio();
	}

	public void BorraElementos(){
		// la primera hoja es fondo_rosco con su camara
		for(int i = contenedor.childCount-1;i>0; i--){
			Destroy (contenedor.GetChild(i).gameObject);
		}
		pantallaCam.SetActive(false);
	}
}
