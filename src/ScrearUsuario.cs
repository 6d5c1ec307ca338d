/*
 * Runs the user form for both creating and editing a profile, and tells the two apart by the
 * active scene name. Start fills the localized labels and dropdown options, then preloads the
 * current user in the edit scene. Dropdowns copies the form into static fields and checks the
 * day-month pair into fechaMal. bSiguiente reads that flag and the stored date parts, then creates
 * or updates the user through EstadoJuego and returns to the search scene on success.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class ScrearUsuario : MonoBehaviour
{
    public Text[] tTextos;
    public Text[] editText;
    public Dropdown[] dDropdowns;
    public Dropdown ddDia;
    public Dropdown ddMes;
    public Dropdown ddAnyo;
    public Dropdown ddSexo;
    public InputField campoPatologia;
    public InputField campoNombre;
    public InputField campoObervaciones;
    /// <summary>
    /// Set by Dropdowns and read by bSiguiente, so a bad date blocks saving until Dropdowns runs
    /// again with a valid pair.
    /// </summary>
    private bool fechaMal=false;

    //Valores cogidos del Dropdown
    public static string nombreUsuario="";
    public static string sexoUsuario="";
    public static string patologia="";
    public static string observaciones="";
    /// <summary>
    /// Date parts are filled only by Dropdowns; bSiguiente uses whatever was last stored there.
    /// </summary>
    public static string diaNac="";
    public static string mesNac="";
    public static string anyoNac="";
    public static string mes;

    //Mensajes de error
    public GameObject fechaIncorrecta;
    public GameObject faltanCampos;
    public GameObject nombreRepetido;

    private bool testActivo = false;

    void Start()
    {
        // CambiarTextos clears the dropdowns and adds their localized first options, so it must
        // run before the days and years are appended after them.
        CambiarTextos();
        DateTime d = DateTime.Now;
        //Dias
        for (int i = 1; i <= 31; i++)
        {
            ddDia.options.Add(new Dropdown.OptionData(i.ToString()));
        }

        //Años
        for (int i = d.Year; i >=1900; i--)
        {
            ddAnyo.options.Add(new Dropdown.OptionData(i.ToString()));;
        }

        if (SceneManager.GetActiveScene().name != "S2crearUsuario")
        {
            UpdateFields();
        }
        

        
    }

    /// <summary>
    /// Expects fechaNacimiento as day/month/year. Day and year are matched by option text, but the
    /// month part is parsed and used directly as the ddMes index. For example, "5/3/1990" selects
    /// the option "5", ddMes value 3 and the option "1990".
    /// </summary>
    void UpdateFields(){
        campoNombre.text = EstadoJuego.estadoJuego.usuarioActual.nombre;
        ddDia.value = ddDia.options.IndexOf(ddDia.options.Find(x => x.text == EstadoJuego.estadoJuego.usuarioActual.fechaNacimiento.Split('/')[0]));
        ddMes.value = int.Parse(EstadoJuego.estadoJuego.usuarioActual.fechaNacimiento.Split('/')[1]);
        ddAnyo.value = ddAnyo.options.IndexOf(ddAnyo.options.Find(x => x.text == EstadoJuego.estadoJuego.usuarioActual.fechaNacimiento.Split('/')[2]));
        ddSexo.value = EstadoJuego.estadoJuego.usuarioActual.sexo;
        campoPatologia.text = EstadoJuego.estadoJuego.usuarioActual.patologia;
        campoObervaciones.text = EstadoJuego.estadoJuego.usuarioActual.observaciones;
    }

    void Update()
    {
        //Para poder volver atrás usando Esc.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SceneManager.LoadScene("S1login");
        }
    }

    //Necesario para saber si el último mes es solo de 28 días o de 30.
    public void Dropdowns()
    {
        nombreUsuario = campoNombre.text;
        diaNac = ddDia.captionText.text;
        mesNac = ddMes.captionText.text;
        anyoNac = ddAnyo.captionText.text;
        sexoUsuario = ddSexo.captionText.text;
        patologia = campoPatologia.text;

        // Keeps the month as the dropdown index, such as "3", not the caption; UpdateFields parses
        // it back this way.
        mes = ddMes.value.ToString();

        // Here the index values stand for day and month numbers. Month value 2 with day value 30
        // or 31 is rejected, while 29 passes for every year.
        if (ddMes.value == 2 && ddDia.value > 29)
        {
            fechaIncorrecta.SetActive(true);
            fechaMal = true;
            return;
        }
        // Months with value 4, 6, 9 or 11 reject day value 31.
        if (ddMes.value == 4 || ddMes.value == 6 || ddMes.value == 9 || ddMes.value == 11)
        {
            if (ddDia.value > 30)
            {
                fechaIncorrecta.SetActive(true);
                fechaMal = true; 
                return;
            }
        } 

        fechaMal = false;      
    }

    //Botón siguiente, si se crea a un usuario nuevo, si se crea a uno ya existente, actualiza sus datos
    public void bSiguiente()
    {
        if (!testActivo)
        {
            // These fields are reread here, but the date parts still come from the last Dropdowns
            // call.
            nombreUsuario =  campoNombre.text;
            observaciones = campoObervaciones.text;
            patologia = campoPatologia.text;

            if (fechaMal) //Si la combinación dia-mes es inválida, salta la pantalla de error.
            {
                fechaIncorrecta.SetActive(true);
                return;
            }

            // Value 0 of any dropdown counts as no choice.
            if (ddDia.value == 0 || ddMes.value == 0 || ddAnyo.value == 0 || ddSexo.value == 0 || nombreUsuario == "") //Si falta un campo, salta la pantalla de error
            {
                faltanCampos.SetActive(true);
                return;
            }

            //Si no, sigue:
            if (SceneManager.GetActiveScene().name == "S2crearUsuario")
            {
                // New users get id -1 and separate date strings. A negative result from
                // CrearUserBBDD shows nombreRepetido instead of leaving.
                EstadoJuego.estadoJuego.setUsuario(new Usuario(-1, nombreUsuario, ddSexo.value, patologia, observaciones, diaNac, mes, anyoNac));
                if (EstadoJuego.estadoJuego.getUsuario().CrearUserBBDD(EstadoJuego.estadoJuego.acceso)>=0)
                {
                    Invoke("bAtras",0.3f);

                }
                else
                    {
                        nombreRepetido.SetActive(true);
                    }
            }
            else
            {
                // Keeps the current id and joins the date as d/m/y, the format UpdateFields
                // splits.
                EstadoJuego.estadoJuego.usuarioActual = new Usuario(EstadoJuego.estadoJuego.usuarioActual.getId(), nombreUsuario, ddSexo.value, patologia, observaciones, diaNac + "/" + mes + "/" + anyoNac);
                if (EstadoJuego.estadoJuego.usuarioActual.UpdateUserBBDD(EstadoJuego.estadoJuego.acceso))
                {
                    Invoke("bAtras",0.3f);;
                }
                    else
                    {
                        nombreRepetido.SetActive(true);
                    }
            }
        }
    }

    //Con esto obtiene los Strings de los respectivos idiomas para cambiar el textro de la UI.
    void CambiarTextos()
    {
        for (int i = 0; i < dDropdowns.Length; i++)
        {
            dDropdowns[i].ClearOptions();
        }

        // The first tTextos.Length entries label tTextos in order; editText draws from the tail.
        string[] auxText = EstadoJuego.estadoJuego.sCreateUserText.Split(';');
        for (int i = 0; i < tTextos.Length; i++)
        {
            tTextos[i].text = auxText[i];
        }

        // In the edit scene, the last editText.Length entries fill editText and null slots are
        // skipped. Otherwise only editText[2] is set, from three entries before that block. With
        // 20 entries and 4 edit texts, the edit scene uses entries 16 to 19 and the create scene
        // uses 13.
        int auxIndex = auxText.Length - editText.Length - 2;

        if (SceneManager.GetActiveScene().name == "S2editarUsuario")
        {

            auxIndex += 2;
            for (int i = 0; i < editText.Length; i++)
            {
                if (editText[i] != null)
                {
                    editText[i].text = auxText[auxIndex + i];
                }
            }
        }
        else {
            editText[2].text = auxText[auxIndex - 1];
        }

        // Needs at least 18 entries: 0-2 go to dDropdowns[0], 3 to [1], 4-16 to [2] and 17 to [3].
        string[] auxDrop = EstadoJuego.estadoJuego.sCreateUserDrop.Split(';');

        for (int i = 0; i < 3; i++)
        {
            dDropdowns[0].options.Add(new Dropdown.OptionData(auxDrop[i]));
        }
        dDropdowns[1].options.Add(new Dropdown.OptionData(auxDrop[3]));
        for (int i = 4; i < 17; i++)
        {
            dDropdowns[2].options.Add(new Dropdown.OptionData(auxDrop[i]));
        }
        dDropdowns[3].options.Add(new Dropdown.OptionData(auxDrop[17]));

    }
    
    public void bDelete(){
        EstadoJuego.estadoJuego.acceso.BorrarUsuario(EstadoJuego.estadoJuego.usuarioActual.getId());
        bAtras();
    }

    public void bAtras()
    {
        SceneManager.LoadScene("S2buscarUsuario");

    }
}
