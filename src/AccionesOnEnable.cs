/*
 * Fires one inspector-set UnityEvent each time the object is enabled and another each time it is
 * disabled.
 */
using UnityEngine;
using UnityEngine.Events;

public class AccionesOnEnable : MonoBehaviour {

	public UnityEvent accionesEnable;
	public UnityEvent accionesDisable;

	void Start () {
	
	}

	public void AccionTest(string txt){
	}

	void OnEnable(){
		accionesEnable.Invoke();
	}

	void OnDisable(){
		accionesDisable.Invoke();
	}
}
