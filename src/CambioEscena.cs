using UnityEngine;

/// <summary>
/// Hands the scene's buttons on to the ControlEjercicios that survives scene loads.
/// </summary>
public class CambioEscena : MonoBehaviour
{
    public void SiguienteEjercicio()
    {
        ControlEjercicios.controlEjercicios.SiguienteEjercicio(true);
    }

    public void SiguienteEjercicio_NoGuardar()
    {
        ControlEjercicios.controlEjercicios.SiguienteEjercicio(false);
    }

    /// <summary>
    /// The exercise just done goes to its results screen, where its try is shown for review.
    /// </summary>
    public void IrAResultado()
    {
        GameObject.Find("Datos").GetComponent<DatosQueGuardar>().LastTask = new Ejercicio(ControlEjercicios.controlEjercicios.getJuegoActual(), EstadoJuego.estadoJuego.getUsuario().getSesion());
        ControlEjercicios.controlEjercicios.ResultadosEntreEjercicios();
    }
}
