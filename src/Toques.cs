using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Toques : MonoBehaviour
{
    /// <summary>
    /// 3.49 keeps the rounded countdown from starting at 4; the test itself then runs for
    /// tiempoTest seconds.
    /// </summary>
    float tiempo = 3.49f;
    float tiempoTest = 10;
    public Text contadorText;
    public Text totalToques;
    public Text primerToque;
    public Text cadaToque;
    public Text puntuacion;
    List<float> taps = new List<float>();

    public GameObject cuentaAtras;
    public GameObject panelResultados;
    public GameObject botonHome;
    public GameObject botonRepetir;
    public GameObject botonSiguiente;
    public GameObject instruccionesIniciales;
    public GameObject instruccionesFinales;
    public GameObject VentanaPAusa;

    public Text[] tTextos;

    private string sToques;
    
    private float tiempoDesdeUltimoToque = 0;

    public GameObject botonesToques;
    public RectTransform canvasTr; //es la referencia al canvas padre de los botones
    private float offsetX;
    private float offsetY;

    private bool fin;

    private void Start()
    {
        offsetX = canvasTr.rect.width / Screen.width;
        offsetY = canvasTr.rect.height / Screen.height;

        CambiarTextos();
    }



    void Update()
    {
        
        if (tiempo > 0) { cuentaAtras.SetActive(true); }
        tiempo -= Time.deltaTime;

        // Above 1 only, so the label stops at 1 until "Go" replaces it under 0.5.
        if (tiempo > 1) contadorText.text = tiempo.ToString("f0");

        if (tiempo < 0.5)
        {
            contadorText.text = "Go";
            instruccionesIniciales.gameObject.SetActive(false);
        }

        if (tiempo <= 0)
        {
            cuentaAtras.SetActive(false);
            // Time since the previous tap; it resets on each tap, and taps store these intervals.
            tiempoDesdeUltimoToque += Time.deltaTime;
            contadorText.gameObject.SetActive(false);
            tiempoTest -= Time.deltaTime;

            if (tiempoTest >= 0)
            {
                int tapCount = Input.touchCount; //este es el numero de toques que hay en la pantalla en un momento determinado
                ArrayList inputs = new ArrayList(); // es la "lista" de toques que hay en la pantalla en un momento determinado
                for (int i = 0; i < tapCount; i++)
                {
                    inputs.Add(Input.GetTouch(i)); //aqui se recogen los toques que hay en pantalla y se añaden a la lista
                }

                // Only single-finger touches count; a new tap while another finger is still down
                // is ignored.
                if (tapCount == 1)
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Began)
                    {
                        if (taps.Count == 0)
                        {
                            GameObject.Find("Datos").GetComponent<DatosQueGuardar>().tiempoReaccion = tiempoDesdeUltimoToque;
                            primerToque.text = "tiempoHastaPrimerToque   " + tiempoDesdeUltimoToque.ToString("f0");
                        }

                        taps.Add(tiempoDesdeUltimoToque);
                        tiempoDesdeUltimoToque = 0;
                        if (tapCount == 1)
                        {
                            Touch t1 = (Touch)inputs[0]; //Este es el primer toque que se ha recogido de la pantalla
                            float x1 = t1.position.x * offsetX; //las coordenadas X e Y de la pantalla y se multiplican por nuestro offset para pasarlo a 
                            float y1 = t1.position.y * offsetY; //coordenadas de nuestro canvas
                            botonesToques.SetActive(true);
                            botonesToques.transform.localPosition = new Vector3(x1 - canvasTr.rect.width / 2, y1 - canvasTr.rect.height / 2, 0); //Aqui se asigna dicho valor a la posicion del boton

                            // Shows the tap marker for 0.1 s as visual feedback.
                            Invoke("DesactivarBoton", 0.1f);
                        }
                    }
                }


                // Remove(i) removes by value on a float list, and the stored values are intervals,
                // not load times, so this does not prune by index.
                for (int i = 1; i < taps.Count; i++)
                {
                    if (taps[i] <= Time.timeSinceLevelLoad - 1)
                    {
                        taps.Remove(i);

                    }
                }
                return;
            }

            else if (!fin)
            {
                botonRepetir.gameObject.SetActive(true);
                botonSiguiente.gameObject.SetActive(true);
                botonHome.gameObject.SetActive(true);
                instruccionesIniciales.gameObject.SetActive(false);
                panelResultados.gameObject.SetActive(true);
                botonesToques.SetActive(false);
                puntuacion.text += "\n" + taps.Count.ToString("f0");
                GameObject.Find("Datos").GetComponent<DatosQueGuardar>().numToques = taps.Count;
                for (int i = 0; i < taps.Count; i++)
                {
                    GameObject.Find("Datos").GetComponent<DatosQueGuardar>().tiempoToques.Add(taps[i]);
                }
                fin = true;
            } 
            if (Input.GetKeyDown(KeyCode.Escape)) VentanaPAusa.SetActive(!VentanaPAusa.activeSelf);
        }
    }

    public void CountRep()
    {
        GameObject.Find("Datos").GetComponent<DatosQueGuardar>().repetitions[0]++;
    }

    private void DesactivarBoton()
    {
        botonesToques.SetActive(false);
    }

    private void CambiarTextos()
    {
        string[] textos = EstadoJuego.estadoJuego.sTapping.Split(';');

        for (int i = 0; i < tTextos.Length; i++)
        {
            tTextos[i].text = textos[i + 1];
        }
    }

}
