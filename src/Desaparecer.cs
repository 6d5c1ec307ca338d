/*
 * Hides the assigned instrucciones3 text object when eliminarTexto3 is invoked.
 */
using UnityEngine;
using UnityEngine.UI;

public class Desaparecer : MonoBehaviour
{
    public Text instrucciones3;

    public void eliminarTexto3()
    {
        instrucciones3.gameObject.SetActive(false);
    }
}
