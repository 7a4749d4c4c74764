/*
 * Shows a front-facing camera on materialCam. Start opens the first or the last device if it faces
 * front, at resolucion or 1280x1080. A coroutine waits for real frame sizes, then assigns the
 * texture and fits this object's scale to the camera's aspect. OnDestroy stops the camera.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.IO;

public class WebCamMat : MonoBehaviour {
	public Text debugText;
	public Vector2 resolucion=new Vector2(16,16);
	public Material materialCam;
	WebCamTexture camTex;

	void debug(string texto)
	{
		debugText.text += "\n" + texto;
		print(texto);
	}
	
	void Start () {
		debug("Android");
		WebCamDevice[] arrayCamDevices = WebCamTexture.devices;
		
		Debug.Log("webcam count : " + arrayCamDevices.Length);
		for (int i = 0; i < arrayCamDevices.Length; i++)
		{
			debug("Device:" + arrayCamDevices[i].name
				+ " | IS FRONT FACING:" + arrayCamDevices[i].isFrontFacing);
		}
		
		int indexCam= -1;
		// Only the first and last devices are checked. If neither faces front, no camera is
		// opened.
		if (arrayCamDevices.Length > 0)
			if (arrayCamDevices[0].isFrontFacing)
				indexCam= 0;
			else if (arrayCamDevices[arrayCamDevices.Length-1].isFrontFacing)
				indexCam= arrayCamDevices.Length-1;
		
		if (indexCam >= 0)
		{
			// A resolucion of 200 wide or less counts as unset: 1280x1080 is requested, and the
			// aspect fit is applied later.
			if (resolucion.x > 200f)
				camTex = new WebCamTexture(arrayCamDevices[indexCam].name, (int)resolucion.x, (int)resolucion.y);
			else
				camTex = new WebCamTexture(arrayCamDevices[indexCam].name, 1280, 1080);
			
			camTex.Play();
			debug("resolution (pre): " + camTex.width + "x" + camTex.height);
			StartCoroutine(EsperaResolucionCorrecta());
		 }
	}

	IEnumerator EsperaResolucionCorrecta()
	{
		int count= 0;
		// Width stays below 100 until real frames arrive. count records how many frames that took.
		while(camTex.width < 100)
		{
			count++;
			Debug.Log("the width/height values are not yet ready.");
			Debug.Log(camTex.width + " " + camTex.height);
			yield return null;
		}
		
		Debug.Log("the width/height values are now meaningful.");
		Debug.Log(camTex.width + " " + camTex.height);
		debug("resolution: " + camTex.width + "x" + camTex.height 
			+ ", fps: " + camTex.requestedFPS 
			+ " (intentos: " + count + " frames)");
		materialCam.mainTexture = camTex;
		
		//Nos ajustamos al aspecto 4:3 estándar
		if (resolucion.x <= 200f)
		{
			float ancho= transform.localScale.x;
			float aspecto= (float)camTex.width/ (float)camTex.height;
			// The aspect is held between 5:4 and 5:3. A 1280x720 feed (1.78) becomes 1.667, so an
			// x scale of 2 gives a y scale of 1.2. Abs keeps y positive when x is mirrored.
			aspecto= Mathf.Clamp(aspecto, 1.25f, 1.667f);	
			transform.localScale= new Vector3(ancho,  Mathf.Abs(ancho)/ aspecto, 1f);
			
		}
		
	}
	
	void OnDestroy()
	{
		if (camTex != null)
			camTex.Stop();
	}

	void GrabaCaptura()
	{
		Texture2D snap = new Texture2D(camTex.width, camTex.height);
		snap.SetPixels(camTex.GetPixels());
		snap.Apply();
		
		System.IO.File.WriteAllBytes("path_to_save/my_image.png", snap.EncodeToPNG());
	}
}
