/*
 * Runs game selection in two stages: a panel of game toggles, then an arm panel, with bSiguiente
 * and bAtras moving between them. Toggles and info buttons reach this class through
 * NotificationCenter messages cbJuego and infoJuego, which carry the game index as a string. The
 * choices are kept in cbActivados until bSiguiente turns them into IDs, a session and Ejercicio
 * objects, then opens the first exercise.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using System.Collections.Generic;
using System.Collections;

public class SseleccionarJuegos : MonoBehaviour {

    /// <summary>
    /// Bounds every per-game loop; it must match the six arrays in gif and the objects Juego0 to
    /// Juego5.
    /// </summary>
    int cantidadDeJuegos = 6;
    

    public Text[] tTextos;
    private List<int> IDjuegos; //La lista que almacena la selección de juegos del usuario.
    public Sprite[] gifToques;
    public Sprite[] gifMovAnal;
    public Sprite[] gifPinza;
    public Sprite[] gifExt;
    public Sprite[] gifGrafo;
    public Sprite[] gifPurdue;
    /// <summary>
    /// Filled in Start in a fixed order, so gif[i] is the animation for game index i.
    /// </summary>
    public List<Sprite[]> gif = new List<Sprite[]>();
    public Text tInfoJuego;
    public Text tGoalJuego;
    public Text tTitleInfo;
    public Text tTitleGoal;
    public Image imGif;
    public GameObject pInfoJuego;
    private ArrayList listaInfoJuego = new ArrayList();
    private ArrayList listaGoalJuego = new ArrayList();
    public GameObject pFondoGris;
    public GameObject pFondoBrazo;
    public Button butSiguiente;
    private bool[] cbActivados; //El array que contiene la selección del usuario cuando presiona el check del juego.
    private bool checkAllRunning;//Indica si se está ejecutando el código del botón checkAll
    /// <summary>
    /// Holds only the most recent GifLoop, the one that CloseCoroutine stops.
    /// </summary>
    private Coroutine lastRoutine;

    void Start()
    {
        EstadoJuego.estadoJuego.escena = 0;
        CambiarTextos();
        NotificationCenter.DefaultCenter().AddObserver(this, "cbJuego");
        NotificationCenter.DefaultCenter().AddObserver(this, "infoJuego");
        
        cbActivados = new bool[cantidadDeJuegos];
        // Every game starts selected. cbJuego flips entries rather than setting them, so this
        // start state has to match the toggles.
        for (int i = 0; i < cbActivados.Length; i++)
        {
            cbActivados[i] = true;
        }

        gif.Add(gifToques);
        gif.Add(gifMovAnal);
        gif.Add(gifPinza);
        gif.Add(gifExt);
        gif.Add(gifGrafo);
        gif.Add(gifPurdue);
    }

    void Update()
    {
        //Para poder volver atrás usando Esc.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SceneManager.LoadScene("S1login");
        }
    }

    // Botón siguiente:
    // 1. Lleva los juegos seleccionados por el usuario a una sola lista.
    // 2. Añade la sesión actual al objeto usuario.
    // 3. Crea la lista de ejercicios.
    // 4. Guarda los juegos seleccionados en la sesión actual.
    // 5. Coge el primer ejercicio de la lista de ejercicios y carga la escena correspondiente.
    public void bSiguiente()
    {
        // Does nothing when no game is selected. CrearSesion runs before arrayToList because each
        // Ejercicio takes the session from getSesion().
        if (pFondoBrazo.activeSelf)
        {
            IDjuegos = arrayToIDList(cbActivados);
            if (IDjuegos.Count != 0)
            {
                EstadoJuego.estadoJuego.getUsuario().setListaIDJuegos(IDjuegos);   //0 - 5
                EstadoJuego.estadoJuego.getUsuario().CrearSesion(EstadoJuego.estadoJuego.acceso);
                EstadoJuego.estadoJuego.getUsuario().setListaJuegos(arrayToList(cbActivados));
                ControlEjercicios.controlEjercicios.ActualizarEjercicios();
                GetComponent<CambioEscena>().SiguienteEjercicio();
            }
        }
        else
        {
            // On the first press, both arm buttons are enabled, title entry 3 is shown and the
            // panels are swapped. Siguiente stays disabled until bBrazo picks an arm.
            pFondoBrazo.GetComponentsInChildren<Button>()[0].interactable = true;
            pFondoBrazo.GetComponentsInChildren<Button>()[1].interactable = true;
            string[] aux = EstadoJuego.estadoJuego.sSelectGame.Split(';');
            GameObject.Find("Titulo").GetComponentInChildren<Text>().text = aux[3];
            pFondoGris.SetActive(false);
            pFondoBrazo.SetActive(true);
            butSiguiente.interactable = false;
        }
    }

    void Load()
    {
        SceneManager.LoadScene("S1login");
    }

    public void bAtras()
    {
        // From the arm panel this goes back to the game panel with title entry 0; otherwise it
        // loads login after 0.3 s through Load.
        if (pFondoBrazo.activeSelf)
        {
            string[] aux = EstadoJuego.estadoJuego.sSelectGame.Split(';');
            GameObject.Find("Titulo").GetComponentInChildren<Text>().text = aux[0];
            pFondoGris.SetActive(true);
            pFondoBrazo.SetActive(false);
            butSiguiente.interactable = true;
            
        }
		else
		{
			Invoke("Load", 0.3f);
		}
        
    }

    // Botones selección de brazo
    // 0 -> izquierda, 1 -> derecha
    public void bBrazo(int i)
    {
        butSiguiente.interactable = true;
        // Any value other than 0 means right. The chosen button stays interactable and the other
        // one is disabled.
        if (i == 0)
        {
            pFondoBrazo.GetComponentsInChildren<Button>()[1].interactable = false;
            pFondoBrazo.GetComponentsInChildren<Button>()[0].interactable = true;
            EstadoJuego.estadoJuego.getUsuario().setBrazo("I");
        }
        else
        {
            pFondoBrazo.GetComponentsInChildren<Button>()[0].interactable = false;
            pFondoBrazo.GetComponentsInChildren<Button>()[1].interactable = true;
            EstadoJuego.estadoJuego.getUsuario().setBrazo("D");
        }
    }

    //Si el juego o alguno de los juegos ha sido seleccionado
    private void cbJuego(Notification algo)
    {
        // While checkAll runs, notifications are ignored, so its own toggle writes are not flipped
        // back.
        if (! checkAllRunning)
        {
            butSiguiente.interactable = true;
            int aux = int.Parse((string)algo.data);
            cbActivados[aux] = !cbActivados[aux];
        }
        
    }

    private void infoJuego(Notification algo)
    {
        // The same index picks the info text, the goal text and the gif; each call starts a new
        // GifLoop.
        int i = int.Parse((string)algo.data);
        tInfoJuego.text = (string)listaInfoJuego[i];
        tGoalJuego.text = (string)listaGoalJuego[i];
        lastRoutine = StartCoroutine(GifLoop(gif[i]));
        pInfoJuego.SetActive(true);
    }


    //Marca todas las casillas
    public void checkAll(bool isOn)
    {
        checkAllRunning = true;
        if (isOn)
        {
        butSiguiente.interactable = true;
        // Assumes the first cantidadDeJuegos toggles under pFondoGris are in game index order.
        Toggle[] toggles = pFondoGris.GetComponentsInChildren<Toggle>();
            for (int i = 0; i < cantidadDeJuegos; i++)
            {
                cbActivados[i] = true;
                toggles[i].isOn = true;
            }
        }
        else
        {
            butSiguiente.interactable = false;
            Toggle[] toggles = pFondoGris.GetComponentsInChildren<Toggle>();
            for (int i = 0; i < cantidadDeJuegos; i++)
            {
                cbActivados[i] = false;
                toggles[i].isOn = false;
            }
        }
        checkAllRunning = false;


    }

    public void CloseCoroutine() {
        StopCoroutine(lastRoutine);
    }

    void CambiarTextos()
    {
        // The first tTextos.Length entries go to tTextos and one entry is skipped. Each game then
        // takes name, info and goal in a row. The last three entries are the info title, the goal
        // title and a replacement for tTextos[3]. With four tTextos, game 0 uses entries 5-7 and
        // game 5 uses 20-22.
        string[] aux = EstadoJuego.estadoJuego.sSelectGame.Split(';');

        int i = 0;
        foreach (Text t in tTextos)
        {
            t.text = aux[i];
            i++;
        }
        i++;
        for (int j = 0; j < cantidadDeJuegos; j++)
        {
            GameObject.Find("Juego" + j.ToString()).GetComponentInChildren<Text>().text = aux[i];
            i++;
            listaInfoJuego.Add(aux[i]);
            i++;
            listaGoalJuego.Add(aux[i]);
            i++;
        }
        tTitleInfo.text = aux[aux.Length - 3];
        tTitleGoal.text = aux[aux.Length - 2];
        tTextos[3].text = aux[aux.Length - 1];
    }

    //Pasa la lista que contiene si cada juego está seleccionado por el usuario entre otras cosas.
    private List<Ejercicio> arrayToList(bool[] aux)
    {
        List<Ejercicio> list = new List<Ejercicio>();
        for (int i = 0; i < aux.Length; i++)
        {
            if (aux[i])
            {
                list.Add(new Ejercicio(i, EstadoJuego.estadoJuego.getUsuario().getSesion()));
            }
        }
        return list;
    }

    // Pasa la lista que contiene los juegos seleccionados por el usuario a una sola lista.
    private List<int> arrayToIDList(bool[] aux)
    {
        // [true, false, true, true, false, false] gives [0, 2, 3].
        List<int> list = new List<int>();
        for (int i = 0; i < aux.Length; i++)
        {
            if (aux[i])
            {
                list.Add(i);
            }
        }
        return list;
    }

    /// <summary>
    /// Shows a new sprite every 0.5 s and wraps with modulo, so four sprites run 0, 1, 2, 3, 0
    /// until the coroutine is stopped.
    /// </summary>
    public IEnumerator GifLoop(Sprite[] textures)
    {
        int ind = 0;
        while (true)
        {
            imGif.sprite = textures[ind];
            ind = (ind + 1) % textures.Length;
            yield return new WaitForSeconds(0.5f);
        }
    }
}
