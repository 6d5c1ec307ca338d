/*
 * Shows the maximum and minimum distance text objects and hides the instructions when
 * activarTextos is invoked.
 */
using UnityEngine;

public class ActivarTexto : MonoBehaviour
{
    public GameObject tDistanciaMax;
    public GameObject tDistanciaMin;
    public GameObject instrucciones;

    public void activarTextos()
    {
        tDistanciaMax.SetActive(true);
        tDistanciaMin.SetActive(true);
        instrucciones.SetActive(false);
    }
}
