/*
 * Draws three running averages of frames per second as vertical bars and labels. The averages are
 * smoothed at different rates, and the screen size is read once at Start.
 */
using UnityEngine;

public class FPSvisualizer : MonoBehaviour {
	public GUIStyle estilo;
	public float largo = 0.005f;
	public float medio = 0.01f;
	public float corto = 0.5f;

	float promedioLargo = 18.0f;
	float promedioMedio = 8.0f;
	float promedioCorto = 8.0f;

	float w;
	float h;
	
	// Use this for initialization
	void Start () {
		w = Screen.width;
		h = Screen.height;
	}
	
	// Update is called once per frame
	void Update () {
		// The rate comes from the last frame's duration alone.
		float fps = 1.0f / Time.deltaTime;
		// Max keeps this average from falling, so it creeps slowly toward the highest rate seen.
		promedioLargo = Mathf.Lerp(promedioLargo,Mathf.Max(fps,promedioLargo),largo);
		promedioMedio = Mathf.Lerp(promedioMedio,fps,medio);
		promedioCorto = Mathf.Lerp(promedioCorto,fps,corto);
	}

	void OnGUI(){
		// The negative height makes the bar grow upward from mid-screen at 0.01 screen heights per
		// frame per second, so 60 fps spans 0.6 of the height.
		GUI.Box (new Rect(w*0.02f, h*0.5f, w*0.05f,-h*0.1f*promedioLargo*0.1f) , string.Empty);
		GUI.Box (new Rect(w*0.02f, h*0.5f, w*0.05f,-h*0.1f*promedioMedio*0.1f) , string.Empty);
		// The short average is drawn as a thin marker on the same scale instead of a bar.
		GUI.Box (new Rect(w*0.02f, h*0.5f-h*0.1f*promedioCorto*0.1f, w*0.05f,h*0.01f) , string.Empty);

		GUI.Label(new Rect( w*0.02f, h*0.3f, w*0.2f,h*0.05f),"FPS",estilo);
		GUI.Label(new Rect( w*0.02f, h*0.35f, w*0.2f,h*0.05f),promedioLargo.ToString(),estilo);
		GUI.Label(new Rect( w*0.02f, h*0.4f, w*0.2f,h*0.05f),promedioMedio.ToString(),estilo);
		GUI.Label(new Rect( w*0.02f, h*0.45f, w*0.2f,h*0.05f),promedioCorto.ToString(),estilo);
	}
}
