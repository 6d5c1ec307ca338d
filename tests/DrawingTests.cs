/*
 * Two xunit tests run the drawing exercise through Host, frame by frame. Session builds a fresh
 * engine, a stored patient and a two-exercise list. Build creates the GrafoTest objects and is
 * registered in Scene.builders, so any reload of that scene rebuilds them and refreshes the grafo,
 * imagen and grid fields. Draw and Press turn grid or canvas points into mouse presses. The tests
 * then read DatosQueGuardar, the active scene and the stored rows.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class DrawingTests
{
    Grafomotricidad grafo;
    GameObject[] imagen;
    Grid grid;

    // GrafoTest: the camera with the drawing scripts, the model images on an 800x600 canvas, the grid, the music.
    void Build()
    {
        GameObject cam = Scene.Object("Main Camera");
        cam.tag = "MainCamera";
        // Kept inactive until every field below is set, so the scripts only start once they are
        // wired.
        cam.SetActive(false);
        cam.AddComponent<Camera>();
        grafo = cam.AddComponent<Grafomotricidad>();
        cam.AddComponent<GrafoDibujar>();
        cam.AddComponent<CambioEscena>();
        List<TextAsset> matrices = new List<TextAsset>();
        // Eight assets in shape order, each shape's _X file before its _Y file.
        foreach (string shape in new[] { "M", "3", "S", "Spiral" })
            foreach (string axis in new[] { "_X", "_Y" })
                matrices.Add(new TextAsset(File.ReadAllText(Application.dataPath + "/Matrices/" + shape + axis + ".txt")));
        grafo.matrices = matrices.ToArray();
        grafo.canvas = Scene.Add<Canvas>("Canvas");
        grafo.canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(800, 600);
        grafo.siguiente = Scene.Add<Button>("Siguiente", grafo.canvas.gameObject);
        Scene.Add<Text>("Text", grafo.siguiente.gameObject);
        grafo.loading = Scene.Object("Loading");
        grafo.PanelResultados = Scene.Object("PanelResultados");
        grafo.VentanaPAusa = Scene.Object("Pausa");
        grafo.VentanaPAusa.SetActive(false);
        grafo.error = Scene.Add<Text>("Error");
        grafo.vuelta = Scene.Add<Text>("Vuelta");
        // result is private, so it can only be set through reflection.
        typeof(Grafomotricidad).GetField("result", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(grafo, Scene.Add<Text>("Result"));
        cam.SetActive(true);

        Grafo modelo = grafo.canvas.gameObject.AddComponent<Grafo>();
        imagen = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            imagen[i] = Scene.Object("Imagen" + i, grafo.canvas.gameObject);
            imagen[i].SetActive(false);
        }
        modelo.imagen = imagen;
        grid = Scene.Add<Grid>("Grid");
        grid.textGrid = Host.Prefab(new GameObject("Label"));
        grid.textGrid.AddComponent<Text>();
        Scene.Add<AudioSource>("Music");
    }

    // Mouse strokes through grid cells (160x120 over the screen, y up); each list is one stroke.
    static void Draw(params float[][] strokes)
    {
        foreach (float[] s in strokes)
        {
            for (int i = 0; i < s.Length; i += 2)
            {
                // 160 x 12 = 1920 and 120 x 9 = 1080, so grid units cover the 1920x1080 screen set
                // by Scene.New; the point (40, 20) becomes (480, 180).
                Host.Mouse(new Vector2(s[i] * 12, s[i + 1] * 9), true);
                Scene.Frames(1);
            }
            // Releases at the stroke's last point. Each array needs an even length of at least
            // two.
            Host.Mouse(new Vector2(s[s.Length - 2] * 12, s[s.Length - 1] * 9), false);
            Scene.Frames(1);
        }
    }

    // A press at the home area (canvas 620-760 x 15-65, scaled to the screen), or another canvas point.
    static void Press(float x = 690, float y = 40)
    {
        // Canvas 800x600 scaled to the 1920x1080 screen: the default (690, 40) lands at (1656,
        // 72).
        Vector2 at = new Vector2(x * 1920 / 800, y * 1080 / 600);
        Host.Mouse(at, true);
        Scene.Frames(1);
        Host.Mouse(at, false);
        Scene.Frames(1);
    }

    static DatosQueGuardar Session()
    {
        Scene.New();
        Scene.State(0);
        Scene.Patient("Ana");
        PlayerPrefs.SetFloat("dpi", 96);
        DatosQueGuardar datos = Scene.Add<DatosQueGuardar>("Datos");
        ControlEjercicios control = Scene.Add<ControlEjercicios>("ControlEjercicios");
        // Two exercises make the list; starting at index 0 means a repeat or a next move has a
        // following exercise.
        EstadoJuego.estadoJuego.getUsuario().setListaJuegos(new List<Ejercicio> { new Ejercicio(4, 1), new Ejercicio(5, 1) });
        control.ActualizarEjercicios();
        control.juegoActual = 0;
        return datos;
    }

    [Fact]
    public void AStrokeAlongTheShapeDeviatesLessThanOneAwayAndTheNextShapeLoads()
    {
        DatosQueGuardar datos = Session();
        // Registered after Session, because Scene.New clears the builders.
        Scene.builders["GrafoTest"] = Build;
        // The escena value picks the image shown: 0 shows imagen[0], and 1 later shows imagen[1].
        EstadoJuego.estadoJuego.escena = 0;
        Build();
        Host.Run(1.1f, 0.1f);
        // Grafo fits the M's image to its cells (x 40-120, y 20-100); Grid labels 16 x 12 cells.
        Assert.True(imagen[0].activeSelf);
        Assert.Equal(new Vector2(400, 400), imagen[0].GetComponent<RectTransform>().sizeDelta);
        Assert.Equal(192, grid.transform.childCount);
        // With 12 labels per column, child 50 is column 4, row 2. That cell holds the M's start at
        // (40, 20), so its label reads 0.00.
        Assert.Equal("0.00", grid.transform.GetChild(4 * 12 + 2).GetComponent<Text>().text);
        Assert.Equal("512.64", grid.transform.GetChild(0).GetComponent<Text>().text);

        // The M in two strokes, then home.
        Draw(new float[] { 40, 20, 40, 100, 80, 50 }, new float[] { 80, 50, 120, 100, 120, 20 });
        Press();
        Assert.True(GameObject.Find("Music").GetComponent<AudioSource>().isPlaying);
        Assert.Equal(2, datos.grafoDiscontinuo[0]);
        Assert.Equal(1, datos.repetitions[0]);
        Assert.True(File.Exists(datos.pathGrafo[0]));
        Assert.Equal("Deviation\n" + datos.errorGrafo[0].ToString("f1") + " cm", grafo.error.text);

        // After 2 s the 3 loads; a stroke far from it, shorter than the M, deviates more.
        Host.Run(2f, 0.1f);
        Assert.Equal(1, EstadoJuego.estadoJuego.escena);
        Assert.True(imagen[1].activeSelf);
        Host.Run(1.1f, 0.1f);
        Draw(new float[] { 5, 10, 5, 110 });
        Press();
        Assert.Equal(1, datos.repetitions[1]);
        // The far stroke must deviate more than ten times as much as the traced M.
        Assert.True(datos.errorGrafo[0] < datos.errorGrafo[1] / 10);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void PauseRetriesOrMovesOnWithoutSavingAndTheSpiralEndsInTheResults()
    {
        DatosQueGuardar datos = Session();
        Scene.builders["GrafoTest"] = Build;
        EstadoJuego.estadoJuego.escena = 3;
        Build();
        Host.Run(1.1f, 0.1f);
        Draw(new float[] { 80, 60, 90, 60 });
        Host.Key(KeyCode.Escape);
        Scene.Frames(1);
        Assert.True(grafo.VentanaPAusa.activeSelf);
        // Retry: the spiral again, nothing stored.
        Grafomotricidad before = grafo;
        // Canvas (400, 240) maps to screen (960, 432). The retry reloads GrafoTest, so the builder
        // runs again and grafo points to a new component.
        Press(400, 240);
        Host.Run(0.5f, 0.1f);
        Assert.NotSame(before, grafo);
        Assert.Equal(0, datos.repetitions[3]);

        // The spiral finished: after 2 s its results.
        Host.Run(1.1f, 0.1f);
        // 159.95 x 12 = 1919.4 and 119.95 x 9 = 1079.55, just inside the screen's top right
        // corner.
        Draw(new float[] { 80, 60, 90, 60, 80, 70 }, new float[] { 150, 110, 159.95f, 119.95f });   // to the top right corner
        Press();
        Host.Run(2f, 0.1f);
        Assert.Equal("S5ResultadosEntreEjercicios", SceneManager.GetActiveScene().name);
        Assert.Equal(4, datos.LastTask.idEjercicio);
        Assert.Equal(1, datos.repetitions[3]);
        Assert.True(datos.errorGrafo[3] > 0);

        // Repeat: the exercise's scene, whose button opens the drawing again at the M.
        ControlEjercicios.controlEjercicios.RepetirEjercicio();
        Scene.Frames(1);
        SceneManager.LoadScene("GrafoTest");
        Scene.Frames(1);
        Host.Run(1.1f, 0.1f);
        Assert.True(imagen[0].activeSelf);

        // Next without saving: the next exercise loads and no result is stored.
        Host.Key(KeyCode.Escape);
        Scene.Frames(1);
        // Canvas (575, 240) maps to screen (1380, 432), the pause window's option for moving on
        // without saving.
        Press(575, 240);
        Assert.Equal("S4inicio_5", SceneManager.GetActiveScene().name);
        // An empty query result shows that nothing was written for this exercise.
        Assert.Empty(EstadoJuego.estadoJuego.acceso.selectEjercicio(1));
        Assert.Empty(Host.errors);
    }
}
