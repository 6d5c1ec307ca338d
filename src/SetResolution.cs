using UnityEngine;

public class SetResolution : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Applies the stored width and height in fullscreen when the scene starts.
        Screen.SetResolution(EstadoJuego.estadoJuego.width, EstadoJuego.estadoJuego.height, true);
    }

}
