/*
 * Sets CalculoArea.cruce on Main Camera while a collider occupies this trigger, and clears it on
 * exit.
 */
using UnityEngine;

public class Cruce : MonoBehaviour
{
    private int veces;
    void OnTriggerEnter()
    {
        GameObject.Find("Main Camera").GetComponent<CalculoArea>().cruce = true;
    }
    void OnTriggerExit()
    {
        GameObject.Find("Main Camera").GetComponent<CalculoArea>().cruce = false;
    }
}
