using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts touches that ended within the last second; the displayed number is a rolling one-second
/// tap rate, not a running total.
/// </summary>
public class ContadorToques : MonoBehaviour
{
    List<float> taps = new List<float>();
    public float tapsPerSecond;
    public Text Textotoques;

    // Update is called once per frame
    void Update()
    {
        // Detect touch
        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                taps.Add(Time.timeSinceLevelLoad);
                Debug.Log("Toques= " + tapsPerSecond);
            }

        }
        // Remove old taps as they are no longer relevant
        for (int i = 0; i < taps.Count; i++)
        {
            if (taps[i] <= Time.timeSinceLevelLoad - 1)
            {
                // Stepping i back after RemoveAt keeps the next element from being skipped once
                // the list shifts down.
                taps.RemoveAt(i);
                i--;
            }
        }
        // How many taps are left
        tapsPerSecond = taps.Count;
        Textotoques.text = " Número de toques:  " + tapsPerSecond.ToString();

    }
}
