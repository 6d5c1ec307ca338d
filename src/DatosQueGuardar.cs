/*
 * Keeps exercise results alive across scene changes so that exercise scenes can write into it and
 * later steps can read from it. For example, the tapping scene writes numToques, tiempoReaccion
 * and tiempoToques here. After most scene loads every field is reset, but a few results and test
 * scenes keep what was gathered. Guardar and GetLastTask turn the fields for one exercise id into
 * a semicolon-separated result string on an Ejercicio; Guardar also persists it through
 * acceso.createEjercicio. GuardarCSV writes every field as one bilingual CSV report for the user's
 * session and records its file path.
 */
using System.Collections;
using UnityEngine;
using System;
using System.IO;
using System.Text;
using UnityEngine.SceneManagement;

public class DatosQueGuardar : MonoBehaviour
{
    /// <summary>
    /// The tapping scene fills these: numToques is the tap count, tiempoReaccion is the time from
    /// the countdown's end to the first tap, and tiempoToques holds the time between taps as boxed
    /// floats.
    /// </summary>
    [Header("Tapping")]
    public int numToques;
    public float tiempoReaccion;
    public ArrayList tiempoToques = new ArrayList();
    public ArrayList tiempoToquesPurdue = new ArrayList();
    [Header("Extension")]
    public float areaMaxima;
    public float areaMinima;
    public float tiempoFyE;
    [Header("Mov. Analiticos")]
    public int[] toquesDedos = new int[5];
    [Header("Pinza")]
    public float[] maximos = new float[4];
    public float[] minimos = new float[4];
    public int[] falsosPositivosPinza = new int[4];
    [Header("Grafomotricidad")]
    public float[] errorGrafo = new float[4];
    /// <summary>
    /// Shared by every exercise: Tapping, Flexo-extension and Purdue write only repetitions[0],
    /// while the other formats write all five entries.
    /// </summary>
    public int[] repetitions = new int[5];
    public float[] grafoDiscontinuo = new float[4];
    public string[]pathGrafo = new string[4];
    [Header("Purdue")]
    public float tiempoTodosPulsados;
    public int contadorBotonesTiempoMaximo;
    public int toquesFueraDelospuntos;

    public int falsosPositivos;
    /// <summary>
    /// GetLastTask fills and returns this object; while it is null that method returns null.
    /// </summary>
    public Ejercicio LastTask;
    void Start()
    {
        // Keeping the component across loads is what lets values written in one scene reach the
        // results and saving steps in later ones.
        DontDestroyOnLoad(this); 
    }

