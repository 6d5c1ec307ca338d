/*
 * Shares the current user's session results file through NativeShare, with a fixed subject and a
 * Spanish body text. The button handler starts a coroutine that waits for the end of the frame
 * before it shares.
 */
using UnityEngine;
using System.Collections;

public class GeneralSharing : MonoBehaviour
{

    private string resultados = "Resultados";
    private string descr = "En el archivo adjunto podrá encontrar la totalidad de las medidas extraidas por la valoración";

    private IEnumerator SaveAndShare()
    {
        yield return new WaitForEndOfFrame();

        int id = EstadoJuego.estadoJuego.getUsuario().getSesion();
        new NativeShare().AddFile(EstadoJuego.estadoJuego.acceso.selectPath(id)).SetSubject(resultados).SetText(descr).Share();

    }

    public void OnShareTextWithImage()
    {
        Debug.Log("Media Share");
        StartCoroutine(SaveAndShare());
    }

}
