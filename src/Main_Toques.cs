/*
 * Runs a timed tapping test. A countdown of about three seconds shows digits and then "Go", after
 * which single-finger touches are counted for about ten seconds. Each touch start records the time
 * since the previous one, the first being the reaction time since the countdown ended, and moves a
 * marker to the touch point. When time runs out, the test shows the score and end buttons. It also
 * copies the tap count, reaction time and intervals into the DatosQueGuardar component on the
 * object named Datos.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Main_Toques : MonoBehaviour
{
    //Variables for UI - Texts
    public Text contadorText;
    public Text totalToques;
    public Text primerToque;
    public Text cadaToque;
    public Text puntuacion;
    //Variables for UI - Buttons
    public GameObject botonHome;
    public GameObject botonRepetir;
    public GameObject botonSiguiente;
    //Instructions 
    public GameObject instruccionesIniciales;
    public GameObject instruccionesFinales;
    /// <summary>
    /// Countdown length; the extra 0.12 lets "3" show at the start, since "f0" rounds 3.12 to 3.
    /// </summary>
    private float tiempo = 3.12f;
    float tiempoDesdeUltimoToque;
    private float tiempoTest = 10.12f;
    public GameObject botonesToques;
    public RectTransform canvasTr;
    float offsetX;
    float offsetY;
    List<float> taps = new List<float>();
    private bool fin;

    // Start is called before the first frame update
    void Start()
    {
        // Scale factors from screen pixels to canvas units: an 800-unit-wide canvas on a
        // 1600-pixel screen gives 0.5.
        offsetX = canvasTr.rect.width / Screen.width;
        offsetY = canvasTr.rect.height / Screen.height;
    }

    // Update is called once per frame
    void Update()
    {
        //Contador temporal antes de empezar el ejercicio
        contadorText.gameObject.SetActive(true);
        tiempo -= Time.deltaTime;
        // At or above 1 the rounded value is shown (1.4 shows "1"); between 1 and 0.5 the last
        // digit stays, and below 0.5 "Go" replaces it.
        if (tiempo >= 1)
        {
            contadorText.text = " " + tiempo.ToString("f0");
        }
        if (tiempo < 0.5)
        {
            contadorText.text = "Go";
            instruccionesIniciales.gameObject.SetActive(false);
        }
        //Al acabar la cuenta atrás empieza el ejercicio
        if (tiempo < 0f)
        {
            // This clock only runs once the countdown is over and is reset on each tap, so every
            // stored value is the gap since the previous tap or, for the first one, since "Go".
            tiempoDesdeUltimoToque += Time.deltaTime;
            contadorText.gameObject.SetActive(false);
            tiempoTest -= Time.deltaTime;
            if (tiempoTest >= 0)
            {
                int numero = Input.touchCount;
                ArrayList toques = new ArrayList();
                for (int i = 0; i < numero; i++)
                {
                    toques.Add(Input.GetTouch(i));
                }
                //Detectar taps
                if (numero == 1) //Solo cuando haya un toque
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Began) //Cuando empieza el contacto
                    {

                        // Only the first tap of the test writes the reaction time.
                        if (taps.Count == 0)
                        {
                            GameObject.Find("Datos").GetComponent<DatosQueGuardar>().tiempoReaccion = tiempoDesdeUltimoToque;
                            primerToque.text = "tiempoHastaPrimerToque   " + tiempoDesdeUltimoToque.ToString("f0");
                        }
                        taps.Add(tiempoDesdeUltimoToque);
                        tiempoDesdeUltimoToque = 0;
                        if (numero == 1)
                        {
                            Touch tap = (Touch)toques[0];
                            float coordenadaX = tap.position.x * offsetX;
                            float coordenadaY = tap.position.y * offsetY;
                            botonesToques.SetActive(true);
                            // Example: a tap at pixel (800, 450) on a 1600×900 screen with an
                            // 800×450 canvas maps to (400, 225), and subtracting half the canvas
                            // gives (0, 0), the centre.
                            botonesToques.transform.localPosition = new Vector3(coordenadaX - (canvasTr.rect.width / 2), coordenadaY - (canvasTr.rect.height / 2), 0);

                        }
                    }
                }
                // Quitar los toques viejos
                for (int i = 1; i < taps.Count; i++)
                {
                    if (taps[i] <= Time.timeSinceLevelLoad - 1)
                    {
                        taps.Remove(i);
                    }
                }
            }
            else if (!fin)
            {
                // Runs once, on the first frame after time runs out.
                botonRepetir.gameObject.SetActive(true);
                botonSiguiente.gameObject.SetActive(true);
                botonHome.gameObject.SetActive(true);
                instruccionesFinales.gameObject.SetActive(true);
                instruccionesIniciales.gameObject.SetActive(false);
                puntuacion.gameObject.SetActive(true);
                botonesToques.SetActive(false);
                puntuacion.text = "Nº de Toques: " + taps.Count.ToString("f0");
                // Writes into the persistent DatosQueGuardar; its tiempoToques list is appended
                // to, so it depends on the reset that DatosQueGuardar does on scene load.
                GameObject.Find("Datos").GetComponent<DatosQueGuardar>().numToques = taps.Count;
                for (int i = 0; i < taps.Count; i++)
                {
                    GameObject.Find("Datos").GetComponent<DatosQueGuardar>().tiempoToques.Add(taps[i]);
                }
                fin = true;
            }
        }
    }

}
