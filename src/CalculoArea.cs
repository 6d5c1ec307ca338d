/*
 * Measures, every frame, the area of the polygon formed by three to five fingers held on the
 * screen. Update caps touches at five, places one marker per touch and rebuilds dedosActivados in
 * touch order whenever the touch count changes. With three or more touches, a nearest-neighbour
 * walk from the first marker gives the vertex order and draws each edge with the markers'
 * LineRenderers, aligning a box collider to it. CalcularArea converts screen positions to
 * centimetres using the stored DPI and applies the shoelace formula. Record maximum and minimum
 * areas are shown on screen and written to DatosQueGuardar on the Datos object.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CalculoArea : MonoBehaviour
{
    public GameObject[] botones = new GameObject[5];
    ArrayList dedosActivados = new ArrayList();

    float tiempoPrevio = 3.49f;

    public Text contadorText;
    public Button siguiente;
    public Text TextoAreaMaxima;
    public Text TextoAreaMinima;
    string sMax;
    string sMin;
    GameObject origenGameObject;

    /// <summary>
    /// When true, the next Update shuffles the marker order once and clears the flag.
    /// </summary>
    public bool cruce = false;
    float perimetro;
    float area;
    /// <summary>
    /// Running extremes; the minimum starts high so that the first qualifying area replaces it.
    /// </summary>
    public float areaMaxima = 0;
    public float areaMinima = 10000f;

    float perimetroMaximo = 0;
    float perimetroMinimo = 10000f;

    ArrayList areasRealizadas = new ArrayList();
    /// <summary>
    /// Seconds since the last new minimum area, copied to DatosQueGuardar when a new maximum is
    /// reached.
    /// </summary>
    private float tiempoEntreFyE = 0;

    public Material mat2;

    /// <summary>
    /// Touch count from the previous frame; a change triggers rebuilding dedosActivados.
    /// </summary>
    int tapCountAnterior = 0;
    int tapCount;

    public GameObject VentanaPAusa;
    [SerializeField]
    private Text result;
    // Start is called before the first frame update
    void Start()
    {
        for (int i = 0; i < botones.Length; i++)
        {
            // Each marker gets its own LineRenderer, used to draw the edge leaving it.
            botones[i].AddComponent<LineRenderer>();
            botones[i].GetComponent<LineRenderer>().endWidth = 0.1f;
            botones[i].GetComponent<LineRenderer>().startWidth = 0.1f;
            botones[i].GetComponent<LineRenderer>().material = mat2;
            CambiarTextos();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            VentanaPAusa.SetActive(!VentanaPAusa.activeSelf);

        tapCount = Input.touchCount;

        ArrayList toque = new ArrayList();

        if (tapCount > 5)
            tapCount = 5;

        // Vertex order stays stable while the same number of fingers remains down; only a change
        // in count rebuilds it.
        if (tapCount != tapCountAnterior)
            dedosActivados.Clear();

        // All markers are hidden, then the first tapCount are shown again at the touches, so
        // lifted fingers disappear.
        for(int i=0;i<5;i++)
            botones[i].SetActive(false);

        contadorText.gameObject.SetActive(false);

        for (int i = 0; i < tapCount; i++)
        {
            toque.Add(Input.GetTouch(i));
            Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.GetTouch(i).position);
            botones[i].SetActive(true);
            botones[i].transform.position = new Vector3(mousePos.x, mousePos.y, 0);
            if (tapCount!= tapCountAnterior)
                dedosActivados.Add(botones[i]);            
        }

        if (cruce)
        {
            Aleatorizacion();
            cruce = false;            
        }

        // The walk starts and ends at this marker.
        if(tapCount>0)
            origenGameObject = (GameObject)dedosActivados[0];

        int num = 0;
        ArrayList dedosActivados2 = new ArrayList();

        // Working copy consumed by the walk, leaving dedosActivados intact for the next frame.
        for (int i = 0; i < dedosActivados.Count; i++)
            dedosActivados2.Add(dedosActivados[i]);       

        if (tapCount >= 3)
        {            
            GameObject[] ordenDedosActivados = new GameObject[tapCount];

            //Algoritmo KNN
            for (int i = 0; i < tapCount - 1; i++)
            {
                botones[i].GetComponent<LineRenderer>().enabled = true;
                // Example with markers A, B, C and D: start at A, remove it and link to its
                // nearest remaining marker, say C; remove C and link to the nearer of B and D;
                // continue until one marker is left, which then closes back to A.
                GameObject origen = (GameObject)dedosActivados2[num];
                ordenDedosActivados[i] = origen;
                dedosActivados2.RemoveAt(num);
                int cercano = Cercano(origen, dedosActivados2);
                CrearRecta(origen, (GameObject)dedosActivados2[cercano]);
                num = cercano;
            }
            ordenDedosActivados[tapCount - 1] = (GameObject)dedosActivados2[0];
            CrearRecta((GameObject)dedosActivados2[0], origenGameObject);
            CalcularArea(ordenDedosActivados);
            areasRealizadas.Add(area);

            // Areas of 2 cm² or less are ignored for the minimum, and a new minimum restarts the
            // timer.
            if (area < areaMinima && area >2f)
            {
                tiempoEntreFyE = 0f;
                areaMinima = area;
                TextoAreaMinima.text = sMin + '\n' + areaMinima.ToString("f1")+" cm2";

                GameObject.Find("Datos").GetComponent<DatosQueGuardar>().areaMinima = DatosQueGuardar.Truncate1(areaMinima);
            }
            tiempoEntreFyE = tiempoEntreFyE + Time.deltaTime;

            // A new maximum stores the time since the last minimum and adds one to repetitions[0];
            // this happens on every frame in which the area passes the previous record.
            if (area > areaMaxima)
            {
                GameObject.Find("Datos").GetComponent<DatosQueGuardar>().tiempoFyE = tiempoEntreFyE;
                areaMaxima = area;
                TextoAreaMaxima.text = sMax+'\n' + areaMaxima.ToString("f1") + " cm2";
                GameObject.Find("Datos").GetComponent<DatosQueGuardar>().areaMaxima = DatosQueGuardar.Truncate1(areaMaxima);
                GameObject.Find("Datos").GetComponent<DatosQueGuardar>().repetitions[0]++;
            }
                
            if (perimetro > perimetroMaximo)
                perimetroMaximo = perimetro;

            if (perimetro < perimetroMinimo)
                perimetroMinimo = perimetro;
        }
        tapCountAnterior = tapCount;

        // With two or fewer touches there is no polygon, so the lines from these markers are
        // hidden.
        if (tapCount <= 2)
        {
            for (int i = 0; i < tapCount; i++)
            {
                botones[i].GetComponent<LineRenderer>().enabled = false;
            }
        }
        tapCountAnterior = tapCount;
    }

    private void CrearRecta(GameObject origen, GameObject destino)
    {
        // The edge is drawn by the origin marker's LineRenderer, so each marker draws only its
        // outgoing edge.
        origen.GetComponent<LineRenderer>().SetPosition(0, origen.transform.position);
        origen.GetComponent<LineRenderer>().SetPosition(1, destino.transform.position);
        addColliderToLine(origen.GetComponent<LineRenderer>(), origen.transform.position, destino.transform.position);
    }

    // Gauss Theorem
    private void CalcularArea(GameObject[] ordenDedosActivados)
    {
        // Stored dots per inch times 0.393701 inches per centimetre gives dots per centimetre;
        // dividing screen coordinates by it yields centimetres, which are then rounded to 0.1 cm.
        float DPI = GetDPI() * 0.393701f;
        Vector3[] posiciones = new Vector3[tapCount];
        for (int i = 0; i < posiciones.Length; i++)
        {
            posiciones[i] = Camera.main.WorldToScreenPoint(ordenDedosActivados[i].transform.position);
            posiciones[i] = posiciones[i] / DPI;
            posiciones[i].x = Mathf.Round(posiciones[i].x * 10) / 10;
            posiciones[i].y = Mathf.Round(posiciones[i].y * 10) / 10;
        }

        float[] distancias = new float[tapCount];
        for (int i = 0; i < tapCount; i++)
        {
            // The last edge runs from the final vertex back to the first, closing the perimeter.
            if (i != tapCount - 1)
                distancias[i] = Vector3.Magnitude(posiciones[i + 1] - posiciones[i]);
            else
                distancias[i] = Vector3.Magnitude(posiciones[i] - posiciones[0]);
        }

        perimetro = 0;
        for (int i = 0; i < tapCount; i++)
        {
            perimetro += distancias[i];
        }

        float[] areasTriangulos2 = new float[tapCount];
        // Shoelace terms x_i·y_(i−1) − x_(i−1)·y_i, wrapping to the last vertex at index 0.
        // Example: the square (0,0), (2,0), (2,2), (0,2) gives terms 0, 0, −4 and −4; the sum −8,
        // halved and made positive, is 4 cm². Only the winding direction sets the sign, hence Abs.
        for (int i = tapCount - 1; i > -1; i--)
        {
            if (i != 0)
                areasTriangulos2[i] = posiciones[i].x * posiciones[i - 1].y - posiciones[i - 1].x * posiciones[i].y;
            else
                areasTriangulos2[i] = posiciones[i].x * posiciones[tapCount - 1].y - posiciones[tapCount - 1].x * posiciones[i].y;
        }

        area = 0f;
        for (int i = 0; i < tapCount; i++)
        {
            area += areasTriangulos2[i];
        }
        area = Mathf.Abs(area * 0.5f);
    }

    private float GetDPI()
    {
        // Read from the PlayerPrefs key "dpi"; GetFloat returns 0 when that key is absent.
        return PlayerPrefs.GetFloat("dpi");
    }

    // Nearest neighborg algoirhm
    private int Cercano(GameObject origen, ArrayList dedos)
    {
        // Returns the index in dedos of the closest marker by squared distance, which orders the
        // same as true distance; a tie keeps the earlier index, and an empty list returns 0.
        int num = 0;
        float closestDistanceSqr = Mathf.Infinity;
        Vector3 currentPosition = origen.transform.position;
        for (int i = 0; i < dedos.Count; i++)
        {
            Vector3 direccion = ((GameObject)dedos[i]).transform.position - currentPosition;
            float distanciaSqr = direccion.sqrMagnitude;
            if (distanciaSqr < closestDistanceSqr)
            {
                closestDistanceSqr = distanciaSqr;
                num = i;
            }
        }
        return num;
    }

    private void addColliderToLine(LineRenderer line, Vector3 startPos, Vector3 endPos)
    {
        // Expects a BoxCollider on the line's object or a child; it is stretched to the segment
        // length, 0.1 thick, and centred on the midpoint.
        BoxCollider boxCol = line.gameObject.GetComponentInChildren<BoxCollider>();
        float lineLength = Vector3.Distance(startPos, endPos);
        boxCol.size = new Vector3(lineLength, 0.1f, 1.0f);

        Vector3 midPoint = (startPos + endPos) / 2;
        boxCol.transform.position = midPoint;

        //point the line in the right direction.
        float angle = (Mathf.Abs(startPos.y - endPos.y) / Mathf.Abs(startPos.x - endPos.x));
        // The slope is taken unsigned and then negated for lines going up-left or down-right.
        // Example: (0,0) to (1,1) gives 45° and (1,0) to (0,1) gives −45°; a vertical segment
        // divides by zero, giving infinity and therefore 90°.
        if ((startPos.y < endPos.y && startPos.x > endPos.x) || (endPos.y < startPos.y && endPos.x > startPos.x))
        {
            angle *= -1;
        }
        angle = Mathf.Rad2Deg * Mathf.Atan(angle);
        boxCol.transform.rotation = Quaternion.Euler(0, 0, angle);
    }

    private void Aleatorizacion()
    {
        // Fisher–Yates shuffle: Random.Range with int bounds excludes the maximum, so r falls in i
        // to Count−1. A new order changes the starting marker and therefore the walk.
        for (int i = 0; i < dedosActivados.Count; i++)
        {
            GameObject tmp = (GameObject)dedosActivados[i];
            int r = Random.Range(i, dedosActivados.Count);
            dedosActivados[i] = dedosActivados[r];
            dedosActivados[r] = tmp;
        }
    }

    private void CambiarTextos()
    {
        // The last four ';'-separated entries of sPinza give the maximum and minimum labels, the
        // next-button text and the result label; '-' shows that no value exists yet.
        string[] strings = EstadoJuego.estadoJuego.sPinza.Split(';');
        sMax = strings[strings.Length - 4];
        sMin = strings[strings.Length - 3];
        siguiente.GetComponentInChildren<Text>().text = strings[strings.Length - 2];
        result.text = strings[strings.Length - 1];
        TextoAreaMinima.text = sMin + '\n' + '-';
        TextoAreaMaxima.text = sMax + '\n' + '-';
    }
}
