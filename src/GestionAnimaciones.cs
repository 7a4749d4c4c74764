using UnityEngine;
using System.Collections;

public class GestionAnimaciones : MonoBehaviour {

	public string descripcion;

	int totalAni;
	int currentAni = 0;

	public Animacion[] animaciones;
	bool[] endedAni;
	// Use this for initialization
	void Start () {
		totalAni=animaciones.Length;
		currentAni=0;
		endedAni = new bool[totalAni];
		for(int i =0; i< totalAni; i ++){
			endedAni[i] = false;
			animaciones[i].go.upperScript = this;
		}
	}
	
	/// <summary>
	/// Waits until FinAni marks this index; the mark is cleared before each launch, so every
	/// launch waits for its clip to end.
	/// </summary>
	public IEnumerator LanzaAni(int i){
		
		currentAni = i;
		endedAni[i] = false;
		animaciones[i].go.currentClip = animaciones[i].clip;
		animaciones[i].go.Ini(i);

		while(!endedAni[i]){
			yield return null;
		}
	}
	
	/// <summary>
	/// Marks the most recently launched index as ended.
	/// </summary>
	public void FinAni(){
		endedAni[currentAni] = true;
	}

	[System.Serializable]
	public class Animacion{
		public TrackAnimacion go;
		public AnimationClip clip;
	}
}
