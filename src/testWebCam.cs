/*
 * Logs every camera to the console and to debugText, then streams the first camera into a
 * GUITexture added at start and into the renderer's material. Start waits for frames before it
 * reads the size, and OnDestroy stops the stream.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class testWebCam : MonoBehaviour {
	public Texture textura;
	public Text debugText;
	private GUITexture tex;
	private WebCamTexture camTex;

	void debug(string texto){
		debugText.text += "\n" + texto;
	}

	IEnumerator Start()
	{
		//we'll use this component to hold our webcam image
		tex = gameObject.AddComponent<GUITexture>();
		
		WebCamDevice[] devices = WebCamTexture.devices;
		Debug.Log("webcam count : "+devices.Length);
		for (int i = 0; i < devices.Length; i++) {
			Debug.Log("Device:" + devices[i].name + " | IS FRONT FACING:" + devices[i].isFrontFacing );
			debug( "Device:" + devices[i].name + " | IS FRONT FACING:" + devices[i].isFrontFacing );
		}
		
		if (devices.Length > 0)
		{
			// The requested size and rate may not be what the device gives, so the actual width
			// and height are read once frames arrive.
			camTex = new WebCamTexture(devices[0].name, 1280, 1024, 60	);
			camTex.Play();

			// Width is not meaningful until the camera delivers frames.
			while(camTex.width < 100)
				yield return null;

			Debug.Log("resolution: "+camTex.width+"x"+camTex.height+", fps: "+ camTex.requestedFPS);
			debug("resolution: "+camTex.width+"x"+camTex.height+", fps: "+ camTex.requestedFPS);
			tex.pixelInset = new Rect(0,0, camTex.width,camTex.height);
			tex.texture = camTex;
			renderer.material.mainTexture = camTex;
		}
		
	}

	void OnDestroy()
	{
		if (camTex != null)
			camTex.Stop();
	}
}
