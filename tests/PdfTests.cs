/*
 * Checks that pdfBuilder turns four chart screenshots and a background image into a report with a
 * patient page plus one page per finished pair. The six flags are read as pairs 0-1, 2-3 and 4-5,
 * so two finished pairs make three pages. SResultados, on the same object, reports pdfDone once
 * the file is written.
 */
using PdfSharp.Pdf.IO;
using UnityEngine;
using Xunit;

public class PdfTests
{
    [Fact]
    public void ReportHasThePatientPageAndOnePagePerFinishedPair()
    {
        Scene.New();
        Scene.State(0);
        Host.SetScreen(400, 300);
        string dir = Application.persistentDataPath + "/";
        string[] paths = new string[4];
        for (int i = 0; i < 4; i++)
        {
            paths[i] = dir + "chart" + i + ".png";
            ScreenCapture.CaptureScreenshot(paths[i]);
        }
        ScreenCapture.CaptureScreenshot(dir + "fondo.png");
        GameObject go = Scene.Object("SResultados");
        SResultados resultados = go.AddComponent<SResultados>();
        pdfBuilder builder = go.AddComponent<pdfBuilder>();

        // Tapping finished (pair 0-1) and eye-hand coordination (pair 4-5); neither of pair 2-3.
        builder.buildPDFPosturography(Application.dataPath + "/Resources", new bool[] { true, false, false, false, false, true }, paths, dir + "fondo.png", dir + "report.pdf");
        // The report may take several frames to write, so the test steps at most 20 frames of 0.1
        // s and stops as soon as pdfDone is set.
        for (int i = 0; i < 20 && !resultados.pdfDone; i++)
            Scene.Frames(1);

        Assert.True(resultados.pdfDone);
        Assert.Equal(3, PdfReader.Open(dir + "report.pdf", PdfDocumentOpenMode.Import).PageCount);
        Assert.Empty(Host.errors);
    }
}
