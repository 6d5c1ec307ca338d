/*
 * Drives the finger test through calibration, the per-finger tap tests and a repeat, then checks
 * the scores and counts stored in DatosQueGuardar. The setup wires each button by hand to the
 * methods the scene would call, so one Scene.Click runs the BotonesEnLosDedos step together with
 * that button's ToquesCalibracion and MovAnal listeners. Holding five fingers down runs the
 * calibration countdown. After that, fingers are paired with tap buttons, each paired finger gets
 * a timed tap test, and Repetir reruns the last one.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FingerTests
{
    static void Click(Button button, int times)
    {
        for (int i = 0; i < times; i++)
            Scene.Click(button);
    }

    static void Hold()
    {
        Touch[] fingers = new Touch[5];
        for (int i = 0; i < 5; i++)
            fingers[i] = Scene.Finger(300 + 200 * i, 400, TouchPhase.Began, i);
        Host.Touches(fingers);
    }

    [Fact]
    public void CalibrationPairsFingersWithTapButtonsAndEachFingerTestStoresItsTaps()
    {
        Scene.New();
        Scene.State();
        DatosQueGuardar datos = Scene.Add<DatosQueGuardar>("Datos");
        BotonesEnLosDedos b = Scene.Wire(Scene.Add<BotonesEnLosDedos>("Main Camera"));
        b.tTextos = Scene.Texts(4);
        Scene.Add<Text>("Label", b.botonSiguiente);
        Scene.Add<Text>("Label", b.botonSiguiente2);
        Button siguiente = b.botonSiguiente.AddComponent<Button>();
        siguiente.onClick.AddListener(b.ComenzarTest);
        siguiente.onClick.AddListener(b.botonSiguiente.AddComponent<Desaparecer1>().eliminarTexto2);
        b.botonSiguiente.GetComponent<Desaparecer1>().instrucciones2 = b.instrucciones2;
        Button repetir = Scene.Add<Button>("Repetir");
        Desaparecer desaparecer = repetir.gameObject.AddComponent<Desaparecer>();
        desaparecer.instrucciones3 = b.instrucciones3;
        repetir.onClick.AddListener(b.Repetir);
        repetir.onClick.AddListener(desaparecer.eliminarTexto3);
        Sprite cambio = new Sprite(), constante = new Sprite();
        Button[] dedos = new Button[5], toques = new Button[10];
        Text[] etiquetas = new Text[10];
        b.botonesDedos = new GameObject[5];
        b.checkDedos = new GameObject[5];
        b.botonesToques = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            // Each listener needs its own copy of the index; capturing i would give every button
            // the final loop value.
            int k = i;
            if (i < 5)
            {
                dedos[i] = Scene.Add<Button>("Dedo" + i);
                dedos[i].interactable = false;
                dedos[i].onClick.AddListener(() => b.dedosIdentificar(k));
                b.botonesDedos[i] = dedos[i].gameObject;
                b.checkDedos[i] = Scene.Object("Check" + i);
                b.checkDedos[i].SetActive(false);
            }
            toques[i] = Scene.Add<Button>("Toque" + i);
            GameObject go = b.botonesToques[i] = toques[i].gameObject;
            ToquesCalibracion calibracion = go.AddComponent<ToquesCalibracion>();
            calibracion.TextoToquesCalibracion = etiquetas[i] = Scene.Add<Text>("Etiqueta" + i);
            go.AddComponent<Image>();
            MovAnal mov = go.AddComponent<MovAnal>();
            mov.cambio = cambio;
            mov.constante = constante;
            toques[i].onClick.AddListener(() => b.toques(k));
            toques[i].onClick.AddListener(calibracion.Toques);
            toques[i].onClick.AddListener(mov.SetImage1);
            go.SetActive(false);
        }

        Hold();
        Scene.Frames(20);
        // Twenty frames with five fingers down bring the count to "1" and show the tap buttons.
        Assert.Equal("1", b.contadorText.text);
        Assert.True(toques[4].gameObject.activeSelf);
        Host.Touches();                          // all fingers lifted: the countdown starts again
        Scene.Frames(1);
        Assert.False(toques[4].gameObject.activeSelf);
        Hold();
        Scene.Frames(30);
        // Calibration completes only between 30 and 36 frames after the fingers come down again.
        Assert.False(b.calibracion);
        Scene.Frames(6);
        Assert.True(b.calibracion);
        Host.Touches();

        Scene.Click(dedos[1]);
        // One tap on toques[2], then three on toques[3]: the third tap pairs the index finger with
        // toques[3], and the half-finished count on toques[2] is cleared.
        Scene.Click(toques[2]);                  // a count left half-way
        Assert.Equal("1", etiquetas[2].text);
        Click(toques[3], 3);
        Assert.Equal("Index", etiquetas[3].text);
        Assert.Equal("", etiquetas[2].text);
        Assert.True(b.checkDedos[1].activeSelf);
        // After a pairing the tap buttons stay off until a finger is chosen, and choosing the
        // thumb leaves the already paired toques[3] off.
        Assert.False(toques[0].interactable);
        Scene.Click(dedos[0]);
        Assert.False(toques[3].interactable);
        Click(toques[0], 3);
        Scene.Click(dedos[2]);
        Click(toques[1], 3);
        Assert.True(b.checkDedos[2].activeSelf);
        Scene.Click(dedos[2]);                   // chosen again: its pairing is undone
        Assert.False(b.checkDedos[2].activeSelf);
        Assert.Equal("", etiquetas[1].text);
        Assert.True(toques[1].interactable);
        // Next starts the tests: the unpaired finger 2 and its freed button toques[1] are hidden,
        // together with the second instructions.
        Scene.Click(siguiente);
        Assert.False(dedos[2].gameObject.activeSelf);
        Assert.False(toques[1].gameObject.activeSelf);
        Assert.False(b.instrucciones2.gameObject.activeSelf);

        // Choosing the index hides the other finger buttons until its test ends.
        Scene.Click(dedos[1]);
        Assert.False(dedos[0].gameObject.activeSelf);
        // 36 frames of countdown first; a tap then switches the sprite to cambio, and one frame
        // later it is back to constante.
        Scene.Frames(36);
        Click(toques[3], 5);
        Assert.Same(cambio, toques[3].GetComponent<Image>().sprite);
        Scene.Frames(1);
        Assert.Same(constante, toques[3].GetComponent<Image>().sprite);
        // After 105 more frames the test is over: its button is disabled and the remaining finger
        // is offered again.
        Scene.Frames(105);
        Assert.False(toques[3].interactable);
        Assert.True(dedos[0].gameObject.activeSelf);
        Scene.Click(dedos[0]);
        Scene.Frames(36);
        Click(toques[0], 3);
        Scene.Frames(105);
        // Repetir reruns the thumb, the last finger tested, and hides the third instructions and
        // the results.
        Scene.Click(repetir);
        Assert.False(b.instrucciones3.gameObject.activeSelf);
        Assert.False(b.panelResultados.activeSelf || b.botonSiguiente2.activeSelf);
        Assert.True(b.cuentaAtras.activeSelf);
        Scene.Frames(36);
        Click(toques[0], 2);
        Scene.Frames(105);

        // One line per run in order: index 5, thumb 3, thumb again 2.
        Assert.Equal("\n5\n3\n2", b.puntuacion.text);
        // Only the latest run of each finger is kept, so the thumb's 3 is replaced by 2, while
        // repetitions counts two thumb runs and one index run.
        Assert.Equal(new[] { 2, 5, 0, 0, 0 }, datos.toquesDedos);
        Assert.Equal(new[] { 2, 1, 0, 0, 0 }, datos.repetitions);
        Assert.Equal("Thumb", etiquetas[0].text);
        Assert.Empty(Host.errors);
    }
}
