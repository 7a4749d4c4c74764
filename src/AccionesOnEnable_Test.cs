/*
 * Fires the UnityEvent set in the inspector each time the component is enabled. SomethingToDo is a
 * logging method that event can call.
 */
using UnityEngine;
using UnityEngine.Events;

public class AccionesOnEnable_Test : MonoBehaviour {

    public UnityEvent accion;
    
	// Use this for initialization
	void Start () {
	}

    public void SomethingToDo(string txt)
    {
        Debug.Log("I done did something! " + txt);
    }

    void OnEnable()
    {
        accion.Invoke();
    }

    void OnDisable () {
	}
}
