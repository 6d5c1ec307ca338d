/*
 * Hides the assigned instrucciones2 text object when eliminarTexto2 is invoked.
 */
using UnityEngine;
using UnityEngine.UI;

public class Desaparecer1 : MonoBehaviour
{
    public Text instrucciones2;

    public void eliminarTexto2()
    {
        instrucciones2.gameObject.SetActive(false);
    }
}