    /// <summary>
    /// Runs after each scene load: build indices 17 and 18 and the scenes named
    /// S5ResultadosEntreEjercicios and GrafoTest keep the gathered values, and any other scene
    /// starts with them cleared.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        //Statistics-data & help keep persistence
        if (level == 18 || SceneManager.GetActiveScene().name == "S5ResultadosEntreEjercicios" || SceneManager.GetActiveScene().name == "GrafoTest" || level == 17)
        {

        }
        else
        {
            // Collections are replaced with new ones rather than emptied, so any reference to the
            // old ones keeps its old contents; the sizes must match the initializers (five for
            // toquesDedos and repetitions, four for the rest).
            numToques = 0;
            tiempoReaccion = 0;
            tiempoToques = new ArrayList();
            areaMaxima = 0;
            areaMinima = 0;
            tiempoFyE = 0;
            tiempoTodosPulsados = 0;
            contadorBotonesTiempoMaximo = 0;
            toquesFueraDelospuntos = 0;
            tiempoToquesPurdue = new ArrayList();
            toquesDedos = new int[5];
            falsosPositivos = 0;
            maximos = new float[4];
            minimos = new float[4];
            falsosPositivosPinza = new int[4];
            errorGrafo = new float[4];
            repetitions = new int[5];
            grafoDiscontinuo =new float[4];
            pathGrafo = new string[4];
        }
    }

    /// <summary>
    /// Rounds to the nearest hundredth: 3.14159 × 100 = 314.159, which rounds to 314, and 314 / 100
    /// gives 3.14; 2.678 gives 2.68.
    /// </summary>
    public static float Truncate2(float f) //Función para redondear a dos decimales
    {
        return Mathf.Round(f * 100f) / 100f;
    }
    /// <summary>
    /// Same at one decimal: 2.46 × 10 = 24.6 rounds to 25, giving 2.5.
    /// </summary>
    public static float Truncate1(float f) //Función para redondear a un decimal 
    {
        return Mathf.Round(f * 10f) / 10f;
    }

    /// <summary>
    /// Takes the exercise at index juegoActual in the current user's game list and builds a result
    /// string whose layout depends on its idEjercicio. It stores that string on the exercise and
    /// passes the exercise to acceso.createEjercicio with 0 as the second argument.
    /// </summary>
    public void Guardar(int juegoActual)
    {
        Ejercicio ejercicio = EstadoJuego.estadoJuego.getUsuario().getListaJuegos()[juegoActual];
        string resultados = "";

        switch (ejercicio.idEjercicio)
        {
            //Tapping
            case 0: 
                // Example: numToques 12, repetitions[0] 1, tiempoReaccion 2 and an empty
                // tiempoToques give "12;1;2;0;", where the final "0;" is the empty-list
                // placeholder.
                resultados = resultados + numToques + ";" + repetitions[0] + ";" + tiempoReaccion + ";" + listToString(tiempoToques);
                break;
            //Mov. analíticos
            case 1: 
                // Five finger counts, then five repetitions, then falsosPositivos: eleven fields,
                // each ending in ";".
                resultados = resultados + arrayIntToString(toquesDedos) + arrayIntToString(repetitions) + falsosPositivos + ";";
                break;
            //Pinza
            case 2: 
                // Four minima, four maxima, five repetitions and four false-positive counts:
                // seventeen fields in that order.
                resultados = resultados + arrayFloatToString(minimos) + arrayFloatToString(maximos) + arrayIntToString(repetitions)+ arrayIntToString(falsosPositivosPinza);
                break;
            //Flexo-extension
            case 3: 
                resultados = resultados + areaMinima + ";"+ areaMaxima + ";" + repetitions[0] + ";" + tiempoFyE + ";";
                break;
            //Grafomotricidad
            case 4: 
                // 4 + 5 + 4 + 4 = 17 fields; a path entry that was never set adds only its ";".
                resultados = resultados + arrayFloatToString(errorGrafo) + arrayIntToString(repetitions) + arrayFloatToString(grafoDiscontinuo) + arrayStringToString(pathGrafo);
                break;
            //Purdue
            case 5:
                resultados = resultados + tiempoTodosPulsados + ";" + contadorBotonesTiempoMaximo + ";" + repetitions[0] + ";" + toquesFueraDelospuntos + ";" + listToString(tiempoToquesPurdue);
                break;
            // An unknown id adds nothing, but the string built so far is still stored and saved
            // below.
            default:
                Debug.Log("Error Guardar no id");
                break;
        }
        ejercicio.setResultados(resultados);
        EstadoJuego.estadoJuego.acceso.createEjercicio(ejercicio, 0);

    }

    /// <summary>
    /// Builds the same per-exercise string as Guardar, but for the id passed in. It writes that id
    /// into LastTask and returns LastTask without saving it. The two switches must stay in step, or
    /// the strings for one exercise will differ.
    /// </summary>
    public Ejercicio GetLastTask(int idEjercicio)
    {
        if (LastTask != null)
        {
            LastTask.idEjercicio = idEjercicio;
            string resultados = "";
            switch (idEjercicio)
            {
                //Tapping
                case 0:
                    resultados = resultados + numToques + ";" + repetitions[0] + ";" + tiempoReaccion + ";" + listToString(tiempoToques);
                    break;
                //Mov. analíticos
                case 1:
                    resultados = resultados + arrayIntToString(toquesDedos) + arrayIntToString(repetitions) + falsosPositivos + ";";
                    break;
                //Pinza
                case 2:
                    resultados = resultados + arrayFloatToString(minimos) + arrayFloatToString(maximos) + arrayIntToString(repetitions) + arrayIntToString(falsosPositivosPinza);
                    break;
                //Flexo-extension
                case 3:
                    resultados = resultados + areaMinima + ";" + areaMaxima + ";" + repetitions[0] + ";" + tiempoFyE + ";";
                    break;
                //Grafomotricidad
                case 4:
                    resultados = resultados + arrayFloatToString(errorGrafo) + arrayIntToString(repetitions) + arrayFloatToString(grafoDiscontinuo) + arrayStringToString(pathGrafo);
                    break;
                //Purdue
                case 5:
                    resultados = resultados + tiempoTodosPulsados + ";" + contadorBotonesTiempoMaximo + ";" + repetitions[0] + ";" + toquesFueraDelospuntos + ";" + listToString(tiempoToquesPurdue);
                    break;
                default:
                    Debug.Log("Error Guardar no id");
                    break;
            }
            LastTask.setResultados(resultados);
            return LastTask;
        }
        else return null;
    }

    /// <summary>
    /// Appends each element's ToString followed by ";", so the result always ends in a separator: a
    /// list holding 3 and 4 gives "3;4;". An empty list yields "0;" so the field is never left out.
    /// </summary>
    private string listToString(ArrayList aux)
    {
        string result = "";
        if (aux.Count == 0)
        {
            return "0;";
        }
        for (int i = 0; i < aux.Count; i++)
        {
                result = result + aux[i].ToString() + ";";
        }
        return result;

    }private string arrayFloatToString(float[] aux)
    {
        // Same layout for a float array: a freshly reset four-slot array gives "0;0;0;0;".
        string result = "";
        if (aux.Length == 0)
        {
            return "0;";
        }
        for (int i = 0; i < aux.Length; i++)
        {
            result = result + aux[i].ToString() + ";";
        }
        return result;

    }
    private string arrayStringToString(string[] aux)
    {
        // Elements are appended as they are, with no ToString call, so a null entry contributes
        // only its ";" because concatenating a null string adds nothing.
        string result = "";
        if (aux.Length == 0)
        {
            return "0;";
        }
        for (int i = 0; i < aux.Length; i++)
        {
            result = result + aux[i] + ";";
        }
        return result;

    }
    private string arrayIntToString(int[] aux)
    {
        // A freshly reset repetitions array of five zeros gives "0;0;0;0;0;".
        string result = "";
        if (aux.Length == 0)
        {
            return "0;";
        }
        for (int i = 0; i < aux.Length; i++)
        {
            result = result + aux[i].ToString() + ";";
        }
        return result;

    }

    /// <summary>
    /// Writes one CSV report holding the current user's details and every gathered measure to a new
    /// file. The file name is built from the user name and the current date and time. It then
    /// records that path for the session through acceso.setPath.
    /// </summary>
    public void GuardarCSV()
    {
        Usuario usuario = EstadoJuego.estadoJuego.getUsuario();
        int idSesion = EstadoJuego.estadoJuego.getUsuario().getSesion();
        EstadoJuego.estadoJuego.acceso.selectBrazo(idSesion);
        // CreateDirectory succeeds when the folder already exists, so this can run on every save.
        Directory.CreateDirectory("C:\\SELDELOR\\HandsAppValoration\\data");
        // The timestamp goes down to seconds: a second call within the same second finds the file
        // already present, so nothing is written and setPath is skipped.
        string path = "C:\\SELDELOR\\HandsAppValoration\\data\\HandsAppValoration_" + usuario.nombre + "_" + System.DateTime.Now.ToString("yyyy-MM-dd") + "_" + System.DateTime.Now.ToString("HH-mm-ss") + ".csv";
        if (!File.Exists(path))
        {
            // Each row is a one-element array whose cells are already separated by ";" inside the
            // string; the "\n" rows, plus the newline AppendLine adds, produce blank spacer lines.
            string[][] output = new string[][]
            {
            new string[]{"Datos del usuario / User information"},
            new string[]{"Nombre / Name;" + usuario.nombre},
            new string[]{ "Sexo / Sex;" + usuario.sexo },
            new string[]{"Patología / Pathology;" + usuario.patologia},
            new string[]{"Fecha de nacimiento / Date of birth;" + usuario.fechaNacimiento},
            new string[]{"\n" },
            new string[]{"\n" },
            new string[]{"\n" },
            new string[]{"Toques"},
            new string[]{"Número de toques (n); Number of touches (n);" + numToques.ToString()},
            new string[]{"Tiempo de reaccion (s);Reaction time (s);" + tiempoReaccion.ToString()},
            new string[]{"Tiempo de toques (s); Time of touches (s);" + listToString(tiempoToques)},
            new string[]{"\n" },
            new string[]{"\n" },
            new string[]{"\n" },
            new string[]{"Extensión analítica de los dedos"},
            new string[]{"Número de toques (n); Number of touches  (n);" + arrayIntToString(toquesDedos)},
            new string[]{"Falsos positivos (n); False positives (n);" + falsosPositivos.ToString()},
            new string[]{"\n" },
            new string[]{"\n" },
            new string[]{"\n" },
            new string[]{"Pinza"},
            new string[]{"Distancia mínima (cm);  Minimum distance (cm);" + arrayFloatToString(minimos) },
            new string[]{"Distancia máxima (cm); Maximum distance (cm);" + arrayFloatToString(maximos)},
            new string[]{"Falsos positivos (n); False positives(n);" + arrayIntToString(falsosPositivosPinza)},
            new string[]{"\n" },
            new string[]{"\n" },
            new string[]{"Flexoextensión metacarpofalángica e interfalángica" },
            new string[]{"Área mínima (cm);  Minimum area (cm);" + areaMinima.ToString()},
            new string[]{"Área máxima  (cm); Maximum area (cm);" + areaMaxima.ToString()},
            new string[]{"Falsos positivos (n); False positives(n);2"},
            new string[]{"Tiempo entre flexión y extensión (s); Time between flexion and extension (s);" + tiempoFyE.ToString()},
            new string[]{"\n" },
            new string[]{"\n" },
            new string[]{"\n" },
            new string[]{"\n"},
            new string[]{"Grafomotricidad"},
            new string[]{"M"},
            new string[]{"Desviación (cm); Desviation (cm);" + errorGrafo[0].ToString()},
            new string[]{"Numero de veces que se discontinua el grafo (n); Number of time that the graph is discontinued (n);" + grafoDiscontinuo[0].ToString()},
            new string[]{"Dibujo del paciente; Patient’s drawing;" + pathGrafo[0]},
            new string[]{"3"},
            new string[]{"Desviación (cm); Desviation (cm);" + errorGrafo[1].ToString()},
            new string[]{"Numero de veces que se discontinua el grafo (n); Number of time that the graph is discontinued (n);" + grafoDiscontinuo[1].ToString()},
            new string[]{"Dibujo del paciente; Patient’s drawing;" + pathGrafo[1] },
            new string[]{"S"},
            new string[]{"Desviación (cm); Desviation (cm);" + errorGrafo[2].ToString()},
            new string[]{"Numero de veces que se discontinua el grafo (n); Number of time that the graph is discontinued (n);" + grafoDiscontinuo[2].ToString()},
            new string[]{"Dibujo del paciente; Patient’s drawing;" + pathGrafo[2]},
            new string[]{"Espiral"},
            new string[]{"Desviación (cm); Desviation (cm);" + errorGrafo[3].ToString()},
            new string[]{"Numero de veces que se discontinua el grafo (n); Number of time that the graph is discontinued (n);" + grafoDiscontinuo[3].ToString()},
            new string[]{"Dibujo del paciente; Patient’s drawing;" + pathGrafo[3] },
            new string[]{"\n" },
            new string[]{"\n" },
            new string[]{"\n" },
            new string[]{"Coordinación óculo-manual"},
            new string[]{"Tiempo en pulsar todos los puntos (s); Time to press all the points (s);" + tiempoTodosPulsados.ToString()},
            new string[]{"Número de toques(n); Number of touches (n);" + contadorBotonesTiempoMaximo.ToString()},
            new string[]{"Falsos positivos (n); False positives (n);" + toquesFueraDelospuntos.ToString()},
            new string[]{"Tiempo de toques (s); Time of touches (s);" + listToString(tiempoToquesPurdue)}
            };

            // On this jagged array GetLength(0) is the row count; joining a one-element row
            // returns that element unchanged.
            int length = output.GetLength(0);
            StringBuilder sb = new StringBuilder();
            for (int index = 0; index < length; index++)
                sb.AppendLine(string.Join(";", output[index]));
            File.AppendAllText(path, sb.ToString(), Encoding.UTF8);
            EstadoJuego.estadoJuego.acceso.setPath(path, idSesion);
        }
    }
}
