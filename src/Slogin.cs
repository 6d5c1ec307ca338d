using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using System;
using System.Globalization;

public class Slogin : MonoBehaviour {

    public Text[] tTextos;
    
    public GameObject sizes;

    void Start()
    {
		// Initial guess from the OS culture; overwritten below by Castellano or Ingles from the
		// system language.
		if (CultureInfo.InstalledUICulture.Name.Contains("English"))
			EstadoJuego.estadoJuego.setLenguage(0);
		else
			EstadoJuego.estadoJuego.setLenguage(1);
		// Forces "en-US" formatting so numbers and dates parse the same on any machine.
		CultureInfo.CurrentCulture= new CultureInfo("en-US");

		//Destruimos los objetos que conservan información de la escena anterior
		if (GameObject.Find("ControlEjercicios") != null)
        {
            Destroy(GameObject.Find("ControlEjercicios"));
        }
        
        if (GameObject.Find("Datos") != null)
        {
            Destroy(GameObject.Find("Datos"));
        }

        if (Application.systemLanguage == SystemLanguage.Spanish || Application.systemLanguage == SystemLanguage.Catalan || Application.systemLanguage == SystemLanguage.Basque)
        {
            Castellano();
        }
        else
            Ingles();
    }

    void Update()
    {
        
    }

    /// <summary>
    /// Carga la escena seleccionar usuario
    /// </summary>
    public void bSbuscarUsuario()
    {
        SceneManager.LoadScene("S2buscarUsuario");
    }

    /// <summary>
    /// Coloca la variable lenguaje a castellano 
    /// </summary>
    public void Castellano ()
    {
        EstadoJuego.estadoJuego.setLenguage(1);       
		CambiarTextos(); //Este metodo solo sirve para cambiar los textos del login y además cambia el identificador del lenguaje en estado juego
                
    }

    /// <summary>
    /// Coloca la variable lenguaje a ingles 
    /// </summary>
    public void Ingles()
    {
        EstadoJuego.estadoJuego.setLenguage(0);
		CambiarTextos();//Este metodo solo sirve para cambiar los textos del login y además cambia el identificador del lenguaje en estado juego
	}

    /// <summary>
    /// Cierra el programa
    /// </summary>
    public void Quit()
    {
        Application.Quit();
    }

    /// <summary>
    /// Abre la web del grupo
    /// </summary>
    public void Logo()
    {
        Application.OpenURL("http://www.grupo-rehab.example");
    }
    /// <summary>
    /// tTextos[0] is the title; each ';' entry of sLogin fills tTextos[1..], so tTextos needs one
    /// more slot than entries.
    /// </summary>
    void CambiarTextos()
    {
        tTextos[0].text = EstadoJuego.estadoJuego.title;
        string[] aux = EstadoJuego.estadoJuego.sLogin.Split(';');
        for (int i = 0; i < aux.Length; i++)
        {
            tTextos[i + 1].text = aux[i];
        }
    }

    public void toggleSizes()
    {
        sizes.SetActive(!sizes.activeSelf);
    }

}
