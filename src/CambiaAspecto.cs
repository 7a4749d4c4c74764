/*
 * Cycles the object's horizontal scale through a list of aspect ratios, deriving width from the
 * starting height.
 */
using UnityEngine;

public class CambiaAspecto : MonoBehaviour {
	public float[] aspectos;
	private int n;
	public bool invertir = true;
	int signo;
	Vector3 size;

	// Use this for initialization
	void Start () {
		size = transform.localScale;
		signo = invertir? -1 : 1;
		// Starting at the last index makes the Cambia call in Start wrap to index 0.
		n = aspectos.Length-1;
		Cambia();
	}

	public void Cambia(){
		n++;
		if(n==aspectos.Length){
			n = 0;
		}
		// Width is height times ratio times sign: for example, y 2, ratio 1.5 and invertir true
		// give x -3.
		transform.localScale = new Vector3(size.y*aspectos[n]*signo,size.y,size.z);
		print("Aspecto: " +aspectos[n]);
	}
}
