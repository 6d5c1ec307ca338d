/*
 * Fills two UI texts in Start from one exercise's semicolon-separated result string held in the
 * shared EstadoJuego state, picked by idEjercicio.
 */
using UnityEngine;
using UnityEngine.UI;

public class CambioTextosEjercicios : MonoBehaviour
{


    public int  idEjercicio;
    public Text[] textos;
    string[] valores;


    // Use this for initialization
    void Start()
    {
        // Ids 0 to 5 each pick one result string; any other id leaves valores null.
        switch (idEjercicio)
        {
            case 0:
                valores = EstadoJuego.estadoJuego.sTapping.Split(';');
                break;
            case 1:
                valores = EstadoJuego.estadoJuego.sMovAnal.Split(';');
                break;
            case 2:
                valores = EstadoJuego.estadoJuego.sPinza.Split(';');
                break;
            case 3:
                valores = EstadoJuego.estadoJuego.sExtension.Split(';');
                break;
            case 4:
                valores = EstadoJuego.estadoJuego.sGrafo.Split(';');
                break;
            case 5:
                valores = EstadoJuego.estadoJuego.sPurdue.Split(';');
                break;
        }
        
        textos[0].text = valores[0];
        // Second-to-last field: for "a;b;c;" the split gives a, b, c and an empty entry, so
        // textos[1] shows c while textos[0] shows a.
        textos[1].text = valores[valores.Length - 2];
    }

}
