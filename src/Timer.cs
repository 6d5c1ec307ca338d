/*
 * Counts a label down from 3 seconds by frame time, showing whole seconds and holding at 0 once
 * the time runs out.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Timer : MonoBehaviour
{
    float tiempo = 3f;
    public Text contadorText;
    private void Start()
    {
        contadorText.text = " " + tiempo;
    }
    // Update is called once per frame
    void Update()
    {

        tiempo -= Time.deltaTime;
        contadorText.text = " " + tiempo.ToString("f0");
        if (tiempo <= 0)
        {
            contadorText.text = "0";
        }

    }
}
