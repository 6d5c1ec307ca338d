/*
 * Two xUnit tests drive tapping screens through the Host and Scene helpers, feeding simulated
 * touches frame by frame and then checking on-screen texts and the values stored in
 * DatosQueGuardar. Tap sends each finger for one 0.1 s frame, then the same fingers with phase
 * Ended for another 0.1 s frame, so one tap spans 0.2 s.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TappingTests
{
    static void Tap(params Touch[] fingers)
    {
        Host.Touches(fingers);
        Host.Frame(0.1f);
        // Touch is a struct, so the phase is written into each array element itself, and the
        // second Touches call sends the same positions and finger ids as ended.
        for (int i = 0; i < fingers.Length; i++)
            fingers[i].phase = TouchPhase.Ended;
        Host.Touches(fingers);
        Host.Frame(0.1f);
    }

    [Fact]
    public void TappingStoresReactionTimeAndIntervalsOfSingleFingerTapsAfterTheCountdown()
    {
        Scene.New();
        Scene.State();
        DatosQueGuardar datos = Scene.Add<DatosQueGuardar>("Datos");
        Toques toques = Scene.Wire(Scene.Add<Toques>("Toques"));
        toques.tTextos = Scene.Texts(3);
        Timer timer = Scene.Wire(Scene.Add<Timer>("Timer"));
        ContadorToques contador = Scene.Wire(Scene.Add<ContadorToques>("Contador"));
        Button marca = Scene.Add<Button>("Marca");
        Image imagen = marca.gameObject.AddComponent<Image>();
        CambioColorToques cambio = marca.gameObject.AddComponent<CambioColorToques>();
        cambio.constante = imagen.sprite = new Sprite();
        cambio.cambio = new Sprite();
        marca.onClick.AddListener(cambio.SetImage1);
        Button siguiente = toques.botonSiguiente.AddComponent<Button>();
        siguiente.onClick.AddListener(toques.CountRep);

        Scene.Frames(10);
        Assert.Equal("Taps", toques.tTextos[2].text);
        Assert.Equal("2", toques.contadorText.text);
        Assert.Equal(" 2", timer.contadorText.text);
        // A tap made during the countdown must not count.
        Tap(Scene.Finger(960, 540));             // during the countdown: not counted
        Scene.Click(marca);                      // before 3.12 s: not marked
        Assert.True(marca.interactable);
        Scene.Frames(28);                        // the test started 0.6 s ago
        for (int i = 0; i < 4; i++)
            Tap(Scene.Finger(900 + i, 500));
        Assert.Equal(" Número de toques:  4", contador.Textotoques.text);
        // Fingers 0 and 1 touch at once, and this tap is expected to be left out of the five
        // stored taps.
        Tap(Scene.Finger(100, 100, TouchPhase.Began, 0), Scene.Finger(300, 100, TouchPhase.Began, 1));
        Scene.Frames(5);
        Tap(Scene.Finger(960, 540));
        Assert.Equal(" Número de toques:  2", contador.Textotoques.text);
        Scene.Click(marca);
        Assert.Same(cambio.cambio, imagen.sprite);
        Assert.False(marca.interactable);
        Assert.False(toques.panelResultados.activeSelf);

        // Ten frames of 0.1 s carry the test past its end, and frames go on afterwards.
        Host.Run(10, 0.1f);                      // ends, then frames go on
        Assert.True(toques.panelResultados.activeSelf);
        Assert.Equal("\n5", toques.puntuacion.text);
        Assert.Equal(5, datos.numToques);
        Assert.Equal(0.7f, datos.tiempoReaccion, 3);
        // Each tap takes 0.2 s, so the middle gaps are 0.2 s. The first entry equals the 0.7 s
        // reaction time. The last 0.9 s gap spans the two-finger tap and the five idle frames.
        float[] intervals = { 0.7f, 0.2f, 0.2f, 0.2f, 0.9f };
        Assert.Equal(5, datos.tiempoToques.Count);
        for (int i = 0; i < 5; i++)
            Assert.Equal(intervals[i], (float)datos.tiempoToques[i], 3);
        // After the end, the tap counter and the timer text are expected to read zero.
        Assert.Equal(" Número de toques:  0", contador.Textotoques.text);
        Assert.Equal("0", timer.contadorText.text);
        Scene.Click(siguiente);
        Assert.Equal(1, datos.repetitions[0]);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void OlderTappingScreenStoresEachTapOnceWhenFramesGoOnAfterTheEnd()
    {
        Scene.New();
        DatosQueGuardar datos = Scene.Add<DatosQueGuardar>("Datos");
        Main_Toques toques = Scene.Wire(Scene.Add<Main_Toques>("Main_Toques"));
        Scene.Frames(33);
        for (int i = 0; i < 3; i++)
            Tap(Scene.Finger(960, 540));
        // Fifteen frames after the end must not store any of the three taps a second time.
        Host.Run(15, 0.1f);
        Assert.Equal("Nº de Toques: 3", toques.puntuacion.text);
        Assert.Equal(3, datos.numToques);
        Assert.Equal(3, datos.tiempoToques.Count);
        Assert.Empty(Host.errors);
    }
}
