/*
 * Returns from an error panel to the first screen. IrInicio asks the object tagged
 * GestionPantallas to show its first canvas, then destroys the panel.
 */
using UnityEngine;
#region Required Directives
using UnityEngine.UI;
#endregion
#region Heathen OnScreenKeyboard Required Directives
using HeathenEngineering.OSK.v2;
using UnityEngine.EventSystems;
#endregion
public class PanelError : MonoBehaviour {
	public Text label;
	public void IrInicio()
	{
		GameObject mgr = GameObject.FindWithTag("GestionPantallas");
		mgr.GetComponent<CambiaCanvas>().PrimerCanvas();
		Destroy(gameObject);
	}
}
