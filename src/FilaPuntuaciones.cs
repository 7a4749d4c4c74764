/*
 * Exposes an Image and two Text fields and has no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class FilaPuntuaciones : MonoBehaviour {

	public Image fondo;
	public Text nombre;
	public Text puntuacion;

}
