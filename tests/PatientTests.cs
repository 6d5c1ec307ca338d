/*
 * Tests the patient list, create, edit and delete screens against the database that EstadoJuego
 * opens. Stored and FinishedSession write rows directly through AccessBBDD. List builds
 * S2buscarUsuario's objects by hand. Form registers a builder that makes the ScrearUsuario form
 * whenever its scene loads and keeps it in the static form field. Pick and Press do what the UI
 * events would: they set a value or choose a button, then call the handler the scene would call.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PatientTests
{
    static AccessBBDD Db { get { return EstadoJuego.estadoJuego.acceso; } }

    static Usuario Stored(string nombre, int sexo = 1, string patologia = "", string fecha = "1/2/1990")
    {
        // Id -1 marks a patient not yet stored; CrearUserBBDD then writes it to Db.
        Usuario u = new Usuario(-1, nombre, sexo, patologia, "", fecha);
        u.CrearUserBBDD(Db);
        return u;
    }

    static int FinishedSession(Usuario u)
    {
        // Creates a session with a fixed date and marks it finished, returning its id so callers
        // can tell sessions apart.
        int id = Db.createSesion(u.getId().ToString(), "0;", "D", 0, "01/01/2024 10:00", 0);
        Db.setFinalizado(id);
        return id;
    }

    // S2buscarUsuario's objects; the buttons start disabled.
    static SBuscarUsuario List()
    {
        // The prefab carries an Image, a Button, a UserSelectButton and a child Text, because the
        // assertions read the Image's colour and the name from the Text.
        GameObject prefab = Host.Prefab(new GameObject("UserSelectButton"));
        prefab.AddComponent<Image>();
        prefab.AddComponent<Button>();
        prefab.AddComponent<UserSelectButton>();
        Scene.Add<Text>("Text", prefab);
        SBuscarUsuario list = Scene.Add<SBuscarUsuario>("SBuscarUsuario");
        list.tTextos = Scene.Texts(8);
        list.campoNombreTexto = Scene.Add<Text>("Busqueda");
        list.prefabUserSelectButton = prefab;
        list.parentScroll = Scene.Object("Content");
        list.butSiguiente = Scene.Add<Button>("Siguiente");
        list.butEditar = Scene.Add<Button>("Editar");
        list.butResultados = Scene.Add<Button>("Resultados");
        list.butSiguiente.interactable = list.butEditar.interactable = list.butResultados.interactable = false;
        return list;
    }

    static UserSelectButton[] Buttons(SBuscarUsuario list)
    {
        return list.parentScroll.GetComponentsInChildren<UserSelectButton>();
    }

    static string[] Names(SBuscarUsuario list)
    {
        return Buttons(list).Select(b => b.GetComponentInChildren<Text>().text).ToArray();
    }

    // A click on the patient's button: the scene's listener calls ButtonPressed.
    static UserSelectButton Press(SBuscarUsuario list, string nombre)
    {
        // First throws if no button shows that name.
        UserSelectButton b = Buttons(list).First(x => x.user.nombre == nombre);
        b.ButtonPressed();
        return b;
    }

    [Fact]
    public void ListSearchAndSelectPatients()
    {
        Scene.New();
        Scene.State();
        Usuario alberto = Stored("Alberto Gil");
        FinishedSession(alberto);
        int latest = FinishedSession(alberto);
        // A later session left unfinished, so the session selected below must be the latest
        // finished one, not the newest.
        Db.createSesion(alberto.getId().ToString(), "0;", "D", 0, "02/01/2024 10:00", 0);
        Stored("Carmen Ruiz");
        Stored("Bea Ortiz");
        // Zoe Gil goes in through createUser with these arguments and does not appear in the list
        // asserted below.
        Db.createUser("Zoe Gil", "1/1/1990", 1, "", "", "", 0, 0);

        SBuscarUsuario list = List();
        Scene.Frames(2);
        Assert.Equal("Select a patient", list.tTextos[0].text);
        // The list is ordered by name, not by insertion: Carmen was stored before Bea.
        Assert.Equal(new[] { "Alberto Gil", "Bea Ortiz", "Carmen Ruiz" }, Names(list));

        // grey marks unselected buttons and pink the selected one.
        Color grey = new Color(0.9f, 0.9f, 0.9f, 85f / 255f), pink = new Color(237f / 255f, 25f / 255f, 109f / 255f, 1);
        UserSelectButton bea = Press(list, "Bea Ortiz");
        Assert.Equal(pink, bea.GetComponent<Image>().color);
        Assert.Equal(grey, Buttons(list)[0].GetComponent<Image>().color);
        Assert.True(list.butSiguiente.interactable && list.butEditar.interactable);
        // Bea has no finished session, so Resultados stays off.
        Assert.False(list.butResultados.interactable);
        Assert.Equal("Bea Ortiz", EstadoJuego.estadoJuego.usuarioActual.nombre);

        Press(list, "Alberto Gil");
        Assert.Equal(grey, bea.GetComponent<Image>().color);
        Assert.True(list.butResultados.interactable);
        Assert.Equal(alberto.getId(), EstadoJuego.estadoJuego.usuarioActual.getId());
        Assert.Equal(latest, EstadoJuego.estadoJuego.usuarioActual.getSesion());

        // "RT" matches Alberto and Ortiz regardless of case and misses Carmen Ruiz, and the
        // selected Alberto keeps its highlight.
        list.BuscarPorNombre("RT");
        Scene.Frames(1);
        Assert.Equal(new[] { "Alberto Gil", "Bea Ortiz" }, Names(list));
        Assert.Equal(new Color(0.929f, 0.098f, 0.427f), Buttons(list)[0].GetComponent<Image>().color);
        list.BuscarPorNombre("");
        Scene.Frames(1);
        Assert.Equal(3, Names(list).Length);
        Assert.Empty(Host.errors);
    }

    // The form of S2crearUsuario and S2editarUsuario, built when that scene loads.
    static ScrearUsuario form;

    static void Form(string scene)
    {
        // Scene.builders runs this when the named scene loads, so form always refers to the most
        // recently built form.
        Scene.builders[scene] = () =>
        {
            form = Scene.Add<ScrearUsuario>("ScrearUsuario");
            form.tTextos = Scene.Texts(14);
            form.editText = Scene.Texts(3);
            form.ddSexo = Scene.Add<Dropdown>("Sexo");
            form.ddDia = Scene.Add<Dropdown>("Dia");
            form.ddMes = Scene.Add<Dropdown>("Mes");
            form.ddAnyo = Scene.Add<Dropdown>("Anyo");
            form.dDropdowns = new[] { form.ddSexo, form.ddDia, form.ddMes, form.ddAnyo };
            form.campoNombre = Scene.Add<InputField>("Nombre");
            form.campoPatologia = Scene.Add<InputField>("Patologia");
            form.campoObervaciones = Scene.Add<InputField>("Observaciones");
            form.fechaIncorrecta = Scene.Object("FechaIncorrecta");
            form.faltanCampos = Scene.Object("FaltanCampos");
            form.nombreRepetido = Scene.Object("NombreRepetido");
            form.fechaIncorrecta.SetActive(false);
            form.faltanCampos.SetActive(false);
            form.nombreRepetido.SetActive(false);
        };
    }

    static void Load(string scene)
    {
        Form(scene);
        SceneManager.LoadScene(scene);
        Scene.Frames(2);
    }

    // A choice in the dropdown, whose change the scene sends to Dropdowns.
    static void Pick(Dropdown dd, string option)
    {
        // FindIndex gives -1 for an option that is not in the list.
        dd.value = dd.options.FindIndex(o => o.text == option);
        // Dropdowns is called after the value is set, as the scene's change event would call it.
        form.Dropdowns();
    }

    static void ListLoads()
    {
        // The save switches scene only after some frames, so the list is not active right after
        // bSiguiente.
        Assert.NotEqual("S2buscarUsuario", SceneManager.GetActiveScene().name);
        Scene.Frames(4);
        Assert.Equal("S2buscarUsuario", SceneManager.GetActiveScene().name);
        // The form was destroyed with its scene, and Unity's == reports it as null.
        Assert.True(form == null);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void CreatePatientChecksTheFieldsAndStoresIt()
    {
        Scene.New();
        Scene.State();
        Stored("Bea Ortiz");
        Load("S2crearUsuario");
        Assert.Equal("New patient", form.tTextos[0].text);
        Assert.Equal("Create", form.editText[2].text);
        Assert.Equal(13, form.ddMes.options.Count);

        // Nothing has been filled in yet.
        form.bSiguiente();
        Assert.True(form.faltanCampos.activeSelf);

        form.campoNombre.text = "Bea Ortiz";
        Pick(form.ddSexo, "Woman");
        // 31 April is not a date, so fechaIncorrecta shows once the year is picked.
        Pick(form.ddDia, "31");
        Pick(form.ddMes, "April");
        Pick(form.ddAnyo, "1985");
        Assert.True(form.fechaIncorrecta.activeSelf);
        Pick(form.ddDia, "30");
        form.bSiguiente();
        // The name matches the stored Bea Ortiz.
        Assert.True(form.nombreRepetido.activeSelf);

        // The apostrophe checks that a quote in a name is stored as typed.
        form.campoNombre.text = "Ana D'Souza";
        form.campoPatologia.text = "Artritis";
        form.bSiguiente();
        Usuario ana = Db.listarUsuarios().Cast<Usuario>().Single(u => u.nombre == "Ana D'Souza");
        // Day/month/year with no leading zeros; Woman is stored as 2.
        Assert.Equal("30/4/1985", ana.fechaNacimiento);
        Assert.Equal(2, ana.sexo);
        Assert.Equal("Artritis", ana.patologia);
        ListLoads();
    }

    [Fact]
    public void EditPatientFillsTheFormAndUpdatesTheRow()
    {
        Scene.New();
        Scene.State();
        Usuario ana = Stored("Ana Sanz", 2, "Artritis", "5/3/1990");
        Stored("Bea Ortiz");
        SBuscarUsuario list = List();
        list.butEditar.onClick.AddListener(list.bSeditarUsuario);
        Scene.Frames(2);
        Press(list, "Ana Sanz");
        // Registered just before the click that loads S2editarUsuario, so that load builds the
        // form.
        Form("S2editarUsuario");
        Scene.Click(list.butEditar);
        Scene.Frames(2);
        form.Dropdowns(); // as the changes made by UpdateFields would call it
        Assert.Equal("Edit patient", form.editText[0].text);
        Assert.Equal("Ana Sanz", form.campoNombre.text);
        Assert.Equal("Artritis", form.campoPatologia.text);
        // Captions for sex, day, month and year, taken from the stored 5/3/1990.
        Assert.Equal(new[] { "Woman", "5", "March", "1990" }, form.dDropdowns.Select(d => d.captionText.text));

        form.campoPatologia.text = "Artrosis";
        Pick(form.ddMes, "June");
        form.bSiguiente();
        Usuario row = (Usuario)Db.listarUsuarios()[0];
        Assert.Equal(ana.getId(), row.getId());
        Assert.Equal("Artrosis", row.patologia);
        // Only the month changed, and the id is the same, so the row was updated rather than
        // added.
        Assert.Equal("5/6/1990", row.fechaNacimiento);
        ListLoads();
    }

    [Fact]
    public void DeletePatientRemovesItsSessionsAndResults()
    {
        Scene.New();
        Scene.State();
        Usuario ana = Stored("Ana Sanz"), bea = Stored("Bea Ortiz");
        int[] sesiones = { FinishedSession(ana), FinishedSession(ana), FinishedSession(bea) };
        foreach (int s in sesiones)
            Db.createEjercicio(new Ejercicio(0, s, "12;3;"), 0);
        EstadoJuego.estadoJuego.setUsuario(ana);
        Load("S2editarUsuario");

        form.bDelete();
        // The delete returns to the list one frame later.
        Scene.Frames(1);
        Assert.Equal("S2buscarUsuario", SceneManager.GetActiveScene().name);
        Assert.Equal(new[] { "Bea Ortiz" }, Db.listarUsuarios().Cast<Usuario>().Select(u => u.nombre));
        Assert.Empty(Db.selectSesion(ana.getId()));
        Assert.Empty(Db.selectEjercicio(sesiones[0]));
        Assert.Empty(Db.selectEjercicio(sesiones[1]));
        Assert.Single(Db.selectEjercicio(sesiones[2]));
        Assert.Single(Db.selectSesion(bea.getId()));
        Assert.Empty(Host.errors);
    }
}
