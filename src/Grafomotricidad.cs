/*
 * Runs a tracing exercise. Awake loads two comma-separated grids for the current figure, and
 * Update records every pointer position while the button is held, adding a zero point at each
 * lift. A press in the home zone ends the attempt: PostProcesado densifies the strokes, scores
 * each grid cell once by turning its stored offsets into centimetres with the saved screen dpi,
 * and sums them. The result, the screenshot path and the repetition count then go to the shared
 * DatosQueGuardar object. While paused, three other zones go to results, restart or skip. Input is
 * read only after QuitarLoading runs, and CambioEscena then moves to the next figure or to the
 * results.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System;
using System.Globalization;

public class Grafomotricidad : MonoBehaviour {
    public Button siguiente, retry, home;
    public GameObject loading, PanelResultados;
    Touch touch;
    public Text error;

    /// <summary>
    /// Scale factors from screen pixels to grid cells, horizontal and vertical, set once in Awake
    /// from the X grid's size.
    /// </summary>
    private float offSetX, offSetY, offSetXCm, offSetYCm;
    public Canvas canvas;

    /// <summary>
    /// Per-cell offsets read from the text assets; the first index is the file line and is looked
    /// up with the scaled screen x, the second is the comma field and is looked up with the scaled
    /// screen y.
    /// </summary>
    public float[,] matrizX;
    public float[,] matrizY;
    /// <summary>
    /// Marks cells already scored in one PostProcesado run (1 = counted), so a stroke that lingers
    /// on a cell or crosses it again adds that cell's error only once.
    /// </summary>
    private float[,] matrizNoRetorno;
    public int tamX, tamY;
    private float errorEnPixeles;
    /// <summary>
    /// Set while no button is held; the next recorded sample is then preceded by a zero point that
    /// marks a stroke break.
    /// </summary>
    private bool manoLevantada=false;
    /// <summary>
    /// While true, Update ignores all input; it starts true and is cleared by QuitarLoading one
    /// second after Start.
    /// </summary>
    public bool boolLoading = true;
    public TextAsset[] matrices;
    public TextAsset matrizElegX, matrizElegY;
    
    private float sumaError;
    /// <summary>
    /// Child count of this object, copied every frame into the saved results for the current
    /// figure.
    /// </summary>
    private float grafoDiscontinuo;
    public int escena;

    float di, dp, errorEnCM;
    /// <summary>
    /// Label taken from the localized text in CambiarTextos and shown above the error value.
    /// </summary>
    string sDesviacion;

    float dpi = 428f;
    /// <summary>
    /// Raw pointer samples in screen pixels, in order; Vector3.zero entries separate strokes.
    /// </summary>
    private List<Vector3> valores = new List<Vector3>();
    /// <summary>
    /// Figure names for indices 0 to 3, used inside the screenshot name.
    /// </summary>
    private string[] nombresEscenas = new string[] { "M.png", "3.png", "S.png", "Spiral.png" };
    public Text tX;
    public Text tY;
    public Text vuelta;
    
    public  GameObject VentanaPAusa;
    public bool PausaActiva = false;
    UnityEngine.EventSystems.PointerEventData data;
    private void Start()
    {
        loading.SetActive(true);
        siguiente.gameObject.SetActive(false);
        // Input stays blocked under the loading panel for one second, until QuitarLoading clears
        // boolLoading.
        Invoke("QuitarLoading", 1f);
        CambiarTextos();
    }

    void Awake()
    {

        // Each figure owns two consecutive assets: element escena*2 holds the X grid and
        // escena*2+1 the Y grid, so figure 2 uses elements 4 and 5.
        matrizElegX = matrices[EstadoJuego.estadoJuego.escena * 2];
       matrizElegY= matrices[EstadoJuego.estadoJuego.escena * 2 + 1];
        #region MATRIZ X
        // Each line is one grid row of comma-separated values; the line count becomes tamX and the
        // field count of the first line becomes tamY.
        string[] ristraX = matrizElegX.text.Trim().Split("\n"[0]);
        tamX = ristraX.Length;


        string[] ristraY = ristraX[0].Trim().Split(","[0]);
        tamY = ristraY.Length;

        // A 100-line grid on a 1000-pixel-wide screen gives 0.1 cells per pixel; only the X grid
        // sets these factors, so the Y grid is read on the same cell layout.
        offSetX = (float)tamX / Screen.width;
        offSetY = (float)tamY / Screen.height;

        this.matrizX = new float[tamX, tamY];
        this.matrizNoRetorno = new float[tamX, tamY];
        for (int i = 0; i < ristraX.Length; i++)
        {
            ristraY = ristraX[i].Trim().Split(","[0]); // Separamos en cada coma
            for (int j = 0; j < ristraY.Length; j++)
            {
                // The files use a point as decimal separator, whatever the device locale.
                this.matrizX[i, j] = float.Parse(ristraY[j], CultureInfo.InvariantCulture);

            }
        }

        #endregion

        #region MATRIZ Y

        ristraX = matrizElegY.text.Trim().Split("\n"[0]);
        // tamX and tamY now take the Y grid's size, which PostProcesado uses for clamping and for
        // sizing the visited grid.
        tamX = ristraX.Length;


        ristraY = ristraX[0].Trim().Split(","[0]);
        tamY = ristraY.Length;

        this.matrizY = new float[tamX, tamY];

        for (int i = 0; i < ristraX.Length; i++)
        {
            ristraY = ristraX[i].Trim().Split(","[0]); // Separamos en cada coma
            for (int j = 0; j < ristraY.Length; j++)
            {
                this.matrizY[i, j] = float.Parse(ristraY[j], CultureInfo.InvariantCulture);
            }
        }


        #endregion
    }

    void Update () {
        if (!boolLoading)
        {
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    VentanaPAusa.SetActive(!VentanaPAusa.activeSelf);
                    PausaActiva = !PausaActiva;
                }
            
                grafoDiscontinuo = this.transform.childCount;
            escena = EstadoJuego.estadoJuego.escena;
            GameObject.Find("Datos").GetComponent<DatosQueGuardar>().grafoDiscontinuo[escena] = grafoDiscontinuo;


            // Every branch below runs on each frame the button stays held, not only on the first
            // press.
            if (Input.GetMouseButton(0))
            {
                bool presionado = false;
                // The home zone finishes the attempt only when not paused; setting boolLoading
                // stops Update from running this again.
                if (Comprobar(0) && !PausaActiva)
                {
                    GetComponent<GrafoDibujar>().fin();
                    PanelResultados.SetActive(true);
                    loading.SetActive(true);
                    siguiente.gameObject.SetActive(false);
                    boolLoading = true;
                    // Scores the samples collected so far with 200 sub-points per segment and sets
                    // sumaError, which is saved just below.
                    PostProcesado(200);
                    presionado = true;
                    GameObject.Find("Music").GetComponent<AudioSource>().Play();


                    // Gives a name such as user_3_M.png_14-5-9 from user, session, figure and
                    // clock time; the same name is stored as the path and used for the screenshot.
                    string name = EstadoJuego.estadoJuego.getUsuario().nombre + "_" + EstadoJuego.estadoJuego.getUsuario().getSesion() + "_" + nombresEscenas[escena] + "_" + System.DateTime.Now.Hour + "-" + System.DateTime.Now.Minute + "-" + System.DateTime.Now.Second;
                    GameObject.Find("Datos").GetComponent<DatosQueGuardar>().errorGrafo[escena] = DatosQueGuardar.Truncate1(sumaError);
                    GameObject.Find("Datos").GetComponent<DatosQueGuardar>().pathGrafo[escena] = Application.persistentDataPath + "/" + name;
                    GameObject.Find("Datos").GetComponent<DatosQueGuardar>().repetitions[escena]++;

                    // The screenshot file name matches the pathGrafo stored above, so results can
                    // find it later; on mobile the engine puts a bare name under persistentDataPath.
                    ScreenCapture.CaptureScreenshot(Application.isMobilePlatform ? name : Path.Combine( Application.persistentDataPath, name));
                    // The scene change waits two seconds, so the screenshot, which the engine
                    // writes after the frame ends, is taken before the scene unloads.
                    Invoke("CambioEscena", 2f);
                }
                // The three pause-menu zones act only while paused: results, a restart after a
                // short sound delay, or the next exercise without saving.
                if (Comprobar(1)&&PausaActiva)
                {
                    GetComponent<CambioEscena>().IrAResultado();
                    presionado = true;
                }
                if (Comprobar(2) && PausaActiva)
                {
                    boolLoading = true;
                    GameObject.Find("Music").GetComponent<AudioSource>().Play();
                    Invoke("ReEntrar", .3f);
                    presionado = true;
                }
                if (Comprobar(3) && PausaActiva)
                {
                    boolLoading = true;
                    loading.SetActive(true);
                    siguiente.gameObject.SetActive(false);
                    GetComponent<CambioEscena>().SiguienteEjercicio_NoGuardar();
                    presionado = true;
                }
                if (!presionado && !PausaActiva)
                {
                    Vector3 pos;
                    // The first touch takes priority over the mouse position.
                    if (Input.touchCount > 0)
                    {
                        pos = Input.GetTouch(0).position;
                    }
                    else
                    {
                        pos = Input.mousePosition;
                    }
                    // After a lift, a zero point goes in before the new sample, so PuntosRecta
                    // does not join the end of one stroke to the start of the next.
                    if (manoLevantada)
                    {
                        valores.Add(Vector3.zero);
                        manoLevantada = false;
                    }
                    valores.Add(pos);
                }
            }
            else
            {
                manoLevantada = true;
            }
        }
    }
    /// <summary>
    /// Reloads the same scene, which runs Awake again for the current figure and starts with an
    /// empty sample list.
    /// </summary>
    private void ReEntrar()
    {
        boolLoading = true;
        loading.SetActive(true);
        siguiente.gameObject.SetActive(false);
        UnityEngine.SceneManagement.SceneManager.LoadScene("GrafoTest");
    }
    /// <summary>
    /// Tells whether the pointer lies strictly inside button zone condicion in canvas units; the
    /// pointer is scaled by canvas size over screen size, so on an 800-wide canvas and a 1080-wide
    /// screen a touch at x=1000 maps to about 741, inside the home zone's 620 to 760. Zone 0 is
    /// home, zones 1 to 3 share y 175 to 300 with the x ranges in Byes, and any other value gives
    /// false.
    /// </summary>
    bool Comprobar(int condicion)
    {
        Vector3 pos;
        if (Input.touchCount > 0)
        {
            pos = Input.GetTouch(0).position;
        }
        else
        {
            pos = Input.mousePosition;
        }
        Vector2 canvasDimensions = canvas.GetComponent<RectTransform>().sizeDelta;
        float factorX = canvasDimensions.x / Screen.width;
        float factorY = canvasDimensions.y / Screen.height;
        float x = pos.x * factorX;
        float y = pos.y * factorY;
        
        Vector2[] Byes = new Vector2[3];

        Byes[0] = new Vector2(160f, 290f);
        Byes[1] = new Vector2(337f, 458f);
        Byes[2] = new Vector2(513f, 637f);
        Vector2 bNextFix = new Vector2(175f, 300f);
        switch (condicion)
        {
            case 0:
                Vector2 bHomeX = new Vector2(620, 760);
                Vector2 bHomeY = new Vector2(15, 65);
                if (x > bHomeX.x && x < bHomeX.y && y > bHomeY.x && y < bHomeY.y)
                {
                    return true;
                }
                return false;
            case 1:
                if (x > Byes[0].x && x < Byes[0].y && y > bNextFix.x && y < bNextFix.y)
                {
                    return true;
                }
                return false;
            case 2:
                if (x > Byes[1].x && x < Byes[1].y && y > bNextFix.x && y < bNextFix.y)
                {
                    return true;
                }
                return false;
            case 3:
                if (x > Byes[2].x && x < Byes[2].y && y > bNextFix.x && y < bNextFix.y)
                {
                    return true;
                }
                return false;
            default:
                return false;

        }

    }

    /// <summary>
    /// Returns the densified points, or null with the texts untouched when nothing was drawn. For
    /// each unvisited cell, the X and Y offsets are divided by the scale factors to get pixels,
    /// combined into a distance and divided by dots per centimetre. Example: offsets of 2 and 0
    /// cells at 0.1 cells per pixel give 20 pixels, and at 400 dpi (157.5 dots per cm) that adds
    /// 0.127 cm. vuelta ends showing the number of distinct cells scored.
    /// </summary>
    List<Vector2> PostProcesado(int separaciones)
    {

        if (valores.Count > 0)
        {
            //Obtenemos los puntos que hemos dibujado
            List<Vector2> recta = ObtenerRecta(separaciones);
            int contadorVueltas = 0;
            sumaError = 0;
            matrizNoRetorno = new float[tamX, tamY];
            for (int i = 0; i < recta.Count; i++)
            {
                // Each stroke point is scaled from screen pixels to matrix cells by
                // tamX/Screen.width and tamY/Screen.height; a point at the right or top edge rounds
                // to tamX or tamY, so it is kept in the last cell.
                int x = Mathf.Min(Mathf.RoundToInt(recta[i].x * offSetX), tamX - 1);
                int y = Mathf.Min(Mathf.RoundToInt(recta[i].y * offSetY), tamY - 1);
                if (matrizNoRetorno[x, y] == 0)
                {
                    float differenciaX = matrizX[x, y] / offSetX;
                    float differenciaY = matrizY[x, y] / offSetY;
                    float dpi = GetDPI();
                    // 0.3937 inches per centimetre turns dots per inch into dots per centimetre.
                    float dpcm = dpi * 0.3937f;
                    errorEnPixeles = Mathf.Sqrt(differenciaY * differenciaY + differenciaX * differenciaX);
                    errorEnCM = errorEnPixeles / dpcm;
                    sumaError += errorEnCM;
                    matrizNoRetorno[x, y] = 1;
                    contadorVueltas++;
                }
                else {
                    vuelta.text = "1";
                }

            }
            vuelta.text = contadorVueltas.ToString();
            error.text = sDesviacion + "\n" + sumaError.ToString("f1") + " cm";
            return recta;


        }
        return null;
    }

    // Generamos los puntos que será la recta
    private List<Vector2> ObtenerRecta(int separaciones)
    {
        // Joins the sub-points of each consecutive pair of samples, then adds the last sample,
        // which PuntosRecta never emits as an end point; it needs at least one sample, which
        // PostProcesado checks.
        List<Vector2> recta = new List<Vector2>();

        for (int i = 0; i < valores.Count - 1; i++)
        {
            List<Vector2> rectaP = PuntosRecta(valores[i], valores[i + 1], separaciones);
            for (int j = 0; j < rectaP.Count; j++)
            {
                recta.Add(rectaP[j]);
            }
        }
        recta.Add(new Vector2(valores[valores.Count - 1].x, valores[valores.Count - 1].y));
        return recta;
    }

    //Generamos una lista de puntos entre p1 y p2
    private List<Vector2> PuntosRecta(Vector3 p1, Vector3 p2, int separaciones)
    {
        List<Vector2> recta = new List<Vector2>();
        // A segment that ends at a zero marker yields only its start, which closes the stroke; one
        // that starts at a marker yields nothing, so no line is drawn across a lift.
        if (p2.x == 0 && p2.y == 0)
        {
            recta.Add(new Vector2(p1.x, p1.y));
            return recta;
        }
        else if (p1.x == 0 && p1.y == 0)
        {
            return recta;
        }
        // Segments longer than 2 pixels are split into separaciones points from p1 toward p2,
        // leaving p2 out: from (100,100) to (300,100) with 200 steps gives x = 100, 101 … 299.
        // Shorter ones yield only p1.
        if (Vector3.Distance(p1, p2) > 2)
        {
            float xSep = (p2.x - p1.x) / separaciones;
            float ySep = (p2.y - p1.y) / separaciones;
            for (int i = 0; i < separaciones; i++)
            {
                recta.Add(new Vector2(p1.x + xSep * i, p1.y + ySep * i));
            }
        }
        else
        {
            recta.Add(new Vector2(p1.x, p1.y));
        }
        return recta;
    }

    float Distancia(Vector3 p1, Vector3 p2)
    {
        return Vector3.Distance(p1, p2);
    }

    /// <summary>
    /// Returns y at the given x on the line through p1 and p2.
    /// </summary>
    float Recta(Vector3 p1, Vector3 p2, float x)
    {

        return ((p2.y - p1.y) * (x - p1.x)) / (p2.x - p1.x) + p1.y;
    }

    /// <summary>
    /// Maps the first touch from pixels to grid cells with the same scale factors PostProcesado
    /// uses; at least one touch must be active.
    /// </summary>
    Vector2 PosCanvas() {
        Touch touch = Input.GetTouch(0);
        float x = touch.position.x * offSetX;
        float y = touch.position.y *offSetY;
        return new Vector2(x, y);
    }

    /// <summary>
    /// Ends the startup delay: hides the loading panel, shows the next button and lets Update read
    /// input.
    /// </summary>
    private void QuitarLoading()
    {
        loading.SetActive(false);
        siguiente.gameObject.SetActive(true);
        boolLoading = false;
    }

    /// <summary>
    /// Figures run from 0 to 3. Before the last one, the index is raised and GrafoTest is reloaded
    /// so Awake reads the next pair of grids; after figure 3 it goes to the results.
    /// </summary>
    private void CambioEscena()
    {
        if (EstadoJuego.estadoJuego.escena != 3)
        {
            loading.SetActive(true);
            siguiente.gameObject.SetActive(false);
            EstadoJuego.estadoJuego.escena = EstadoJuego.estadoJuego.escena + 1;
            UnityEngine.SceneManagement.SceneManager.LoadScene("GrafoTest");
        } else {
            loading.SetActive(true);
            siguiente.gameObject.SetActive(false);
            GetComponent<CambioEscena>().IrAResultado();

        }

    }

    [SerializeField] Text result;
    /// <summary>
    /// Takes the last three ';' fields of the localized text as deviation label, next-button label
    /// and result text, so the text needs at least three fields.
    /// </summary>
    private void CambiarTextos()
    {
        string[] arrayTextos = EstadoJuego.estadoJuego.sGrafo.Split(new char[] { ';' });

        sDesviacion = arrayTextos[arrayTextos.Length - 3];
        error.text = sDesviacion + "\n-";
        siguiente.GetComponentInChildren<Text>().text = arrayTextos[arrayTextos.Length - 2];
        result.text = arrayTextos[arrayTextos.Length - 1];
    }

    /// <summary>
    /// Writes one "x;y" line per point; File.CreateText replaces a file that already exists, and
    /// that case is only logged.
    /// </summary>
    private void CrearCSV(List<Vector2> valoresA, string fileName)
    {
        if (File.Exists(fileName))
        {
            Debug.Log(fileName + " already exists.");
        }

        var sr = File.CreateText(fileName);
        for (int i = 0; i < valoresA.Count; i++)
        {
            sr.WriteLine(valoresA[i].x + ";" + valoresA[i].y); 
            
        }
        sr.Close();

    }
    /// <summary>
    /// Reads the screen density saved under the "dpi" key in PlayerPrefs; a missing key gives 0.
    /// </summary>
    float GetDPI() {
        return UnityEngine.PlayerPrefs.GetFloat("dpi");
    }
}
