using UnityEngine;

public class AnimaFondo : MonoBehaviour {

	public float velocidadBase = 2.0f; //velocidad base
	public float variacion = 1.0f; // variacion aleatoria velocidad inicial
	public bool reverse;
	public float variacionDinamica = 1.0f; // variacion variable con el tiempo por oleaje
	public float frecuenciaDinamica = 0.2f;
	public float tilebase = 1.0f;
	public float tilevar = 0.5f;
	float vel;
	float rndseed;
	float multiplicador = 0.0005f;

	Material mat;

	// Use this for initialization
	void Start () {
		vel = velocidadBase + Random.Range(0.0f,variacion);
		mat = GetComponent<Renderer>().material;
		mat.mainTextureOffset = new Vector2(Random.value,0.0f);
		// A negative horizontal scale mirrors the texture when reverse is set; the tile count
		// falls between tilebase and tilebase plus tilevar.
		mat.mainTextureScale = new Vector2((tilebase + Random.value * tilevar)*(reverse? -1 : 1),1.0f);

		// A random noise row per instance keeps several backgrounds from surging in step.
		rndseed = Random.value*20f;
	}
	
	// Update is called once per frame
	void Update () {
		mat.mainTextureOffset += 
			new Vector2(multiplicador*(reverse? -1: 1)*(
				vel + Mathf.PerlinNoise((Time.time*frecuenciaDinamica),rndseed)*variacionDinamica
			),
			0.0f);
		// Once the offset passes ten units either way it returns to zero, so it never grows
		// without bound.
		if(Mathf.Abs(mat.mainTextureOffset.x) >= 10.0f){
			mat.mainTextureOffset = new Vector2(0.0f,mat.mainTextureOffset.y);
		}
	}
}
