/*
 * Logs each camera, then streams the second camera, or the only one, into the Image's material.
 * Every frame, Update passes that material a _Rotation matrix built from the rott Euler angles and
 * the scall scale. OnDestroy stops the stream.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class testWebCamSprite : MonoBehaviour {
	public Image canvas;
	public Text debugText;
	private WebCamTexture camTex;

	public Vector3 rott;
	public Vector3 scall;

	void debug(string texto){
		debugText.text += "\n" + texto;
	}
	
	IEnumerator Start()
	{
		
		WebCamDevice[] devices = WebCamTexture.devices;
		Debug.Log("webcam count : "+devices.Length);
		for (int i = 0; i < devices.Length; i++) {
			Debug.Log("Device:" + devices[i].name + " | IS FRONT FACING:" + devices[i].isFrontFacing );
			debug( "Device:" + devices[i].name + " | IS FRONT FACING:" + devices[i].isFrontFacing );
		}

		if (devices.Length > 0)
		{
			int deviceToUse = 0;
			// With two or more cameras, index 1 is used, so three devices select the second one
			// listed.
			if(devices.Length > 1)  
			  deviceToUse = 1; 

			camTex = new WebCamTexture(devices[deviceToUse].name, 1280, 1024, 50	);
			camTex.Play();

			// Width is not meaningful until the camera delivers frames.
			while(camTex.width < 100)
				yield return null;
			
			Debug.Log("resolution: "+camTex.width+"x"+camTex.height+", fps: "+ camTex.requestedFPS);
			debug("resolution: "+camTex.width+"x"+camTex.height+", fps: "+ camTex.requestedFPS);
			canvas.material.mainTexture = camTex;

			// Expects the root object to carry a Canvas, and appends its pixel rect to the debug
			// text.
			debug ("Canvas: "+transform.root.GetComponent<Canvas>().pixelRect.ToString());
		}
		
		
	}

	void Update(){
		Quaternion rotation = Quaternion.identity;
		rotation.eulerAngles =  rott;
		Matrix4x4 trs = Matrix4x4.TRS(Vector3.zero, rotation, scall);
		canvas.material.SetMatrix("_Rotation",trs);
	}

	void OnDestroy(){
		if (camTex != null)
			camTex.Stop();
	}
	
}
