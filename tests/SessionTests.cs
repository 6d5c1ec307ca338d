/*
 * Runs a patient's session through its scenes: choosing exercises and arm, reviewing each try on
 * the results scene, writing the results CSV and sharing it. Kept rebuilds what survives scene
 * loads: the EstadoJuego singleton with its AccessBBDD, a stored current patient,
 * ControlEjercicios and the Datos object. Session makes a session row the way the selection scene
 * does. Scene.builders attach a scene's objects whenever SceneManager loads a scene of that name
 * and store them in the test's locals, so after each load those locals point at the new scene's
 * objects.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using ChartUtil;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SessionTests
{
    static EstadoJuego E => EstadoJuego.estadoJuego;

    // What the login scene and the first scenes leave kept: the state, a patient, ControlEjercicios and Datos.
    static Usuario Kept(string nombre)
    {
        // A fresh engine and a new data folder for each test.
        Scene.New();
        Scene.State();
        Usuario usuario = Scene.Patient(nombre);
        Scene.Add<ControlEjercicios>("ControlEjercicios");
        Scene.Add<DatosQueGuardar>("Datos");
        return usuario;
    }

    // The session as SseleccionarJuegos.bSiguiente makes it.
    static int Session(Usuario u, string brazo, params int[] ids)
    {
        u.setListaIDJuegos(ids.ToList());
        u.setBrazo(brazo);
        // CrearSesion stores the row and returns its id, which each Ejercicio then carries;
        // ActualizarEjercicios runs last, once the user holds the exercise list.
        int s = u.CrearSesion(E.acceso);
        u.setListaJuegos(ids.Select(i => new Ejercicio(i, s)).ToList());
        ControlEjercicios.controlEjercicios.ActualizarEjercicios();
        return s;
    }

    static string[] Texts(GameObject panel) => panel.GetComponentsInChildren<TMP_Text>().Select(t => t.text).ToArray();

    // The panel SetPanel made last under that parent.
    static string[] Last(GameObject parent) => Texts(parent.transform.GetChild(parent.transform.childCount - 1).gameObject);

    [Fact]
    public void ChosenExercisesAndArmMakeTheSessionAndLoadTheFirstExercise()
    {
        Usuario ana = Kept("Ana");
        GameObject canvas = Scene.Object("Canvas"), gris = Scene.Object("pFondoGris", canvas), brazo = Scene.Object("pFondoBrazo", canvas);
        Scene.Texts(1, Scene.Object("Titulo", canvas));
        SseleccionarJuegos sel = Scene.Add<SseleccionarJuegos>("Seleccion", canvas);
        sel.gameObject.AddComponent<CambioEscena>();
        sel.tTextos = Scene.Texts(6, canvas);
        Text[] info = Scene.Texts(4, canvas);
        sel.tInfoJuego = info[0]; sel.tGoalJuego = info[1]; sel.tTitleInfo = info[2]; sel.tTitleGoal = info[3];
        sel.imGif = Scene.Add<Image>("imGif", canvas);
        sel.pInfoJuego = Scene.Object("pInfoJuego", canvas);
        sel.pInfoJuego.SetActive(false);
        sel.pFondoGris = gris;
        sel.pFondoBrazo = brazo;
        // Two gif frames, enough to see the animation advance and then stop.
        sel.gifPurdue = new[] { new Sprite(), new Sprite() };
        sel.butSiguiente = Scene.Add<Button>("Siguiente", canvas);
        sel.butSiguiente.onClick.AddListener(sel.bSiguiente);
        Toggle all = Scene.Add<Toggle>("checkAll", canvas);
        all.onValueChanged.AddListener(sel.checkAll);
        Toggle[] toggles = new Toggle[6];
        Button[] infos = new Button[6];
        for (int i = 0; i < 6; i++)
        {
            GameObject juego = Scene.Object("Juego" + i, gris);
            juego.tag = i.ToString();
            Scene.Add<Text>("Label", juego);
            toggles[i] = juego.AddComponent<Toggle>();
            toggles[i].onValueChanged.AddListener(juego.AddComponent<JuegoSeleccionado>().cbJuegos);
            infos[i] = Scene.Add<Button>("Info", juego);
            infos[i].onClick.AddListener(infos[i].gameObject.AddComponent<infoJuego>().bInfoJuego);
        }
        Button[] arms = { Scene.Add<Button>("Izquierdo", brazo), Scene.Add<Button>("Derecho", brazo) };
        arms[0].onClick.AddListener(() => sel.bBrazo(0));
        arms[1].onClick.AddListener(() => sel.bBrazo(1));
        // The arm panel starts hidden; the first Siguiente click shows it in place of pFondoGris.
        brazo.SetActive(false);
        Scene.Frames(1);
        Assert.Equal("Eye-hand coordination", GameObject.Find("Juego5").GetComponentInChildren<Text>().text);

        Scene.Click(infos[5]);
        Assert.True(sel.pInfoJuego.activeSelf);
        Assert.Equal("Touch the 32 dots on the screen as fast as you can.", sel.tInfoJuego.text);
        Assert.Equal("Measures speed and accuracy when reaching for targets.", sel.tGoalJuego.text);
        // The info button shows the first gif frame at once, and after five 0.1 s frames it has
        // moved to the second.
        Assert.Same(sel.gifPurdue[0], sel.imGif.sprite);
        Scene.Frames(5);
        Assert.Same(sel.gifPurdue[1], sel.imGif.sprite);
        // After CloseCoroutine, seven more frames leave the sprite where it was, so the animation
        // has stopped.
        sel.CloseCoroutine();
        Scene.Frames(7);
        Assert.Same(sel.gifPurdue[1], sel.imGif.sprite);

        // Unticking checkAll leaves no exercise chosen, and Siguiente turns off.
        all.isOn = false;
        Assert.False(sel.butSiguiente.interactable);
        // Exercises 0 and 5 are chosen; the first Siguiente click moves to the arm choice and
        // turns Siguiente off until an arm is picked.
        toggles[0].isOn = true;
        toggles[5].isOn = true;
        Scene.Click(sel.butSiguiente);
        Assert.True(brazo.activeSelf && !gris.activeSelf && !sel.butSiguiente.interactable);
        Assert.Equal("Choose the arm to assess", GameObject.Find("Titulo").GetComponentInChildren<Text>().text);
        Scene.Click(arms[0]);
        Assert.False(arms[1].interactable);
        // The second click makes the session and loads the scene of its first exercise, 0.
        Scene.Click(sel.butSiguiente);
        Scene.Frames(1);

        int s = ana.getSesion();
        IDbCommand cmd = Scene.Field<IDbConnection>("dbconn").CreateCommand();
        cmd.CommandText = "select listaDeJuegos, brazo, finalizado, idUser from Sesion where idSesion=" + s;
        using (IDataReader r = cmd.ExecuteReader())
        {
            Assert.True(r.Read());
            // listaDeJuegos holds each id followed by a semicolon, and the reader returns idUser
            // as a long.
            Assert.Equal(new object[] { "0;5;", "I", "0", (long)ana.getId() }, new[] { r[0], r[1], r[2], r[3] });
        }
        Assert.Equal(new[] { 0, 5 }, ControlEjercicios.controlEjercicios.ejercicios.Select(e => e.idEjercicio));
        Assert.All(ControlEjercicios.controlEjercicios.ejercicios, e => Assert.Equal(s, e.idSesion));
        Assert.Equal("S4inicio_0", SceneManager.GetActiveScene().name);
        // Loading the exercise scene removed the selection scene's objects, and no tries are
        // stored yet.
        Assert.Null(GameObject.Find("pFondoGris"));
        Assert.Empty(E.acceso.selectEjercicio(s));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void TriesAreReviewedAcceptedOrDeclinedAndTheLastExerciseFinishesTheSession()
    {
        Usuario ana = Kept("Ana");
        int s = Session(ana, "D", 0, 2, 5);
        DatosQueGuardar datos = Scene.Datos();

        // S4inicio_<id>: the exercise's titles and its Results button.
        Button results = null;
        Text[] titles = null;
        // Each exercise scene gets its own builder, and every load replaces results and titles, so
        // tap always clicks the current scene's button.
        foreach (int id in new[] { 0, 2, 5 })
            Scene.builders["S4inicio_" + id] = () =>
            {
                CambioTextosEjercicios t = Scene.Add<CambioTextosEjercicios>("Textos");
                // id is the foreach variable, which C# gives each iteration its own copy of, so
                // each builder keeps its own id.
                t.idEjercicio = id;
                titles = t.textos = Scene.Texts(2, t.gameObject);
                results = Scene.Add<Button>("Resultados");
                results.onClick.AddListener(results.gameObject.AddComponent<CambioEscena>().IrAResultado);
            };

        // Rows in the summary and review panels come from this prefab, and its four TextMeshPro
        // children hold the columns that Last reads.
        GameObject prefab = Host.Prefab(new GameObject("Variable"));
        for (int i = 0; i < 4; i++)
            Scene.Add<TextMeshProUGUI>("Value" + i, prefab);
        sResultadosEntreEjercicios r = null;
        Button accept = null, decline = null, delete = null;
        Scene.builders["S5ResultadosEntreEjercicios"] = () =>
        {
            GameObject canvas = Scene.Object("Canvas");
            r = Scene.Add<sResultadosEntreEjercicios>("Resultados", canvas);
            CambioEscena cambio = r.gameObject.AddComponent<CambioEscena>();
            r.sceneButtons = new[] { "Inicio", "Empezar", "Siguiente", "Saltar" }.Select(n => Scene.Add<Button>(n, canvas)).ToArray();
            r.t_text = new[] { Scene.Add<Text>("Label", r.sceneButtons[1].gameObject), Scene.Add<Text>("Label", r.sceneButtons[2].gameObject) };
            // Start/Repeat reaches the kept ControlEjercicios, which a scene reference could not point at.
            r.sceneButtons[1].onClick.AddListener(() => ControlEjercicios.controlEjercicios.RepetirEjercicio());
            r.sceneButtons[2].onClick.AddListener(cambio.SiguienteEjercicio_NoGuardar);
            r.sceneButtons[3].onClick.AddListener(() => ControlEjercicios.controlEjercicios.SaltarEjercicio());
            r.title = Scene.Add<TextMeshProUGUI>("Titulo", canvas);
            r.headerText = new TMP_Text[4];
            r.headerRepText = new TMP_Text[3];
            for (int i = 0; i < 4; i++)
                r.headerText[i] = Scene.Add<TextMeshProUGUI>("Header" + i, canvas);
            for (int i = 0; i < 3; i++)
                r.headerRepText[i] = Scene.Add<TextMeshProUGUI>("HeaderRep" + i, canvas);
            r.chartData = Scene.Add<ChartData>("Chart", canvas);
            r.chartData.gameObject.AddComponent<ChartOptions>();
            r.chartData.gameObject.AddComponent<Chart>();
            r.chart = r.chartData.gameObject;
            r.ParentPanel = Scene.Object("Parent", canvas);
            r.VariablesPanel = Scene.Object("Variables", r.ParentPanel);
            r.HeaderPanel = Scene.Object("HeaderPanel", r.ParentPanel);
            r.LastRepParent = Scene.Object("LastRep", canvas);
            r.VariablesPanelRep = Scene.Object("VariablesRep", r.LastRepParent);
            r.HeaderRepPanel = Scene.Object("HeaderRepPanel", r.LastRepParent);
            r.LastRepParent.SetActive(false);
            r.VariablePanelPrefab = prefab;
            accept = Scene.Add<Button>("Aceptar", r.LastRepParent);
            accept.onClick.AddListener(r.Accept);
            decline = Scene.Add<Button>("Descartar", r.LastRepParent);
            decline.onClick.AddListener(r.Decline);
            delete = Scene.Add<Button>("Borrar", canvas);
            delete.onClick.AddListener(r.DeleteData);
        };

        // A tapping try as Toques and its CountRep leave it in Datos, then its Results button.
        Action<int> tap = n =>
        {
            // Only numToques changes between tries; repetitions[0] counts the try before its
            // results are opened.
            datos.numToques = n;
            datos.tiempoReaccion = 0.5f;
            datos.tiempoToques.Add(0.25f);
            datos.repetitions[0]++;
            Scene.Click(results);
            Scene.Frames(2);
        };

        // Starting from exercise 0 loads S4inicio_0 and runs its builder.
        ControlEjercicios.controlEjercicios.SiguienteEjercicio(true);
        Scene.Frames(2);
        Assert.Equal("Tapping", titles[0].text);
        tap(40);
        Assert.Equal("S5ResultadosEntreEjercicios", SceneManager.GetActiveScene().name);
        // The pending try shows in the review panel, while every scene button and the chart stay
        // off until the try is accepted or declined.
        Assert.Equal("40", Last(r.VariablesPanelRep)[0]);
        Assert.All(r.sceneButtons, b => Assert.False(b.interactable));
        Assert.False(r.chart.activeSelf);
        Scene.Click(accept);
        // Accepting adds a summary row with a mean of 40 over 1 try, and the start button now
        // reads Repeat.
        Assert.Equal(new[] { "40", "1" }, Last(r.VariablesPanel).Take(2));
        Assert.Equal("Repeat", r.t_text[0].text);

        Scene.Click(r.sceneButtons[1]);
        Scene.Frames(2);
        tap(50);
        Assert.All(r.sceneButtons, b => Assert.False(b.interactable));
        Scene.Click(accept);
        // The summary is recomputed over both accepted tries, (40 + 50) / 2 = 45 over 2, with one
        // chart point per try, and both are stored for exercise 0.
        Assert.Equal(new[] { "45", "2" }, Last(r.VariablesPanel).Take(2));
        Assert.Equal(new[] { "Try 1", "Try 2" }, r.chartData.categories);
        Assert.Equal(new[] { 40f, 50f }, r.chartData.series[0].data.Select(d => d.value));
        Assert.Equal(2, E.acceso.selectEjercicio(s, 0).Count);

        // Skip: the pinch's results open with no review and store nothing.
        Assert.False(r.LastRepParent.activeSelf);
        Scene.Click(r.sceneButtons[3]);
        Scene.Frames(2);
        Assert.False(r.LastRepParent.activeSelf);
        Assert.Empty(E.acceso.selectEjercicio(s, 2));
        // Skipping left exercise 0's two stored tries as they were.
        Assert.Equal(2, E.acceso.selectEjercicio(s, 0).Count);

        // A pinch try: each pair's minimum and maximum under their own headers.
        Scene.Click(r.sceneButtons[1]);
        Scene.Frames(2);
        // Only pair 3 is filled, so after the first column the row shows its minimum, its maximum
        // and a count of 1.
        datos.minimos[3] = 1.2f;
        datos.maximos[3] = 9.5f;
        datos.repetitions[3] = 1;
        Scene.Click(results);
        Scene.Frames(2);
        Scene.Click(accept);
        Assert.Equal(new[] { "Mean min (cm)", "Mean max (cm)" }, new[] { r.headerText[1].text, r.headerText[2].text });
        Assert.Equal(new[] { "1.2", "9.5", "1" }, Last(r.VariablesPanel).Skip(1));

        // Next loads exercise 5, the last of the session.
        Scene.Click(r.sceneButtons[2]);
        Scene.Frames(2);
        Assert.Equal("S4inicio_5", SceneManager.GetActiveScene().name);
        Assert.Equal("Eye-hand coordination", titles[0].text);
        // tiempoTodosPulsados and contadorBotonesTiempoMaximo appear in that order in the review
        // row.
        datos.tiempoTodosPulsados = 12;
        datos.contadorBotonesTiempoMaximo = 32;
        datos.repetitions[0] = 1;
        Scene.Click(results);
        Scene.Frames(2);
        Assert.Equal(new[] { "12", "32" }, Last(r.VariablesPanelRep).Take(2));
        // Declining drops the pending try: LastTask is cleared, nothing is stored, the summary
        // shows dashes and a count of 0, and Next stays disabled.
        Scene.Click(decline);
        Assert.True(datos.LastTask == null && !r.LastRepParent.activeSelf);
        Assert.Empty(E.acceso.selectEjercicio(s, 5));
        Assert.Equal(new[] { "-", "-", "0" }, Last(r.VariablesPanel).Take(3));
        Assert.False(r.sceneButtons[2].interactable);

        Scene.Click(r.sceneButtons[1]);
        Scene.Frames(2);
        datos.tiempoTodosPulsados = 15;
        datos.contadorBotonesTiempoMaximo = 30;
        datos.repetitions[0] = 1;
        Scene.Click(results);
        Scene.Frames(2);
        Scene.Click(accept);
        Assert.Single(E.acceso.selectEjercicio(s, 5));
        // DeleteData removes the stored tries of the current exercise, 5, and leaves exercise 0's
        // two.
        Scene.Click(delete);
        Assert.Empty(E.acceso.selectEjercicio(s, 5));
        Assert.Equal(2, E.acceso.selectEjercicio(s, 0).Count);

        // selectSesion lists the session only after Next from the last exercise, which also loads
        // S9resultados.
        Assert.Empty(E.acceso.selectSesion(ana.getId()));
        Scene.Click(r.sceneButtons[2]);
        Scene.Frames(1);
        Assert.Equal("S9resultados", SceneManager.GetActiveScene().name);
        Assert.Equal(s, ((Sesion)E.acceso.selectSesion(ana.getId())[0]).idSesion);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void IrResultadosWritesTheBilingualCsvWithEachMinimumAndMaximumUnderItsLabel()
    {
        Usuario eva = Kept("Eva");
        int s = Session(eva, "D", 2, 3);
        // Datos is filled after the first exercise loads and saved with SaveGame before
        // IrResultados writes the CSV.
        ControlEjercicios.controlEjercicios.SiguienteEjercicio(true);
        Scene.Frames(1);
        DatosQueGuardar d = Scene.Datos();
        // Four pairs' minima and maxima plus one area minimum and maximum, each printed in the CSV
        // under Spanish and English labels.
        d.minimos = new[] { 1.5f, 2f, 2.5f, 3f };
        d.maximos = new[] { 8f, 9f, 10.5f, 11f };
        d.areaMinima = 20.5f;
        d.areaMaxima = 95.25f;
        ControlEjercicios.controlEjercicios.SaveGame();
        ControlEjercicios.controlEjercicios.IrResultados();
        Scene.Frames(1);

        string path = E.acceso.selectPath(s);
        Assert.StartsWith("C:\\SELDELOR\\HandsAppValoration\\data\\HandsAppValoration_Eva_", path);
        string[] csv = File.ReadAllLines(path);
        // The CSV is removed once read, since it is written outside the test's temporary data
        // folder.
        File.Delete(path);
        Assert.Contains("Nombre / Name;Eva", csv);
        // Values use a point as the decimal separator and drop trailing zeros (2f prints as 2,
        // 10.5f as 10.5), and each value on the pair rows is followed by a semicolon.
        Assert.Contains("Distancia mínima (cm);  Minimum distance (cm);1.5;2;2.5;3;", csv);
        Assert.Contains("Distancia máxima (cm); Maximum distance (cm);8;9;10.5;11;", csv);
        Assert.Contains("Área mínima (cm);  Minimum area (cm);20.5", csv);
        Assert.Contains("Área máxima  (cm); Maximum area (cm);95.25", csv);
        // IrResultados also lists the session and loads S9resultados.
        Assert.Equal("S9resultados", SceneManager.GetActiveScene().name);
        Assert.Single(E.acceso.selectSesion(eva.getId()));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void SharingSharesTheCurrentSessionsCsvAtTheEndOfTheFrame()
    {
        Usuario leo = Kept("Leo");
        // An earlier session is made first, so the share has to use the current session's path,
        // which is set on the second session below.
        Session(leo, "I", 0);
        int s = Session(leo, "I", 0, 1);
        E.acceso.setPath("Leo.csv", s);
        GeneralSharing share = Scene.Add<GeneralSharing>("Share");
        Scene.Frames(1);

        // The call itself prints no share; on the next frame it prints the CSV path set above,
        // followed by a title and a message.
        Assert.DoesNotContain("Share ", Scene.Printed(share.OnShareTextWithImage));
        Assert.Equal("Share Leo.csv | Resultados | En el archivo adjunto podrá encontrar la totalidad"
            + " de las medidas extraidas por la valoración\n", Scene.Printed(() => Scene.Frames(1)));
        Assert.Empty(Host.errors);
    }
}
