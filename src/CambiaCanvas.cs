/*
 * Shows one canvas of the array at a time. When canvas 1 or 3 is shown and tiempoReset is over one
 * second, a coroutine returns to canvas 0 after that many seconds unless the current canvas
 * changes first.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class CambiaCanvas : MonoBehaviour {
	public Canvas[] listaCanvas;
	public int canvasActual =0;

	public float tiempoReset;
	float time0;

	public Text debugText;

	void debug(string texto){
		debugText.text += "\n" + texto;
		print(texto);
	}
	// Use this for initialization
	void Start () {
		CustomCanvas(canvasActual);
	}

	public void CustomCanvas(int num){
		// resetea a 0 si se encuentra mal el num
		if(num>=listaCanvas.Length){
			print(num + ", reinicio de pantallas canvas a 0");
			num = 0;
			canvasActual = 0;
		}
		for(int i=0;i<listaCanvas.Length;i++){
			listaCanvas[i].gameObject.SetActive(false);
		}
		listaCanvas[num].gameObject.SetActive(true);

		// cuenta de tiempo para reset
		time0 = Time.time;
		// The check reads canvasActual, not num, so calling CustomCanvas(3) directly while
		// canvasActual is 0 starts no reset timer.
		if(canvasActual == 1 || canvasActual == 3){
			if(tiempoReset>1){
				StartCoroutine(ResetInicio());
			}
		}
	}

	public void PrimerCanvas(){
		canvasActual = 0;
		CustomCanvas(canvasActual);
	}
	public void SiguienteCanvas(){
		canvasActual++;
		CustomCanvas(canvasActual);
	}

	IEnumerator ResetInicio(){
		// Polling once a second means the reset can land up to about a second after tiempoReset.
		while(Time.time-time0 < tiempoReset && (canvasActual == 1 || canvasActual == 3)){
			
			yield return new WaitForSeconds(1.0f);
		}
		if(canvasActual == 1 || canvasActual == 3){
			debug("Reset desde canvas :" + canvasActual);
			PrimerCanvas();
		}

		yield return null;
	}
}
