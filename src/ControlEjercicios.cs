/*
 * Singleton that survives scene loads and steps through the current user's list of exercises,
 * loading each exercise's start scene, the between-exercise results scene or the final results
 * scene. ActualizarEjercicios must run first to load the list and reset juegoActual to -1, meaning
 * no exercise has started. Results are saved through the DatosQueGuardar component on the object
 * named Datos. The session is marked finished in the database only if something was saved.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class ControlEjercicios : MonoBehaviour
{
    public static ControlEjercicios controlEjercicios;
    public int juegoActual;
    public List<Ejercicio> ejercicios;
    /// <summary>
    /// Set once SaveGame runs; it decides whether reaching the end marks the session finished.
    /// </summary>
    private bool algoGuardado = false;

    // Use this for initialization
    void Awake()
    {
        // The first instance keeps itself across scenes; any later copy, such as one created by
        // reloading a scene, destroys itself.
        if (controlEjercicios == null)
        {
            controlEjercicios = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (controlEjercicios != this)
        {
            Destroy(gameObject);
        }
    }

    public void ActualizarEjercicios()
    {

        ejercicios = EstadoJuego.estadoJuego.getUsuario().getListaJuegos();
        juegoActual = -1;
    }

    public void ResultadosEntreEjercicios()
    {
        SceneManager.LoadScene("S5ResultadosEntreEjercicios");
    }

    public void SaveGame()
    {
        GameObject.Find("Datos").GetComponent<DatosQueGuardar>().Guardar(juegoActual);
        algoGuardado = true;
    }

    /// <summary>
    /// Moves past the current exercise without saving; after the last one it marks the session
    /// finished if anything was saved and shows the final results.
    /// </summary>
    public void SaltarEjercicio()
    {
        juegoActual += 1;
        if (juegoActual >= ejercicios.Count)
        {
            
            if(algoGuardado)
                EstadoJuego.estadoJuego.acceso.setFinalizado(EstadoJuego.estadoJuego.getUsuario().getSesion());
            SceneManager.LoadScene("S9resultados");
        }
        else
            ResultadosEntreEjercicios();         
    }

    public void SiguienteEjercicio(bool guardar)
    {

        // Nothing is saved at -1, before the first exercise has been played.
        if (juegoActual > -1 & guardar)
        {
            SaveGame();
        }
        juegoActual += 1;
        // For example, with exercises [2, 5] and juegoActual 0, the next call loads S4inicio_5;
        // the call after that reaches 2 and goes to the results scene.
        if (juegoActual < ejercicios.Count)
            SceneManager.LoadScene("S4inicio_" + ejercicios[juegoActual].idEjercicio);
        else
        {
            //set finished session
            if (algoGuardado)
                EstadoJuego.estadoJuego.acceso.setFinalizado(EstadoJuego.estadoJuego.getUsuario().getSesion());
            SceneManager.LoadScene("S9resultados");
        }

    }

    /// <summary>
    /// Clears the five repetition counters, resets the shared scene index and reloads the current
    /// exercise's start scene without advancing.
    /// </summary>
    public void RepetirEjercicio()
    {
        GameObject.Find("Datos").GetComponent<DatosQueGuardar>().repetitions = new int [5];
        EstadoJuego.estadoJuego.escena = 0;
        SceneManager.LoadScene("S4inicio_" + ejercicios[juegoActual].idEjercicio);
    }

    /// <summary>
    /// Ends early; it writes the CSV and marks the session finished only if a result was saved.
    /// </summary>
    public void IrResultados()
    {
        if (algoGuardado)
        {
            GameObject.Find("Datos").GetComponent<DatosQueGuardar>().GuardarCSV();
            EstadoJuego.estadoJuego.acceso.setFinalizado(EstadoJuego.estadoJuego.getUsuario().getSesion());
        }
        SceneManager.LoadScene("S9resultados");
    }

    public int getJuegoActual()
    {
        // At -1 the first listed exercise's id is returned.
        if (juegoActual == -1)
            return ejercicios[0].idEjercicio;
        else
            return ejercicios[juegoActual].idEjercicio;
    }

    public string getNombreJuegoActual()
    {

        // Indexes the semicolon-separated name list by exercise id, not by position in the user's
        // list.
        return EstadoJuego.estadoJuego.sNombreEjercicios.Split(';')[getJuegoActual()];

    }

}
