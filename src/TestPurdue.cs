/*
 * Runs a timed tapping test over 32 on-screen buttons. Update runs a countdown of about 3.5
 * seconds, then calls Timer every frame and counts new touches; each call to ToqueBotones after
 * the countdown adds a hit. Timer accumulates elapsed time and writes hits, total time, touches
 * outside the targets and per-hit times into the DatosQueGuardar component on the object named
 * Datos. Fin ends the test after 32 hits or more than 20 seconds, and its flag stops further
 * timing.
 */
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TestPurdue : MonoBehaviour
{
    public Text contadorText;
    public Text numToques;
    public Text instruccionesFinales;

    /// <summary>
    /// Starts just under 3.5 so the rounded f0 label begins at 3; below 0.5 the label reads Go, and
    /// below 0 the test begins.
    /// </summary>
    float tiempoPrevio = 3.49f;
    float tiempo;
    /// <summary>
    /// Fin disables indices 0 to 31, so this array must hold at least 32 buttons.
    /// </summary>
    public UnityEngine.UI.Button[] botones = new UnityEngine.UI.Button[32];

    int contadorToqueBotones = 0;
    int contadorBotonesTiempoMaximo = 0;
    public int a;
    int contadosTodosToques = 0;
    /// <summary>
    /// Derived each frame as all touches minus target hits; for example, 40 touches and 32 hits
    /// give 8.
    /// </summary>
    int toquesFueraDeLosPuntos = 0;
    List<float> taps = new List<float>();

    public GameObject cuentaAtras;
    public GameObject panelResultados;
    public GameObject botonSiguiente;
    public GameObject VentanaPAusa;

    public Text[] tTextos;

    private string sToques;
    private string sTiempo;

    private bool fin = false;
    private void Start()
    {
        CambiarTextos();

    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Backspace)) VentanaPAusa.SetActive(!VentanaPAusa.activeSelf);
         
        if (tiempoPrevio > 0) cuentaAtras.SetActive(true);
        tiempoPrevio -= Time.deltaTime;
        contadorText.text = tiempoPrevio.ToString("f0");
        if (tiempoPrevio < 0.5)
        {
            contadorText.text = "Go";

        }
        if (tiempoPrevio < 0 && !fin)
        {
            cuentaAtras.SetActive(false);
            Timer();
            // Only frames where touch 0 has just begun are counted, and then every touch present
            // is added, not just the new one.
            if (Input.touchCount > 0)
            {
                int tapCount = Input.touchCount;
                Touch touch = Input.GetTouch(0);
                switch (touch.phase)
                {
                    case TouchPhase.Began:
                        contadosTodosToques += tapCount;
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Counts any call after the countdown, whatever a is, so presses made during the countdown are
    /// ignored.
    /// </summary>
    public void ToqueBotones(int a)
    {
        if (tiempoPrevio <= 0)
        {         
            contadorToqueBotones++;
            
        }
    }

    public void CountRep()
    {
        GameObject.Find("Datos").GetComponent<DatosQueGuardar>().repetitions[0]++;
    }

    public void Timer()
    {
        if(tiempoPrevio <= 0)
        {
            if(contadorToqueBotones < 32)
            {
                tiempo += Time.deltaTime;
                

                GameObject.Find("Datos").GetComponent<DatosQueGuardar>().contadorBotonesTiempoMaximo = contadorToqueBotones;
                GameObject.Find("Datos").GetComponent<DatosQueGuardar>().tiempoTodosPulsados = DatosQueGuardar.Truncate2(tiempo);
                toquesFueraDeLosPuntos = contadosTodosToques - contadorToqueBotones;

                GameObject.Find("Datos").GetComponent<DatosQueGuardar>().toquesFueraDelospuntos = toquesFueraDeLosPuntos;
                // One time for each target hit since the last frame.
                while (taps.Count < contadorToqueBotones)
                {
                    taps.Add(tiempo);
                    GameObject.Find("Datos").GetComponent<DatosQueGuardar>().tiempoToquesPurdue.Add(tiempo);
                }


                if (tiempo > 20)
                {
                    Fin();
                }
            }
            // Runs once on the 32nd hit: Fin sets fin so Update stops calling Timer, then the
            // final time is added and stored, and the counter moves past 32.
            if (contadorToqueBotones >= 32)
            {
                
                Fin();
                tiempo += Time.deltaTime;
                taps.Add(tiempo);

                
                GameObject.Find("Datos").GetComponent<DatosQueGuardar>().contadorBotonesTiempoMaximo = contadorToqueBotones;
                GameObject.Find("Datos").GetComponent<DatosQueGuardar>().tiempoTodosPulsados = DatosQueGuardar.Truncate2(tiempo);
                toquesFueraDeLosPuntos = contadosTodosToques - contadorToqueBotones;

                GameObject.Find("Datos").GetComponent<DatosQueGuardar>().toquesFueraDelospuntos = toquesFueraDeLosPuntos;
                GameObject.Find("Datos").GetComponent<DatosQueGuardar>().tiempoToquesPurdue.Add(tiempo);



                contadorToqueBotones++;
                
            }



        }
        
        
        
    }
    private void Fin()
    {
        fin = true;
        botonSiguiente.gameObject.SetActive(true);
        panelResultados.gameObject.SetActive(true);
        numToques.text = sTiempo + "\n" + tiempo.ToString("f2");
        // Each finished test adds one to repetitions slot 0.
        CountRep();
        for (int i = 0; i <= 31; i++)
        {
            botones[i].interactable = false;
        }

    }

    private void CambiarTextos()
    {
        // The localized string is split on semicolons and entry 0 is skipped, so tTextos[i] takes
        // entry i+1. The last four entries feed sToques, sTiempo, an override of tTextos[1] and
        // result, so the string needs at least tTextos.Length+1 entries.
        string[] textos = EstadoJuego.estadoJuego.sPurdue.Split(';');

        for (int i = 0; i < tTextos.Length; i++)
        {
            tTextos[i].text = textos[i + 1];
        }
        sToques = textos[textos.Length - 4];
        sTiempo = textos[textos.Length - 3];
        tTextos[1].text = textos[textos.Length - 2];
        result.text = textos[textos.Length - 1];
    }

    [SerializeField] private Text result;
}
