/*
 * Builds the same letter ring, but the clones are parented to this object. Inicia shows
 * pantallaCam and takes the radius as half the vertical gap between posiciones[0] and
 * posiciones[5]. Update spawns one Coloca1Sprite clone per letter every timeWait seconds, moving
 * each from a point between posicionIniA and posicionIniB onto the ring.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColocaSprites : MonoBehaviour {
	public GameObject pantallaCam;
	public GameObject clon;
	public Transform posicionIniA;
	public Transform posicionIniB;
    public Transform[] posiciones;
    public float timeDur = 1.5f;
    public float timeWait = 0.3f;
	public string[] letras;
	float time0;
	bool iniciado;
	int contador;
	float radioCirculo;
    Vector2 centroCirculo;

    public Text debugText;
    //Debug auxiliar
    void debug(string texto)
    {
        debugText.text += "\n" + texto;
        print(texto);
    }

    void Start ()
	{
		
	}
	
	public void Inicia()
	{
		pantallaCam.SetActive(true);
        contador = 0;
		iniciado= true;
		time0= Time.time;
        //Posiciones
        radioCirculo = (posiciones[0].localPosition.y - posiciones[5].localPosition.y) / 2;
        centroCirculo = posiciones[0].GetComponent<RectTransform>().anchoredPosition;
        centroCirculo = new Vector2(centroCirculo.x, centroCirculo.y - radioCirculo);
        debug("Rosco: " + radioCirculo.ToString() + centroCirculo.ToString());
    }
	// Update is called once per frame
	void Update () {
		//añadimos 1x1
		if (iniciado && contador < letras.Length)
		{
		    if (Time.time - time0 > timeWait)
		    {
		        time0 = Time.time;
		        GameObject objeto = Instantiate(clon) as GameObject;
		        objeto.transform.SetParent(transform, false);
		        Coloca1Sprite clonScript = objeto.GetComponent<Coloca1Sprite>();
                Vector2 posAIni = posicionIniA.GetComponent<RectTransform>().anchoredPosition;
                Vector2 posBIni = posicionIniB.GetComponent<RectTransform>().anchoredPosition;
                clonScript.posIni = Vector2.Lerp(posAIni, posBIni, (float)contador / letras.Length);
                clonScript.posFin = posiciones[0].GetComponent<RectTransform>().anchoredPosition;

                float contAngle = 2 * 3.14f;
                // Letter k of n lands at k/n of a full turn, clockwise from the top, at
                // radioCirculo from this object's origin, because centroCirculo is scaled to zero.
                float x = Mathf.Sin((float)contador / letras.Length * contAngle) * radioCirculo;
                float y = Mathf.Cos((float)contador / letras.Length * contAngle) * radioCirculo;
                clonScript.posFin = new Vector2(x, y) + centroCirculo * 0;
                clonScript.timeDur = timeDur;
                clonScript.texto.text = letras[contador];
                clonScript.Inicia();
                contador++;
		    }
		}
	}

	public void BorraElementos()
	{
		//childs
		for(int i = transform.childCount - 1; i > 0; i--) 
		{
			Destroy(transform.GetChild(i).gameObject);  
		}
		pantallaCam.SetActive(false);
	}
}
