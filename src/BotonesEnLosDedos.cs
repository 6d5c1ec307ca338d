/*
 * Runs a per-finger tapping test in three phases, driven by the calibracion and test flags. First,
 * holding fingers on the screen through a countdown drops one tap button under each touch. Then,
 * in calibration, the user picks a finger with dedosIdentificar and hits one tap button three
 * times through toques, which records a Dedo pairing that finger index with that button index.
 * ComenzarTest hides everything unpaired and switches to the test. There, picking a finger starts
 * a countdown and then a ten-second window in which toques counts hits. Update drives both
 * countdowns every frame, and results go to the DatosQueGuardar component on the object named
 * Datos.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BotonesEnLosDedos : MonoBehaviour
{
    
    /// <summary>
    /// Finger-selection buttons, indexed the same way as botonesDedosActv and checkDedos and by the
    /// finger numbers kept in dedoActual and Dedo.queDedo.
    /// </summary>
    public GameObject[] botonesDedos;
    /// <summary>
    /// Tap buttons, indexed like numToques and botonesToquesActv; in the first phase, button i is
    /// placed under touch i.
    /// </summary>
    public GameObject[] botonesToques;
    public GameObject[] checkDedos;
    public GameObject cuentaAtras;
    public GameObject botonSiguiente;
    public GameObject botonSiguiente2;
    public GameObject panelResultados;
    public RectTransform canvasTr;
    public Text contadorText;
    public Text puntuacion;

    public Text instrucciones1;
    public Text instrucciones2;
    public Text instrucciones3;
    public Text instrucciones4;

    public Text[] tTextos;
    string sToques;

    public bool calibracion = false;
    public bool test = false;
    int contadorToques = 0;

    bool cuentaAtrasComenzarTest = false;
    bool cuantaAtrasToques = false;

    /// <summary>
    /// Pairing flags where 1 means paired: botonesDedosActv is per finger and botonesToquesActv is
    /// per tap button, while numToques counts calibration hits per tap button until one reaches
    /// three.
    /// </summary>
    int[] botonesDedosActv = new int[5];
    int[] botonesToquesActv = new int[10];
    int[] numToques = new int[10];

    /// <summary>
    /// Stays -1 until a finger is picked; toques indexes arrays with it during calibration, so
    /// dedosIdentificar must run first.
    /// </summary>
    public int dedoActual = -1;
    /// <summary>
    /// Holds Dedo entries pairing a finger (queDedo) with a tap button (queToque); at most one per
    /// finger, since choosing a paired finger again removes its entry first.
    /// </summary>
    ArrayList dedosActivados = new ArrayList();

    public string[] sDedos = new string[5];
    public GameObject VentanaPAusa;

    /// <summary>
    /// Canvas units per screen pixel, set in Start, used to turn touch positions into canvas
    /// coordinates.
    /// </summary>
    private float offsetX;
    private float offsetY;

    /// <summary>
    /// Countdown seconds shown with "f0": roughly one second each of 3, 2 and 1, then "Go" below
    /// 0.5, ending below 0. It is set back to 3.49 whenever a countdown is abandoned, ends or is
    /// started from dedosIdentificar.
    /// </summary>
    float tiempoAntesTest = 3.49f;
    /// <summary>
    /// Length in seconds of the tapping window in the test; set back to 10 when the window ends.
    /// </summary>
    float tiempoToques = 10f;

    // Start is called before the first frame update
    void Start()
    {
        instrucciones1.gameObject.SetActive(true);
        offsetX = canvasTr.rect.width / Screen.width;
        offsetY = canvasTr.rect.height / Screen.height;
        CambiarTextos();
    }

    // Update is called once per frame
    void Update()
    {
        int tapcount = Input.touchCount;
        ArrayList toque = new ArrayList();

        // Phase one: the countdown only advances while at least one finger stays on the screen.
        if (!calibracion && !test)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
                VentanaPAusa.SetActive(!VentanaPAusa.activeSelf);
            instrucciones1.gameObject.SetActive(true);
            if (tapcount > 0)
            {
                if (tiempoAntesTest > 0)
                    cuentaAtras.SetActive(true);

                tiempoAntesTest -= Time.deltaTime;

                for (int i = 0; i < tapcount; i++)
                {
                    toque.Add(Input.GetTouch(i));
                    Touch touch = (Touch)toque[i];
                    botonesToques[i].SetActive(true);
                    float fx = touch.position.x * offsetX;
                    float fy = touch.position.y * offsetY;
                    // Example: on a 1920-pixel-wide screen with a 960-unit canvas, offsetX is 0.5,
                    // so a touch at x 1920 becomes 960, then 480 after subtracting half the width,
                    // measured from the canvas centre.
                    botonesToques[i].transform.localPosition = new Vector3(fx - canvasTr.rect.width / 2, fy - canvasTr.rect.height / 2, 0f);
                }

                contadorText.text = tiempoAntesTest.ToString("f0");

                if (tiempoAntesTest < 0.5)
                    contadorText.text = "Go";

                // When the countdown ends, the tap buttons stay where the fingers were but cannot
                // be pressed until a finger is chosen, and the finger buttons become selectable.
                if (tiempoAntesTest < 0)
                {
                    cuentaAtras.SetActive(false);
                    instrucciones1.gameObject.SetActive(false);
                    instrucciones2.gameObject.SetActive(true);
                    calibracion = true;
                    botonSiguiente.gameObject.SetActive(true);

                    for(int i =0; i<botonesToques.Length;++i)
                        botonesToques[i].GetComponent<Button>().interactable = false;

                    for(int i = 0; i<botonesDedos.Length;++i)
                        botonesDedos[i].GetComponent<Button>().interactable = true;
                   
                }
            }
            else
            {
                // All fingers lifted: placed buttons are hidden and the countdown restarts from
                // its full value.
                for(int i = 0; i<botonesToques.Length;i++)
                {
                    if(botonesToques[i].activeSelf)
                        botonesToques[i].SetActive(false);
                }
                tiempoAntesTest = 3.49f;
                contadorText.text = " ";
                cuentaAtras.SetActive(false);
            }
        }
        if (test)
        {
            // Pausing is blocked while either countdown runs.
            if (Input.GetKeyDown(KeyCode.Escape) && !cuantaAtrasToques && !cuentaAtrasComenzarTest)
                VentanaPAusa.SetActive(!VentanaPAusa.activeSelf);

            // Pre-test countdown, started by dedosIdentificar or Repetir.
            if (cuentaAtrasComenzarTest)
            {
                tiempoAntesTest -= Time.deltaTime;
                contadorText.text = tiempoAntesTest.ToString("f0");

                if (tiempoAntesTest < 0.5)
                    contadorText.text = "Go";

                if (tiempoAntesTest < 0)
                {
                    cuentaAtras.SetActive(false);
                    // Only the tap button paired with the chosen finger becomes pressable.
                    foreach (Dedo d in dedosActivados)
                    {
                        if (d.queDedo == dedoActual)
                            botonesToques[d.queToque].GetComponent<Button>().interactable = true;
                    }
                    cuentaAtrasComenzarTest = false;
                    cuantaAtrasToques = true;
                    // Reset here so that Repetir, which does not reset it, starts from a full
                    // count.
                    tiempoAntesTest = 3.49f;
                }
            }

            // Tapping window: toques increments contadorToques while this runs.
            if (cuantaAtrasToques)
            {

                tiempoToques -= Time.deltaTime;
    
                // Window over: tap buttons are locked, the finger buttons that dedosIdentificar
                // hid are shown again, and the current finger is re-enabled with its check mark.
                if (tiempoToques < 0)
                {
                    for(int i=0;i< botonesToques.Length;++i)
                        botonesToques[i].GetComponent<Button>().interactable = false;

                    for (int i = 0; i < botonesDedos.Length; ++i)
                    {
                        if(botonesDedosActv[i] ==1)
                        {
                            if(i==dedoActual)
                            {
                                botonesDedos[i].GetComponent<Button>().interactable = true;
                                checkDedos[i].SetActive(true);
                            }
                            else
                                botonesDedos[i].SetActive(true);
                        }
                    }
                    panelResultados.gameObject.SetActive(true);
                    // Each run adds a new line, so puntuacion lists every result in order; for
                    // example, hits of 42 then 38 append "\n42" and then "\n38".
                    puntuacion.text = puntuacion.text + "\n" + contadorToques.ToString("f0");
                    cuantaAtrasToques = false;
                    tiempoToques = 10;

                    // A repeat overwrites the stored count for this finger, while repetitions only
                    // counts runs with at least one hit.
                    GameObject.Find("Datos").GetComponent<DatosQueGuardar>().toquesDedos[dedoActual] = contadorToques;
                    if (contadorToques > 0)
                        GameObject.Find("Datos").GetComponent<DatosQueGuardar>().repetitions[dedoActual]++;


                    instrucciones3.gameObject.SetActive(true);
                    panelResultados.gameObject.SetActive(true);
                    botonSiguiente2.SetActive(true);
                    contadorToques = 0;

                    // All paired tap buttons are shown again with their text, undoing the
                    // single-button view set in dedosIdentificar.
                    foreach (Dedo d in dedosActivados)
                    {
                        botonesToques[d.queToque].SetActive(true);
                        botonesToques[d.queToque].GetComponent<ToquesCalibracion>().ActivarTexto(true);
                    }
                }
                                       
            }                
        }
    }

    //Devuelve el toque del dedo -> es el que genera el evento, controlar que no haya mas de 3 toques
    public void toques(int a)
    {
        // Receives a tap button's index. In calibration, the third hit on one button pairs it with
        // dedoActual; in the test, every call counts as one hit.
        if (calibracion)
        {
            numToques[a]++;
            if (numToques[a] == 3)
            {
                // All partial counts are cleared so the next pairing starts from zero.
                for (int i = 0; i < 10; i++)
                    numToques[i] = 0;

                dedosActivados.Add(new Dedo(dedoActual, a));

                botonesDedosActv[dedoActual] = 1;
                checkDedos[dedoActual].SetActive(true);
                botonesToquesActv[a] = 1;
                botonSiguiente.SetActive(true);

                // Tap buttons are locked until another finger is chosen, and the half-way hit
                // display is cleared on every button except the one just paired.
                for (int i = 0; i < botonesToques.Length; i++)
                {
                    botonesToques[i].GetComponent<Button>().interactable = false;

                    if(a!=i)
                        botonesToques[i].GetComponent<ToquesCalibracion>().LimpiarToquesAMedias();
                }
                    

                for (int i = 0; i < botonesDedos.Length; i++)
                    botonesDedos[i].GetComponent<Button>().interactable = true;
            }
        }
        if (test)
        {
            contadorToques++;
        }
    }

    //Devuelve el dedo que apreta
    public void dedosIdentificar(int b)
    {        
        if (calibracion)
        {
            // Choosing a finger that is already paired undoes its pairing so it can be
            // recalibrated. Its Dedo entry is removed and its tap button freed. Hits left half-way
            // for the finger chosen before don't count for this one.
            dedoActual = b;
            for (int i = 0; i < botonesToques.Length; i++)
            {
                numToques[i] = 0;
                botonesToques[i].GetComponent<ToquesCalibracion>().LimpiarToquesAMedias();
            }
            // Example: finger 2 is paired with button 7; choosing finger 2 again removes that
            // Dedo, clears both flags and wipes button 7's count, making it selectable again.
            if (botonesDedosActv[dedoActual] == 1)
            {
                botonesDedosActv[dedoActual] = 0;
                checkDedos[dedoActual].SetActive(false);
                Dedo d = new Dedo(0,0);
                foreach (Dedo dd in dedosActivados)
                {
                    if (dd.queDedo == dedoActual)
                        d = dd;
                }
                dedosActivados.Remove(d);
                botonesToquesActv[d.queToque] = 0;
                botonesToques[d.queToque].GetComponent<ToquesCalibracion>().LimpiarToques();
            }
            // Only the chosen finger's button is locked, so a different finger can still be
            // picked.
            for (int i = 0; i < botonesDedos.Length; i++)
            {
                if (i == dedoActual)
                {
                    botonesDedos[i].GetComponent<Button>().interactable = false;
                }
                else
                    botonesDedos[i].GetComponent<Button>().interactable = true;
            }

            // Paired tap buttons stay locked, so one button cannot serve two fingers.
            for (int i = 0; i < botonesToques.Length; i++)
            {
                if (botonesToquesActv[i] == 0)
                    botonesToques[i].GetComponent<Button>().interactable = true;
            }
        }

        // Test mode isolates the chosen finger and then lets Update run the pre-test countdown.
        if (test)
        {
            dedoActual = b;

            instrucciones3.gameObject.SetActive(false);
            botonSiguiente2.gameObject.SetActive(false);
            instrucciones2.gameObject.SetActive(false);
            panelResultados.gameObject.SetActive(false);
            cuentaAtras.SetActive(true);

            // Other paired finger buttons are hidden rather than locked, so only the chosen finger
            // shows during the run; the end of the window brings them back.
            for (int i = 0; i < botonesDedos.Length; i++)
            {
                if (botonesDedosActv[i] == 1)
                {
                    if (i == dedoActual)
                    {
                        checkDedos[i].SetActive(false);
                        botonesDedos[i].GetComponent<Button>().interactable = false;
                    }
                    else
                        botonesDedos[i].SetActive(false);
                }
            }

            foreach (Dedo d in dedosActivados)
            {
                if (d.queDedo == dedoActual)
                {
                    botonesToques[d.queToque].SetActive(true);
                    botonesToques[d.queToque].GetComponent<ToquesCalibracion>().ActivarTexto(true);
                }
                else
                {
                    botonesToques[d.queToque].SetActive(false);
                    botonesToques[d.queToque].GetComponent<ToquesCalibracion>().ActivarTexto(false);
                }
            }
            tiempoAntesTest = 3.49f;
            cuentaAtrasComenzarTest = true;
        }

    }

    //Siguiente para comenzar la prueba
    public void ComenzarTest()
    {
        // Unpaired tap buttons are hidden and their counts cleared, and unpaired finger buttons
        // are hidden; every check mark is hidden because in the test it marks the finger just
        // tested.
        for (int i = 0; i < botonesToques.Length; i++)
        {
            if (botonesToquesActv[i] == 0)
            {
                botonesToques[i].SetActive(false);
                botonesToques[i].GetComponent<ToquesCalibracion>().LimpiarToques();
            }
        }
           

        for (int i = 0; i < botonesDedos.Length; i++)
        {
            if (botonesDedosActv[i] == 0)
                botonesDedos[i].SetActive(false);

            checkDedos[i].SetActive(false);
        }
            
        calibracion = false;
        test = true;

        dedosActivados.Sort(new DedosComparer());

        botonSiguiente.gameObject.SetActive(false);
        botonSiguiente2.gameObject.SetActive(true);
        instrucciones3.gameObject.SetActive(true);

    }

    //Repetir
    public void Repetir()
    {
        // Restarts the countdown for the same dedoActual: the result, its next button and its
        // instructions are hidden and the countdown shown.
        contadorToques = 0;
        // tiempoAntesTest is not reset here; it already holds 3.49 from the end of the previous
        // countdown.
        cuentaAtrasComenzarTest = true;
        botonSiguiente2.gameObject.SetActive(false);
        instrucciones3.gameObject.SetActive(false);
        panelResultados.gameObject.SetActive(false);
        cuentaAtras.SetActive(true);
    }

    //SetIdioma
    private void CambiarTextos()
    {
        // sMovAnal is a ';'-separated list: entries 1 to 4 fill tTextos 0 to 3, entries 5 to 9
        // give the finger names in sDedos, entries from 10 on fill tTextos at the same index, and
        // the second-to-last labels both next buttons. Entry 0 and tTextos 4 to 9 are not set
        // here.
        string[] strings = EstadoJuego.estadoJuego.sMovAnal.Split(';');
        for (int i = 0; i < 4; i++)
        {
            tTextos[i].text = strings[i + 1];
        }
        for (int i = 5; i < 10; i++)
        {
            sDedos[i - 5] = strings[i];
        }
        for (int i = 10; i < tTextos.Length; i++)
        {
            tTextos[i].text = strings[i];
        }

        botonSiguiente.GetComponentInChildren<Text>().text = strings[strings.Length - 2];
        botonSiguiente2.GetComponentInChildren<Text>().text = strings[strings.Length - 2];
    }

    /// <summary>
    /// ArrayList.Sort uses this to order Dedo entries by queDedo, ascending.
    /// </summary>
    public class DedosComparer : IComparer
    {
        public int Compare(object x, object y)
        {
            return ((Dedo)x).queDedo.CompareTo(((Dedo)y).queDedo);
        }
    }
}
