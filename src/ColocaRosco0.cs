/*
 * Lays out letters on a UI ring. Inicia works out the ring's radius and centre in canvas units
 * from the posicionUp anchor. Update then spawns one clone of clon every timeWait seconds. Each
 * clone starts on the segment between posicionIniA and posicionIniB, and its Coloca1Sprite moves
 * it onto the ring over timeDur. BorraElementos removes the spawned children and hides
 * pantallaCam. Inicia must run first, since it sets iniciado.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColocaRosco0 : MonoBehaviour
{
    public GameObject pantallaCam;
    public Transform contenedor;
    public GameObject clon;
    public Transform posicionIniA;
    public Transform posicionIniB;
    public Transform posicionUp;
    public Transform posicionDown;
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

    void Start()
    {

    }
    public void Inicia()
    {
        contador = 0;
        iniciado = true;
        time0 = Time.time;
        //Posiciones
        Canvas canvas = contenedor.root.GetComponent<Canvas>();
        // Dividing by scaleFactor turns screen pixels into canvas units. Then (anchorMax minus
        // 0.5) times this size is the anchor's offset from the canvas centre: an 800x600 canvas
        // with anchorMax (0.5, 0) gives (0, -300).
        Vector2 canvasSize = canvas.pixelRect.size / canvas.scaleFactor;
        debug("Canvas: " + canvasSize.ToString() + ", " + canvas.pixelRect.ToString());
        RectTransform rectUp = posicionUp.GetComponent<RectTransform>();
        Vector2 absPosUp = new Vector2(rectUp.anchorMax.x - 0.5f, rectUp.anchorMax.y - 0.5f) * canvasSize;
        Vector2 umbral = absPosUp + rectUp.anchoredPosition;
        debug("Posiciones Absolutas: " + absPosUp.ToString() + ", " + umbral.ToString());

        // The ring spans from the anchor up to posicionUp. With anchoredPosition.y 200, the radius
        // is 100 and, in the example above, the centre is (0, -200).
        radioCirculo = rectUp.anchoredPosition.y / 2;
        centroCirculo = new Vector2(absPosUp.x, absPosUp.y + radioCirculo);
        debug("Rosco: " + radioCirculo.ToString() + centroCirculo.ToString());
    }
    // Update is called once per frame
    void Update()
    {
        //añadimos 1x1
        if (iniciado && contador < letras.Length)
        {
            if (Time.time - time0 > timeWait)
            {
                time0 = Time.time;
                GameObject objeto = Instantiate(clon) as GameObject;
                objeto.transform.SetParent(contenedor, false);
                Coloca1Sprite clonScript = objeto.GetComponent<Coloca1Sprite>();
                Vector2 posAIni = posicionIniA.GetComponent<RectTransform>().anchoredPosition;
                Vector2 posBIni = posicionIniB.GetComponent<RectTransform>().anchoredPosition;
                // Start points are spread evenly from A towards B, so letter 2 of 4 starts halfway
                // between them.
                clonScript.posIni = Vector2.Lerp(posAIni, posBIni, (float)contador / letras.Length);
                clonScript.posFin = posiciones[0].GetComponent<RectTransform>().anchoredPosition;
                float contAngle = 2 * 3.14f;
                // Angles run clockwise from the top. With 4 letters, letter 0 sits straight above
                // the centre and letter 1 sits one radius to its right.
                float x = Mathf.Sin((float)contador / letras.Length * contAngle) * radioCirculo;
                float y = Mathf.Cos((float)contador / letras.Length * contAngle) * radioCirculo;
                clonScript.posFin = new Vector2(x, y) + centroCirculo;
                clonScript.timeDur = timeDur;
                clonScript.texto.text = letras[contador];
                clonScript.Inicia();
                contador++;
            }
        }
    }

    public void BorraElementos()
    {
        // The loop stops at index 1, so the first child of contenedor is kept.
        for (int i = contenedor.childCount - 1; i > 0; i--)
        {
            Destroy(contenedor.GetChild(i).gameObject);
        }
        pantallaCam.SetActive(false);
    }
}
