/*
 * Reads a typed code from campoEntrada when Activacion is called and toggles hidden extras: the
 * debug log with the FPS display, a credit button whose text and link are set together, or
 * skipping of the ring animation. Any other text hides the debug log, the FPS display and the
 * button.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using SimpleJSON;

public class HiddenButtom : MonoBehaviour {

	public Text campoEntrada;
	public GameObject cartelDebug;
	public GameObject visualizadorFPS;
	public ColocaRosco roscoScript;
	string url;
	string txt;

	Text debugText;
	private void debug(string texto){
		debugText.text = debugText.text + "\n" + texto;
		print(texto);
	}

	static Dictionary<string, int> tiempos;
	void Start(){
		debugText = cartelDebug.GetComponent<Text>();
	}
	public void Activacion(){
		switch (campoEntrada.text){
			case "deb":
				print("mostrando debug");
				cartelDebug.SetActive(!cartelDebug.activeSelf);
				visualizadorFPS.SetActive(!visualizadorFPS.activeSelf);
				break;
			case "cub":
				print("mostrando lumora");
				txt="Powered by: lumora.example";
				url="http://lumora.example";
				MuestraBoton();
				break;
			case "vel":
				print("mostrando Velvane");
				txt="Powered by: velvane.example";
				url="http://velvane.example";
				MuestraBoton();
				break;
			case "ros":
				// The logged state is the value before it is flipped.
				debug("Ani Rosco "+ (roscoScript.bypassAni?"On":"Off"));
				roscoScript.bypassAni = !roscoScript.bypassAni;
				break;
			default:
				print("nada");
				cartelDebug.SetActive(false);
				visualizadorFPS.SetActive(false);
				transform.GetChild(0).gameObject.SetActive(false);
				break;
		}	
	}
	void MuestraBoton(){
		transform.GetChild(0).GetChild(0).GetComponent<Text>().text = txt;
		transform.GetChild(0).gameObject.SetActive(true);
	}
	/// <summary>
	/// url stays null until a credit code has been entered.
	/// </summary>
	public void URL(){
		Application.OpenURL(url);
	}
}
