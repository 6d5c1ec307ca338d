/*
 * Runs the coordination test headlessly and checks what it leaves in DatosQueGuardar. One case
 * hits all 32 targets and the other lets the 20 s limit end the run. Purdue builds the scene and
 * Touch simulates one finger tap, so every timed assertion depends on how many 0.1 s frames the
 * steps before it took.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CoordinationTests
{
    static TestPurdue Purdue()
    {
        Scene.New();
        Scene.State();
        Scene.Add<DatosQueGuardar>("Datos");
        TestPurdue purdue = Scene.Wire(Scene.Add<TestPurdue>("TestPurdue"));
        purdue.tTextos = Scene.Texts(2);
        for (int i = 0; i < 32; i++)
        {
            // Each listener needs its own copy of the index; capturing i would make every button
            // report 32 once the loop ends.
            int k = i;
            purdue.botones[i] = Scene.Add<Button>("Punto" + i);
            purdue.botones[i].onClick.AddListener(() => purdue.ToqueBotones(k));
        }
        return purdue;
    }

    // A finger put down and lifted; a target's button fires as it is lifted.
    static void Touch(Button target = null, float x = 500)
    {
        // Two 0.1 s frames per call, so each Touch adds 0.2 s to the running time.
        Host.Touches(Scene.Finger(x, 500));
        Host.Frame(0.1f);
        Host.Touches(Scene.Finger(x, 500, TouchPhase.Ended));
        if (target != null)
            Scene.Click(target);
        Host.Frame(0.1f);
    }

    [Fact]
    public void CoordinationStoresTimeHitsAndOffTargetTouchesWhenAllTargetsAreHit()
    {
        TestPurdue purdue = Purdue();
        DatosQueGuardar datos = Scene.Datos();
        Scene.Frames(10);
        Touch(purdue.botones[0]);                // during the countdown: not counted
        Scene.Frames(24);                        // the test has run for 0.2 s
        Touch();                                 // off target
        Host.Touches(Scene.Finger(100, 100), Scene.Finger(900, 100, TouchPhase.Began, 1));
        Scene.Frames(1);                         // two fingers off target
        Host.Touches();
        for (int i = 0; i < 32; i++)
            Touch(purdue.botones[i], 20 * i);
        Scene.Frames(10);

        Assert.Equal(32, datos.contadorBotonesTiempoMaximo);
        // The off-target Touch plus the two fingers of the next frame make 3; the tap during the
        // countdown is not among them.
        Assert.Equal(3, datos.toquesFueraDelospuntos);
        // 0.5 s before the targets (0.2 s already run, the 0.2 s Touch and the two-finger frame)
        // plus 32 Touches of 0.2 s each gives 6.9 s.
        Assert.Equal(6.9f, datos.tiempoTodosPulsados, 3);
        Assert.Equal(32, datos.tiempoToquesPurdue.Count);
        Assert.True(purdue.panelResultados.activeSelf);
        Assert.False(purdue.botones[5].interactable);
        Assert.Equal(1, datos.repetitions[0]);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void CoordinationEndsAfterTwentySecondsWithTheHitsSoFar()
    {
        TestPurdue purdue = Purdue();
        Scene.Frames(36);
        for (int i = 0; i < 3; i++)
            Touch(purdue.botones[i]);
        // Twenty seconds of 0.1 s frames pass the limit, so only the three hits made so far are
        // stored and the time stops just after 20 s.
        Host.Run(20, 0.1f);

        DatosQueGuardar datos = Scene.Datos();
        Assert.Equal(3, datos.contadorBotonesTiempoMaximo);
        Assert.InRange(datos.tiempoTodosPulsados, 20f, 20.11f);
        Assert.False(purdue.botones[31].interactable);
        Assert.StartsWith("Time (s)\n20.", purdue.numToques.text);
        Assert.Equal(1, datos.repetitions[0]);
    }
}
