using UnityEngine;

/// <summary>
/// Results scene: pdfBuilder, on the same object, sets pdfDone once the report is written.
/// </summary>
public class SResultados : MonoBehaviour
{
    public bool pdfDone = false;
}
