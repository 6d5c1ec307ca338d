/*
 * Plays the AudioSource on the same GameObject when Reproducir is called.
 */
using UnityEngine;

public class Music : MonoBehaviour
{

    public void Reproducir()
    {
        GetComponent<AudioSource>().Play();
    }

}
