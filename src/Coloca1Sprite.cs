/*
 * Animates a centre-anchored UI element from posIni to posFin over timeDur seconds while it
 * shrinks from IncrementoTamanoIni times its size back to that size. Inicia starts the motion.
 * ColocaFin jumps straight to posFin and removes this component.
 */
using UnityEngine;
using UnityEngine.UI;

public class Coloca1Sprite : MonoBehaviour {

	private Vector2 tamanoFin;
	[HideInInspector]
	public Vector2 posIni;
	[HideInInspector]
	public Vector2 posFin;
	[HideInInspector]
	public float timeDur=1.5f;
	public float IncrementoTamanoIni=1.8f;
	float time0;
	bool iniciado;
	float proceso = 0;

	public Text texto;

	// Use this for initialization
	public void Inicia () {

		iniciado = true;
		time0 = Time.time;
		RectTransform rt = gameObject.GetComponent<RectTransform>();
		rt.anchorMax = new Vector2(.5f,.5f);
		rt.anchorMin = new Vector2(.5f,.5f);
		rt.anchoredPosition3D = Vector2.Lerp(posIni,posFin,proceso);
		// The current size is stored as the end size before the element is enlarged, so a second
		// call would compound the growth.
		tamanoFin = rt.sizeDelta;
		rt.sizeDelta = tamanoFin*IncrementoTamanoIni;

	}

	public void ColocaFin(){
		proceso = 1;
		RectTransform rt = gameObject.GetComponent<RectTransform>();
		rt.anchorMax = new Vector2(.5f,.5f);
		rt.anchorMin = new Vector2(.5f,.5f);
		rt.anchoredPosition3D = posFin;
		Destroy(this);

	}
	
	// Update is called once per frame
	void Update () {
		// proceso can pass 1 on the last frame: with timeDur 1.5 and 1.6 s elapsed it is about
		// 1.07. Lerp clamps that value, so the element lands on posFin and the next frame stops.
		if(iniciado && proceso <= 1){
			proceso = (Time.time-time0)/timeDur;

			RectTransform rt = gameObject.GetComponent<RectTransform>();
			rt.anchorMax = new Vector2(.5f,.5f);
			rt.anchorMin = new Vector2(.5f,.5f);
			rt.anchoredPosition = Vector2.Lerp(posIni,posFin,proceso);


			// The size factor runs from IncrementoTamanoIni to 1: with 1.8 it is 1.4 halfway
			// through.
			float t = Mathf.Lerp(IncrementoTamanoIni,1,proceso);
			rt.sizeDelta = tamanoFin*t;
		}
	}
}
