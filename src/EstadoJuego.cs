using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Xml;
using System;

/// <summary>
/// Persistent singleton holding the database access, the current user and the texts of the active
/// language.
/// </summary>
public class EstadoJuego : MonoBehaviour
{
    public static EstadoJuego estadoJuego = null;
    public AccessBBDD acceso;

    public TextAsset dictionary;
    public String title;

    //Login
    public String sLogin;

    //User Creation
    public String sCreateUserText;
    public String sCreateUserDrop;
    public String sSearchUser;
    public String sSelectGame;

    //Resultados
    public String sResultados;
    public String sTapping;
    public String sMovAnal;
    public String sExtension;
    public String sPinza;
    public String sGrafo;
    public String sPurdue;
    public String sNombreEjercicios;
    public String sResultadosEntreEjercicios;

    List<Dictionary<String, String>> languages = new List<Dictionary<String, String>>();
    private Dictionary<string, System.String> obj;

    public Usuario usuarioActual;

    public String listaDeJuegos;
    public int width;
    public int height;
    public int escena;
    public int leng;
    // Base address of the remote server that connectBBDD posts to.
    public string servidor = "http://203.0.113.10:8080/";

    private void Awake()
    {
        //este if gestiona si el objeto ya existe o no, destruyéndolo si es la versión clon
        if (estadoJuego == null) //Si no existe asigna como instancia.
        {
            // The first instance survives scene loads and later copies destroy themselves. Destroy
            // is deferred, so the rest of Awake still runs on a discarded copy.
            estadoJuego = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (estadoJuego != this)
        {
            Destroy(gameObject);
        }

        acceso = new AccessBBDD();
        // Reader must run before setLenguage, which indexes languages.
        Reader();

        int len = acceso.readLenguage();

        // A negative stored language falls back to index 0.
        if (len >= 0)
        {
            setLenguage(len);
        } else
        {
            setLenguage(0);
        }
        width = Screen.width;
        height = Screen.height;
    }

    void Start()
    {
    }

	/*
	* Establece los textos del juego a travéz de un segmento del documento de idiomas.
	*/
    public void setLenguage(int currentLen)
    {
        // currentLen indexes the language elements in document order. A key missing from that
        // element leaves its field null, and the Replace below then throws.
        leng = currentLen;
        languages[currentLen].TryGetValue("title", out title);
        languages[currentLen].TryGetValue("Slogin", out sLogin);
        languages[currentLen].TryGetValue("ScreateUserText", out sCreateUserText);
        languages[currentLen].TryGetValue("ScreateUserDrop", out sCreateUserDrop);
        languages[currentLen].TryGetValue("SsearchUser", out sSearchUser);
        languages[currentLen].TryGetValue("SselectGame", out sSelectGame);
        languages[currentLen].TryGetValue("Sresultados", out sResultados);
        languages[currentLen].TryGetValue("Tapping", out sTapping);
        languages[currentLen].TryGetValue("MovimientosAnaliticos", out sMovAnal);
        languages[currentLen].TryGetValue("Extension", out sExtension);
        languages[currentLen].TryGetValue("Pinza", out sPinza);
        languages[currentLen].TryGetValue("Grafo", out sGrafo);
        languages[currentLen].TryGetValue("Purdue", out sPurdue);
        // Keys must match the XML element names exactly as spelled here.
        languages[currentLen].TryGetValue("NombreEjercicicos", out sNombreEjercicios);
        languages[currentLen].TryGetValue("RestuladosEntreEjercicios", out sResultadosEntreEjercicios);

        // The XML stores line breaks as a literal backslash-n, which is turned into a real newline
        // here.
        sLogin = sLogin.Replace("\\n", "\n");
        sCreateUserText = sCreateUserText.Replace("\\n", "\n");
        sCreateUserDrop = sCreateUserDrop.Replace("\\n", "\n");
        sSearchUser = sSearchUser.Replace("\\n", "\n");
        sSelectGame = sSelectGame.Replace("\\n", "\n");
        sResultados = sResultados.Replace("\\n", "\n");
        sTapping = sTapping.Replace("\\n", "\n");
        sMovAnal = sMovAnal.Replace("\\n", "\n");
        sExtension = sExtension.Replace("\\n", "\n");
        sPinza = sPinza.Replace("\\n", "\n");
        sGrafo = sGrafo.Replace("\\n", "\n");
        sPurdue = sPurdue.Replace("\\n", "\n");
        sNombreEjercicios = sNombreEjercicios.Replace("\\n", "\n");
        sResultadosEntreEjercicios = sResultadosEntreEjercicios.Replace("\\n", "\n");

        acceso.setLenguage(currentLen);
    }

    void Update()
    {
    }

	/*
	* Devuelve el usuario actual
	*/
    public Usuario getUsuario()
    {
        return usuarioActual;
    }

    /*
     * Carga el controlador de la base de datos
    */
    public void LoadBBDD()
    {
        acceso = new AccessBBDD();
    }

	/*
	* Modifica el usuario actual
	*/
    public void setUsuario(Usuario a)
    {
        usuarioActual = a;
    }

	/*
	* Permite la conexión física con la base de datos pasandole un php como parametro 
	* asi como el nombre de las variables y su información correspondiente. 
	* 
	* Devuelve false si la petición falla y true en caso contrario.
	*/
    public IEnumerator connectBBDD(string php, ArrayList variables, ArrayList datos, System.Action<bool> callback)
    {
        string url = servidor + php + ".php";

        WWWForm form = new WWWForm();
        for (int i = 0; i < variables.Count; i++)
        {
            form.AddField(variables[i].ToString(), datos[i].ToString());
        }

        WWW www = new WWW(url, form);

        // Polls once per frame until the request finishes or reports an error.
        while (!www.isDone && string.IsNullOrEmpty(www.error))
        {
            Debug.Log("Loading... " + www.progress.ToString("0%"));
            yield return null;
        }
        if (string.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.text);
            if (www.text.Equals("1") || www.text.Equals("11"))
            {
                callback(true);
            }
            else
            {
                callback(false);
            }
        }
        else
        {
            callback(false);
            Debug.LogWarning(www.error);
        }
    }
	
	/*
	* Parser del documento idiomas con los datos el lenguaje
	*/
    private void Reader()
    {
        // Each language element becomes one dictionary mapping child element name to inner text. A
        // duplicate child name throws in Add.
        XmlDocument xml = new XmlDocument();
        // With no resolver, external entities and DTDs are not fetched while parsing.
        xml.XmlResolver = null;
        xml.LoadXml(dictionary.text);

        foreach (XmlNode lenguages in xml.GetElementsByTagName("language"))
        {
            //almaceno los hijos del nodo
            XmlNodeList childNodes = lenguages.ChildNodes;

            obj = new Dictionary<string, string>();

            //las recorro
            foreach (XmlNode node in childNodes)
            {
                obj.Add(node.Name, node.InnerText);
            }
            languages.Add(obj);
        }
    }

    void OnApplicationQuit()
    {
        if(acceso!=null)
        acceso.close();
    }
}
