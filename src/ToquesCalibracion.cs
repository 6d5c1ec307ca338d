/*
 * Counts taps on a calibration target while calibracion on the BotonesEnLosDedos component of Main
 * Camera is true. The first two taps show the count 50 units above this object. The third replaces
 * the count with the finger name at dedoActual in sDedos and keeps that name for ActivarTexto.
 * LimpiarToques clears the count and label, and LimpiarToquesAMedias clears them only partway
 * through the sequence.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ToquesCalibracion : MonoBehaviour
{

    public Text TextoToquesCalibracion; //Se tiene un texto de UI que se activará cuando pulse el primer dedo y desaparecerá cuando haga el tercer toque

    private int queDedoEs;

    // Update is called once per frame
    void Update()
    {

    }

    public void Toques()
    {

        if (GameObject.Find("Main Camera").GetComponent<BotonesEnLosDedos>().calibracion == true)
        {
            count++;
            if (count < 3)
            {
                TextoToquesCalibracion.gameObject.SetActive(true);
                TextoToquesCalibracion.rectTransform.localPosition = transform.localPosition + new Vector3(0, 50, 0);
                
                TextoToquesCalibracion.text = count.ToString("f0");

            }
            // Taps after the third still raise count but change nothing else, since neither branch
            // matches.
            if (count == 3) {
                TextoToquesCalibracion.rectTransform.localPosition = transform.localPosition + new Vector3(0, 50, 0);
                TextoToquesCalibracion.text = count.ToString("f0");

                queDedoEs = GameObject.Find("Main Camera").GetComponent<BotonesEnLosDedos>().dedoActual;
                string[] dedos = GameObject.Find("Main Camera").GetComponent<BotonesEnLosDedos>().sDedos;
                Debug.Log(queDedoEs);
               
                textoElegido = dedos[queDedoEs];
                TextoToquesCalibracion.text =  dedos[queDedoEs];


            }        
        }
    }

    public void LimpiarToques()
    {
        count = 0;
        TextoToquesCalibracion.text = "";
    }

    public void ActivarTexto(bool mostrar)
    {
        if (mostrar) TextoToquesCalibracion.text = textoElegido;
        else TextoToquesCalibracion.text = "";
    }

    public void LimpiarToquesAMedias()
    {
        // Checked by label text, so a finished calibration that shows a finger name is kept.
        if (TextoToquesCalibracion.text.Equals("1") || TextoToquesCalibracion.text.Equals("2"))
        {
            count = 0;
            TextoToquesCalibracion.text = "";
        }
    }

    public int count = 0;
    float tiempoAntesTest = 1f;
    private string textoElegido = "";

}
