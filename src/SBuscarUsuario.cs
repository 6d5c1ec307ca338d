/*
 * Drives the user search screen. Start subscribes to BotonApretado notifications, loads every user
 * and draws one button per user, sorted by name. A button notification selects that user, attaches
 * the first session the data layer returns if there is one, stores the user in the game state and
 * enables the next, edit and results buttons. BuscarPorNombre redraws the list filtered by a name
 * fragment and highlights the selected user, while the other public methods load the neighbouring
 * scenes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SBuscarUsuario : MonoBehaviour {

    public Text[] tTextos;
    public Dropdown[] dDropdowns;
    public GameObject seleccioneUsuario;
    private Usuario userRecibido;
    private bool usuarioOk;
    public Text campoNombreTexto;
    public Button butSiguiente, butEditar, butResultados;
    public GameObject prefabUserSelectButton, parentScroll;
    /// <summary>
    /// Full user list loaded in Start; each search filters this list, not the one on screen.
    /// </summary>
    private ArrayList listaUsuarios;
    // Use this for initialization
    void Start () {
        NotificationCenter.DefaultCenter().AddObserver(this, "BotonApretado");
        CambiarTextos();

        listaUsuarios = EstadoJuego.estadoJuego.acceso.listarUsuarios();
        Repaint(listaUsuarios);
        Destroy(GameObject.Find("ControlEjercicios"));

    }
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("S1login");

        }
    }
    void BotonApretado(Notification algo)
    {
        userRecibido = (Usuario)algo.data;
        butSiguiente.interactable = true;
        butEditar.interactable = true;
        ArrayList listaSesiones = EstadoJuego.estadoJuego.acceso.selectSesion(userRecibido.getId());
        // The results button is enabled only when the user has at least one session.
        if (listaSesiones.Count != 0)
        {
            Sesion sesionUsuario = (Sesion)listaSesiones[0];
            userRecibido.setSesion(sesionUsuario.idSesion);
            userRecibido.setFechaSesion(sesionUsuario.fecha);
            butResultados.interactable = true;
        }
        else {
            butResultados.interactable = false;
        }
        EstadoJuego.estadoJuego.setUsuario(userRecibido);
        usuarioOk = true;

    }

    public void bAtras()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("S1login");
    }
    public void bScrearUsuario()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("S2crearUsuario");

    }
    public void bSeditarUsuario()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("S2editarUsuario");

    }
    public void bSiguiente()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("S3seleccionarJuegos");
    }
    public void bResultados()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("S9resultados");
    }

    public void BuscarPorNombre(string busqueda)
    {

        // An empty or single-space search clears the field and the filter, so it lists every
        // user.
        if (busqueda.Equals("") || busqueda.Equals(" "))
        {
            campoNombreTexto.text = "";
            busqueda = "";
        }

        ArrayList resultados = new ArrayList();

        for (int i = 0; i < listaUsuarios.Count; i++)
        {
            Usuario usuarioActual = (Usuario)listaUsuarios[i];
            // Case-insensitive substring match: "an" matches any name containing AN in any case,
            // and an empty search is found in every name, so all users match.
            if (usuarioActual.nombre.ToLower().IndexOf(busqueda.ToLower()) >= 0)
            {
                resultados.Add(usuarioActual);
            }
        }
        Repaint(resultados);
    }

    /// <summary>
    /// Sorts the given list in place by name, posts Relist before adding buttons, then adds one
    /// button per user under the scroll parent, each holding its Usuario. The selected user gets a
    /// coloured background and white text.
    /// </summary>
    void Repaint(ArrayList lista)
    {

        lista.Sort(new UsuariosComparer());
        NotificationCenter.DefaultCenter().PostNotification(this, "Relist");
        for (int i = 0; i < lista.Count; i++)
        {

            GameObject boton = Instantiate(prefabUserSelectButton);
            Usuario usuario = (Usuario)lista[i];
            boton.GetComponentsInChildren<Text>()[0].text = usuario.nombre;
            boton.transform.SetParent(parentScroll.transform, false);
            boton.GetComponent<UserSelectButton>().user = usuario;
            if (usuarioOk && userRecibido.Equals(usuario))
            {
                boton.GetComponent<Image>().color = new Color(0.929f, 0.098f, 0.427f);
                boton.GetComponentInChildren<Text>().color = new Color(1, 1, 1);
            }

        }


    }

    /// <summary>
    /// Copies the ';' fields of the localized text into tTextos in order, so there must be at least
    /// as many Text slots as fields.
    /// </summary>
    private void CambiarTextos()
    {
        string[] arrayTextos = EstadoJuego.estadoJuego.sSearchUser.Split(new char[] { ';' });
        for (int i = 0; i < arrayTextos.Length; i++)
        {
            tTextos[i].text = arrayTextos[i];
        }


    }

}

/// <summary>
/// Orders Usuario objects by nombre using string.CompareTo, which is culture-sensitive; both
/// arguments must be Usuario.
/// </summary>
public class UsuariosComparer : IComparer
{
    //Sort by name
    public int Compare(System.Object x, System.Object y)
    {
        return ((Usuario)x).nombre.CompareTo(((Usuario)y).nombre);
    }
}
