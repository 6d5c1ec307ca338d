/*
 * Drives the pinch test (Test) and the hand-area test (CalculoArea) with simulated touches placed
 * in centimetres, and checks what each leaves in DatosQueGuardar and on its Max and Min texts.
 * Both tests store a dpi of 96, so PxPerCm, which Cm uses to turn centimetres into pixels, agrees
 * with the centimetre values the scripts report. Each frame lasts 0.1 s, and the time assertions
 * count in those frames. SetResult fills each script's non-public result field by reflection.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PinchAreaTests
{
    /// <summary>
    /// 96 px per inch over 2.54 cm per inch, about 37.8 px per cm.
    /// </summary>
    const float PxPerCm = 96 / 2.54f;

    static void SetResult(object o, Text text)
    {
        o.GetType().GetField("result", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(o, text);
    }

    static GameObject ButtonWithText(string name)
    {
        GameObject go = Scene.Add<Button>(name).gameObject;
        Scene.Add<Text>("Text", go);
        return go;
    }

    // Fingers at these points in cm (x, y pairs), ids 0, 1, ...
    static Touch[] Cm(TouchPhase phase, params float[] xy)
    {
        // Each coordinate is shifted by 2 cm before scaling, so a finger at (0, 0) lands at about
        // (75.6, 75.6) px; a touch's array index becomes its fingerId.
        Touch[] touches = new Touch[xy.Length / 2];
        for (int i = 0; i < touches.Length; i++)
            touches[i] = Scene.Finger(PxPerCm * (xy[2 * i] + 2), PxPerCm * (xy[2 * i + 1] + 2), phase, i);
        return touches;
    }

    [Fact]
    public void PinchStoresMaxAndMinPerPairInCmAndCountsALiftedFinger()
    {
        Scene.New();
        Scene.State(0);
        // Matches PxPerCm, so fingers placed 10 cm apart by Cm read back as 10.0 cm.
        PlayerPrefs.SetFloat("dpi", 96);
        DatosQueGuardar datos = Scene.Add<DatosQueGuardar>("Datos");
        GameObject canvas = Scene.Object("Canvas");
        canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(1920, 1080);
        Test test = Scene.Add<Test>("Test");
        test.canvasTr = canvas.GetComponent<RectTransform>();
        test.boton1 = Scene.Object("Boton1", canvas);
        test.boton2 = Scene.Object("Boton2", canvas);
        test.botonSiguiente = ButtonWithText("Siguiente");
        test.VentanaPAusa = Scene.Object("Pausa");
        test.tDistanciaMax = Scene.Add<Text>("Max");
        test.tDistanciaMin = Scene.Add<Text>("Min");
        test.tTextos = Scene.Texts(3);
        SetResult(test, Scene.Add<Text>("Result"));
        // Both texts start hidden; the pair buttons' listener calls activarTextos, after which
        // both are asserted active.
        test.tDistanciaMax.gameObject.SetActive(false);
        test.tDistanciaMin.gameObject.SetActive(false);
        ActivarTexto activar = Scene.Add<ActivarTexto>("Activar");
        activar.tDistanciaMax = test.tDistanciaMax.gameObject;
        activar.tDistanciaMin = test.tDistanciaMin.gameObject;
        activar.instrucciones = Scene.Object("Instrucciones");
        test.botonesDedos = new Button[4];
        for (int i = 0; i < 4; i++)
        {
            // A per-iteration copy: a lambda capturing i itself would see its final value, 4, on
            // every click.
            int b = i;
            test.botonesDedos[i] = Scene.Add<Button>("Par" + i);
            test.botonesDedos[i].onClick.AddListener(() => { test.dedosIdentificar(b); activar.activarTextos(); });
        }
        Scene.Frames(1);
        Assert.Equal("Choose a pair of fingers.", test.tTextos[0].text);

        // Pair 1: 10 cm apart, closed to 5, opened to 7.5, then a finger lifted.
        Scene.Click(test.botonesDedos[1]);
        Assert.False(test.botonesDedos[1].interactable);
        Assert.True(test.tDistanciaMax.gameObject.activeSelf && test.tDistanciaMin.gameObject.activeSelf);
        Host.Touches(Cm(TouchPhase.Began, 0, 0, 10, 0));
        Scene.Frames(1);
        Assert.True(test.boton1.activeSelf && test.boton2.activeSelf);
        // Fingers at (0, 0) and (3, 4) are 5 cm apart, by the 3-4-5 triangle, which gives the new
        // minimum.
        Host.Touches(Cm(TouchPhase.Moved, 0, 0, 3, 4));
        Scene.Frames(1);
        Touch[] lift = Cm(TouchPhase.Moved, 0, 0, 7.5f, 0);
        // The second finger lifts while 7.5 cm away, which lies between the minimum of 5 and the
        // maximum of 10; the lift shows up as falsosPositivosPinza[1] below.
        lift[1].phase = TouchPhase.Ended;
        Host.Touches(lift);
        Scene.Frames(2);
        Assert.False(test.boton1.activeSelf);
        Assert.Equal("Maximum\n10.0 cm", test.tDistanciaMax.text);
        Assert.Equal("Minimum\n5.0 cm", test.tDistanciaMin.text);

        // Pair 3: 2 cm then 6 cm.
        Scene.Click(test.botonesDedos[3]);
        Host.Touches(Cm(TouchPhase.Began, 1, 1, 1, 3));
        Scene.Frames(1);
        Host.Touches(Cm(TouchPhase.Moved, 1, 1, 1, 7));
        Scene.Frames(1);
        // Pair 3 ends through a direct CountRep call, with no finger lifted, so its false-positive
        // count stays 0.
        test.CountRep();

        // Arrays are indexed by pair: pair 3 went from 2 cm to 6 cm, and the untried pairs 0 and 2
        // stay 0.
        Assert.Equal(new float[] { 0, 10, 0, 6 }, datos.maximos);
        Assert.Equal(new float[] { 0, 5, 0, 2 }, datos.minimos);
        Assert.Equal(new int[] { 0, 1, 0, 0 }, datos.falsosPositivosPinza);
        // repetitions holds five counters, and only indices 1 and 3, the two pairs tried, were
        // counted.
        Assert.Equal(new int[] { 0, 1, 0, 1, 0 }, datos.repetitions);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void HandAreaTracksMaxMinAndTimeAndACrossingReshufflesTheOrder()
    {
        Scene.New();
        Scene.State(0);
        PlayerPrefs.SetFloat("dpi", 96);
        DatosQueGuardar datos = Scene.Add<DatosQueGuardar>("Datos");
        GameObject cam = Scene.Object("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        // CalculoArea sits on the MainCamera-tagged camera; the loop below gives each of its five
        // botones a child with a BoxCollider and a Cruce.
        CalculoArea area = cam.AddComponent<CalculoArea>();
        for (int i = 0; i < 5; i++)
        {
            area.botones[i] = Scene.Object("Dedo" + i);
            GameObject collider = Scene.Object("Collider", area.botones[i]);
            collider.AddComponent<BoxCollider>();
            collider.AddComponent<Cruce>();
        }
        area.contadorText = Scene.Add<Text>("Contador");
        area.siguiente = ButtonWithText("Siguiente").GetComponent<Button>();
        area.TextoAreaMaxima = Scene.Add<Text>("Max");
        area.TextoAreaMinima = Scene.Add<Text>("Min");
        area.VentanaPAusa = Scene.Object("Pausa");
        SetResult(area, Scene.Add<Text>("Result"));
        Scene.Frames(1);

        // A triangle of 8 cm², closed to 6 cm² and held: the time counts from the new minimum.
        Host.Touches(Cm(TouchPhase.Began, 0, 0, 4, 0, 0, 4));
        Scene.Frames(1);
        // The third finger moves to (0, 3): 4 × 3 / 2 = 6 cm², a new minimum.
        Host.Touches(Cm(TouchPhase.Moved, 0, 0, 4, 0, 0, 3));
        Scene.Frames(3);
        Assert.Equal(6, datos.areaMinima);
        // Four fingers whose nearest-neighbour path from the first crosses itself (10 cm² instead of 16).
        Host.Touches(Cm(TouchPhase.Moved, 5, 8, 0, 3, 0, 2, 7, 5));
        Scene.Frames(1);
        Assert.Equal(10, datos.areaMaxima);
        // Four 0.1 s frames, from the one that set the 6 cm² minimum through this one.
        Assert.Equal(0.4f, datos.tiempoFyE, 3);
        // Each finger's collider is sized to 1 cm in pixels at 96 dpi.
        Assert.Equal(PxPerCm, area.botones[1].GetComponentInChildren<BoxCollider>().size.x, 2);
        // The crossing edges' colliders meet, as physics would report, until a new order closes the hand right.
        int frames = 4;
        for (; frames < 60 && datos.areaMaxima < 16; frames++)
        {
            // Plays the trigger between crossing colliders; cruce rises at once and is cleared by
            // the next frame.
            area.botones[0].transform.GetChild(0).gameObject.SendMessage("OnTriggerEnter");
            Assert.True(area.cruce);
            Scene.Frames(1);
            Assert.False(area.cruce);
        }
        Assert.Equal(16, datos.areaMaxima);
        // The time keeps counting through the loop: the four earlier frames plus one per pass.
        Assert.Equal(frames * 0.1f, datos.tiempoFyE, 3);
        Assert.Equal("Maximum\n16.0 cm2", area.TextoAreaMaxima.text);
        // Five fingers closed to 3 cm², then to 1 cm², which is too small to count.
        Host.Touches(Cm(TouchPhase.Moved, 0, 0, 2, 0, 2, 1, 1, 2, 0, 1));
        Scene.Frames(1);
        Host.Touches(Cm(TouchPhase.Moved, 0, 0, 1, 0, 1, 1, 0.5f, 1.5f, 0, 1));
        Scene.Frames(1);
        Assert.Equal(3, datos.areaMinima);
        Assert.Equal("Minimum\n3.0 cm2", area.TextoAreaMinima.text);
        Assert.Equal(3, datos.repetitions[0]);
        Assert.Empty(Host.errors);
    }
}
