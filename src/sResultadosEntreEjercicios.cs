/*
 * Builds the results screen shown between exercises for the current exercise id, 0 to 5. It
 * creates one row panel per measured variable and fills the headers and labels from the
 * semicolon-separated localized string held by EstadoJuego. It then averages every stored record
 * from the database into the rows and charts the latest sessions. When DatosQueGuardar still holds
 * a just-finished repetition, a second set of rows shows it, and the scene buttons stay locked
 * until Accept saves it or Decline drops it. Both paths rebuild through SetPanel, which must set
 * panels before CheckNextButton runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using ChartUtil;
using TMPro;
using System;

public class sResultadosEntreEjercicios : MonoBehaviour
{
    /// <summary>
    /// Index 1 is the start/repeat button whose label CheckNextButton rewrites, and index 2 is the
    /// next button; ToggleButtons switches all of them together.
    /// </summary>
    public Button[] sceneButtons;

    public TMP_Text title;
    /// <summary>
    /// Filled in array order from localized entry 27 onward.
    /// </summary>
    public Text[] t_text;
    public GameObject[] sceneObjects;
    public ChartData chartData;
    public GameObject chart;
    /// <summary>
    /// Container shown only while a finished repetition waits for Accept or Decline.
    /// </summary>
    public GameObject LastRepParent;

    public GameObject VariablesPanel;

    public GameObject VariablesPanelRep;
    public TMP_Text[] headerText;
    public TMP_Text[] headerRepText;

    public GameObject ParentPanel;
    public GameObject HeaderPanel;
    public GameObject HeaderRepPanel;

    /// <summary>
    /// Rows from the latest CreatePanel call; their count drives the chart series and the
    /// repetition check.
    /// </summary>
    private List<GameObject> panels;
    public GameObject VariablePanelPrefab;

    private int idEjercicio;
    private string[] texts;

    private void Start()
    {
        idEjercicio = ControlEjercicios.controlEjercicios.getJuegoActual();

        ParentPanel.SetActive(true);

        texts = EstadoJuego.estadoJuego.sResultadosEntreEjercicios.Split(';');
        // Builds the averaged rows and the chart first, so panels is already set before any button
        // check below.
        SetPanel(false, idEjercicio);

        // A non-null LastTask means a repetition just ended: buttons are locked, the chart is
        // hidden and the repetition rows are built under VariablesPanelRep.
        if (GameObject.Find("Datos").GetComponent<DatosQueGuardar>().LastTask != null)
        {
            ToggleButtons(false);
            LastRepParent.SetActive(true);
            chart.SetActive(false);
            SetPanel(true, idEjercicio);
        }
        else
        {
            ToggleButtons(true);
            CheckNextButton(idEjercicio);
        }
    }

    //Revisa si el ejercicio actual se ha hecho alguna vez. En caso afirmativo activa el boton de siguiente. En caso contrario lo desactiva.
    private void CheckNextButton(int idEjercicio)
    {
        // The label rewrite covers both English and Spanish; once the text reads Repeat or Repetir
        // neither Replace matches, so later calls leave it unchanged.
        if (doneAnyRepetitions(idEjercicio))
        {
            sceneButtons[2].interactable = true;

            Text button = sceneButtons[1].GetComponentInChildren<Text>();
            if (button.text.Contains("Start"))
            {
                button.text = button.text.Replace("Start", "Repeat");
            }
            if (button.text.Contains("Empezar"))
            {
                button.text = button.text.Replace("Empezar", "Repetir");
            }
        }
        else
        {
            sceneButtons[2].interactable = false;
        }
    }

    //Actualiza el gráfico con los resultados de las últimas repeticiones
    private void SetGrapgic(List<Ejercicio> listaEjercicios)
    {
        // The same ChartData is refilled on every SetPanel call, so the old series and categories
        // are cleared first.
        chartData.series.Clear();
        chartData.categories.Clear();
        string[] texts = EstadoJuego.estadoJuego.sResultadosEntreEjercicios.Split(';');

        int panelCount = panels.Count;

        // With more than three rows the legend is split over two rows and only the three latest
        // sessions are plotted instead of five; exercises 1, 2 and 4 (5, 4 and 4 rows) take the
        // shorter window.
        int lastNResults = 5;

        if (panelCount > 3)
        {
            chartData.gameObject.GetComponent<ChartOptions>().legend.horizontalRows = 2;
            lastNResults = 3;
        }

        ChartUtil.Series[] series = new Series[panelCount];
        for (int i = 0; i < series.Length; i++)
        {
            series[i] = new ChartUtil.Series();
            // Names come from dataSeriesStrings, which SetPanel fills in its switch before this
            // method runs.
            series[i].name = dataSeriesStrings[i];
            chartData.series.Add(series[i]);
        }

        // Starts at Count minus the window, clamped at 0: with 7 sessions and a window of 3, ep
        // runs from 4 to 6 and the categories read entry 39 followed by 5, 6 and 7.
        for (int ep = listaEjercicios.Count - lastNResults < 0 ? 0 : listaEjercicios.Count - lastNResults; ep < listaEjercicios.Count; ep++)
        {
            Ejercicio ej = listaEjercicios[ep];
            chartData.categories.Add(texts[39] + " " + (ep + 1));
            for (int r = 0; r < panelCount; r++)
            {
                // For exercises 2 and 3 the plotted value comes from the second block of each
                // result array, offset by the row count; the others plot the first block.
                if (idEjercicio == 2 || idEjercicio == 3)
                {
                    series[r].data.Add(new Data(ej.resultados[r + panelCount]));
                }
                else
                {
                    series[r].data.Add(new Data(ej.resultados[r]));
                }
            }
        }

        // With no sessions, one blank category with hidden zero-valued series keeps the chart
        // drawable.
        if (listaEjercicios.Count == 0)
        {
            chartData.categories.Add(" ");
            for (int r = 0; r < panelCount; r++)
            {
                series[r].data.Add(new Data(0));
                series[r].show = false;
            }
        }

        chartData.gameObject.GetComponent<ChartUtil.Chart>().UpdateChart();
    }

    //Arregla el texto obteniendo solo los datos de media y pone la mayúscula inicial
    private string GetFixedMeanString(string str)
    {
        // Example: "Mean reaction time" becomes "Reaction time" and "Media tiempo" becomes
        // "Tiempo"; only the first character is upper-cased.
        if(str.Contains("Mean "))
        {
            str = str.Replace("Mean ", "");
        } else
        {
            str = str.Replace("Media ", "");
        }

        str = char.ToUpper(str[0]).ToString() + str.Substring(1);
        return str;
    }

    //Pone el nombre de cada variable en su panel y lo alinea a la izquierda
    private void SetPanelProperties(GameObject[] panel, int index, int panelCount, string[] textos)
    {
        for (int i = 0; i < panelCount; i++)
        {
            // The first TMP_Text of a row is its name column, filled from textos starting at
            // index; the value columns sit at the later indices used by ActualizarResultados.
            panel[i].GetComponentsInChildren<TMP_Text>()[0].text = textos[index + i];

            panel[i].GetComponentsInChildren<TMP_Text>()[0].alignment = TextAlignmentOptions.Left;
            RectTransform rt = panel[i].GetComponentsInChildren<TMP_Text>()[0].rectTransform;
            // Moves the label 10 units right of its prefab position; each row gets this once
            // because rows are freshly instantiated.
            rt.localPosition = rt.localPosition + Vector3.right * 10;
            panel[i].GetComponentsInChildren<TMP_Text>()[0].fontStyle = FontStyles.Normal;
        }
    }

    //Redimensiona la cabecera y la situa correctamente
    private void SetHeaderProperties(int columnCount, Vector2 anchored1, Vector2 anchored2)
    {
        // Width is 78 per column, plus 12.5 per gap, plus 9, and the full header has one more
        // column than the repetition header: for columnCount 2 this gives 78*3 + 12.5*4 + 9 = 293
        // and 78*2 + 12.5*3 + 9 = 202.5.
        HeaderPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(78 * (columnCount + 1) + 12.5f * (columnCount + 2) + 9, 30);
        HeaderRepPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(78 * columnCount + 12.5f * (columnCount + 1) + 9, 30);

        // Both headers are placed 4.5 units left of the given anchors; Vector3 arguments from
        // SetPanel lose their z when converted here.
        HeaderPanel.GetComponent<RectTransform>().anchoredPosition = anchored1 - new Vector2(4.5f, 0);
        HeaderRepPanel.GetComponent<RectTransform>().anchoredPosition = anchored2 - new Vector2(4.5f, 0);
    }

	/***
	  * Cargar el panel con la información correspondiente a el array de ejericicios
	  * con sus respectivas repeticiones, asi como la información correspondiente a las variables.
	 ***/
    public void SetPanel(bool lastRepetition, int idEjercicio)
    {
        // Exercise names and result labels are looked up by position in their semicolon-separated
        // strings, so idEjercicio has to index into the names list.
        string[] nombre = EstadoJuego.estadoJuego.sNombreEjercicios.Split(';');
        title.text = nombre[idEjercicio];
        // Each call instantiates new rows under VariablesPanel or VariablesPanelRep; Decline and
        // Accept destroy the old averaged rows before calling again.
        panels = CreatePanel(idEjercicio, lastRepetition);

        string[] texts = EstadoJuego.estadoJuego.sResultadosEntreEjercicios.Split(';');

        // Cleared so the series names match only the exercise being set up.
        dataSeriesStrings.Clear();

        // Each case fills up to four full headers and three repetition headers and blanks the
        // rest. Entry 33 follows the last value header. Exercises 1, 2 and 4 begin with an empty
        // header over the row-name column.
        switch (idEjercicio)
        {
            case 0:
                headerText[0].text = texts[6];
                headerText[1].text = texts[33];
                headerText[2].text = "";
                headerText[3].text = "";

                headerRepText[0].text = GetFixedMeanString(texts[6]);
                headerRepText[1].text = "";
                headerRepText[2].text = "";

                dataSeriesStrings.Add(GetFixedMeanString(texts[6]));

                SetHeaderProperties(1, new Vector3(-55, -20, 0), new Vector2(-51.49998f, -50));
                break;
            case 1:
                headerText[0].text = "";
                headerText[1].text = texts[7];
                headerText[2].text = texts[33];
                headerText[3].text = "";

                headerRepText[0].text = "";
                headerRepText[1].text = GetFixedMeanString(texts[7]);
                headerRepText[2].text = "";

                // Row names come from entries 15 to 19, which also name the five chart series.
                SetPanelProperties(panels.ToArray(), 15, 5, texts);
                for (int i = 15; i <= 19; i++)
                {
                    dataSeriesStrings.Add(texts[i]);
                }
                SetHeaderProperties(2, new Vector3(-100, -20, 0), new Vector3(-96.74999f, -50, 0));

                break;
            case 2:
                headerText[0].text = "";
                headerText[1].text = texts[8];
                headerText[2].text = texts[9];
                headerText[3].text = texts[33];

                headerRepText[0].text = "";
                headerRepText[1].text = GetFixedMeanString(texts[8]);
                headerRepText[2].text = GetFixedMeanString(texts[9]);

                // Entries 16 to 19 name the four rows and the four series.
                SetPanelProperties(panels.ToArray(), 16, 4, texts);
                for (int i = 16; i <= 19; i++)
                {
                    dataSeriesStrings.Add(texts[i]);
                }
                SetHeaderProperties(3, new Vector3(-155, -20, 0), new Vector3(-142, -50, 0));

                break;
            case 3:
                headerText[0].text = texts[10];
                headerText[1].text = texts[11];
                headerText[2].text = texts[33];
                headerText[3].text = "";

                headerRepText[0].text = GetFixedMeanString(texts[10]);
                headerRepText[1].text = GetFixedMeanString(texts[11]);
                headerRepText[2].text = "";

                // Only the second measure names the series, matching SetGrapgic's use of the
                // second block for exercise 3.
                dataSeriesStrings.Add(GetFixedMeanString(texts[11]));

                SetHeaderProperties(2, new Vector3(-100, -20, 0), new Vector3(-96.74999f, -50, 0));

                break;
            case 4:
                headerText[0].text = "";
                headerText[1].text = texts[12];
                headerText[2].text = texts[33];
                headerText[3].text = "";

                headerRepText[0].text = "";
                headerRepText[1].text = GetFixedMeanString(texts[12]);
                headerRepText[2].text = "";

                // Entries 20 to 23 name the four rows and the four series.
                SetPanelProperties(panels.ToArray(), 20, 4, texts);
                for (int i = 20; i <= 23; i++)
                {
                    dataSeriesStrings.Add(texts[i]);
                }
                SetHeaderProperties(2, new Vector3(-100, -20, 0), new Vector3(-96.74999f, -50, 0));
                break;
            case 5:
                headerText[0].text = texts[13];
                headerText[1].text = texts[14];
                headerText[2].text = texts[33];
                headerText[3].text = "";

                headerRepText[0].text = GetFixedMeanString(texts[13]);
                headerRepText[1].text = GetFixedMeanString(texts[14]);
                headerRepText[2].text = "";
                // The series takes the first measure's name, since SetGrapgic plots the first
                // block for exercise 5.
                dataSeriesStrings.Add(GetFixedMeanString(texts[13]));

                SetHeaderProperties(2, new Vector3(-100, -20, 0), new Vector3(-96.74999f, -50, 0));

                break;
        }

        // t_text receives entries 27, 28 and so on in array order; a null slot is skipped but
        // still advances the index, so later labels keep their entries.
        int indText = 27;
        foreach (Text t in t_text)
        {
            if (t != null)
            {
                t.text = texts[indText];
            }
            indText++;
        }

        // Runs only after panels is assigned, because doneAnyRepetitions sizes its counters from
        // panels.Count.
        CheckNextButton(idEjercicio);

        // false shows averages over stored records; true shows the pending repetition's raw
        // values.
        if (!lastRepetition)
        {
            ActualizarResultados(panels, idEjercicio);
        }
        else
        {
            UpdateLastRep(panels, idEjercicio);
        }

    }

    /// <summary>
    /// Rows per exercise id from 0 to 5; this is also the block size inside each stored result
    /// array.
    /// </summary>
    private int[] numberResults = { 1, 5, 4, 1, 4, 1 };
    private List<string> dataSeriesStrings = new List<string>();

	//Crear el panel con la información correspondiente a el ejericicio dado, asi como la información correspondiente a las variables.
    private List<GameObject> CreatePanel(int idExercise, bool last = false)
    {
        int countRes = numberResults[idExercise];

        List<GameObject> panels = new List<GameObject>();

        for (int j = 0; j < countRes; j++)
        {
            // worldPositionStays false keeps the prefab's local layout under the chosen parent.
            GameObject inst = Instantiate(VariablePanelPrefab, last ? VariablesPanelRep.transform : VariablesPanel.transform, false);
            // Each row sits 30 units below the previous one, relative to the prefab's own y, so
            // row 2 ends 60 units lower.
            inst.transform.localPosition = new Vector3(0, inst.transform.localPosition.y - 30 * j, 0.0f);
            panels.Add(inst);
        }

        return panels;
    }


    //Actualiza el panel con la media de los resultados guardados.
    private void ActualizarResultados(List<GameObject> panels, int idEjercicio)
    {
        Usuario user = EstadoJuego.estadoJuego.getUsuario();
        // Loads every stored record of this exercise for the current user's session.
        List<Ejercicio> ejercicios = EstadoJuego.estadoJuego.acceso.selectEjercicio(user.getSesion(), idEjercicio);

        int countRes = panels.Count;

        // Each result array is laid out in blocks of countRes values: primary, secondary and count
        // blocks for exercises 2, 3 and 5, otherwise primary and count. Offsets i + countRes and i
        // + 2*countRes pick a row's value in the later blocks.
        if (ejercicios.Count > 0)
        {
            //average de los resultados
            float[] average = new float[countRes];
            float[] secondaryValues = new float[countRes];
            int[] numberOfDrops = new int[countRes];

            //sumar los resultados en la media
            foreach (Ejercicio ej in ejercicios)
            {
                for (int i = 0; i < countRes; i++)
                {
                    average[i] += ej.resultados[i];

                    if (idEjercicio == 2 || idEjercicio == 3 || idEjercicio == 5)
                    {
                        secondaryValues[i] += ej.resultados[i + countRes];
                        // Counts are summed across records, not averaged.
                        numberOfDrops[i] += (int)ej.resultados[i + (countRes * 2)];
                    }
                    else
                    {
                        numberOfDrops[i] += (int)ej.resultados[i + countRes];
                    }
                }
            }

            //dividir por la cantidad de resultados para obtener la media
            for (int i = 0; i < average.Length; i++)
            {
                // Example for exercise 0 with two records {2, 3} and {4, 1}: the average is 6/2 =
                // 3 and the count is 3 + 1 = 4.
                average[i] /= ejercicios.Count;

                if (idEjercicio == 2 || idEjercicio == 3 || idEjercicio == 5)
                {
                    secondaryValues[i] /= ejercicios.Count;
                }
            }

            for (int i = 0; i < average.Length; i++)
            {
                string res = average[i].ToString();
                // A row whose summed count is zero shows a dash instead of its average.
                if (numberOfDrops[i] == 0)
                {
                    res = "-";
                }
                // The value column is 1 for exercises 1, 2 and 4, whose column 0 holds the row
                // name, otherwise 0; a secondary value goes one column further right.
                int index = 0;
                if (idEjercicio == 1 || idEjercicio == 2 || idEjercicio == 4)
                {
                    index = 1;
                }
                panels[i].GetComponentsInChildren<TMP_Text>()[index].text = res;

                if (idEjercicio == 2 || idEjercicio == 3 || idEjercicio == 5)
                {
                    res = secondaryValues[i].ToString();
                    if (numberOfDrops[i] == 0)
                    {
                        res = "-";
                    }
                    panels[i].GetComponentsInChildren<TMP_Text>()[1+index].text = res;
                }

                // The count goes in the column right after the values: 1 for exercise 0, 3 for
                // exercise 2 and 2 for the rest.
                switch (idEjercicio)
                {
                    case 0:
                        panels[i].GetComponentsInChildren < TMP_Text>()[1].text = numberOfDrops[i].ToString();
                        break;

                    case 1:
                        panels[i].GetComponentsInChildren < TMP_Text>()[2].text = numberOfDrops[i].ToString();
                        break;

                    case 2:
                        panels[i].GetComponentsInChildren < TMP_Text>()[3].text = numberOfDrops[i].ToString();
                        break;

                    case 3:
                        panels[i].GetComponentsInChildren < TMP_Text>()[2].text = numberOfDrops[i].ToString();
                        break;

                    case 4:
                        panels[i].GetComponentsInChildren < TMP_Text>()[2].text = numberOfDrops[i].ToString();
                        break;

                    case 5:
                        panels[i].GetComponentsInChildren < TMP_Text>()[2].text = numberOfDrops[i].ToString();
                        break;

                    default:
                        break;
                }
            }

            CheckNextButton(idEjercicio);
        }
        else
        {
            // With no records every value cell shows a dash and every count cell shows 0, using
            // the same column layout.
            for (int i = 0; i < countRes; i++)
            {
                int index = 0;

                if (idEjercicio == 1 || idEjercicio == 2 || idEjercicio == 4)
                {
                    index = 1;
                }
                panels[i].GetComponentsInChildren<TMP_Text>()[index].text = "-";

                if (idEjercicio == 2 || idEjercicio == 3 || idEjercicio == 5)
                {
                    panels[i].GetComponentsInChildren<TMP_Text>()[1 + index].text = "-";
                }

                switch (idEjercicio)
                {
                    case 0:
                        panels[i].GetComponentsInChildren<TMP_Text>()[1].text ="0";
                        break;

                    case 1:
                        panels[i].GetComponentsInChildren<TMP_Text>()[2].text ="0";
                        break;

                    case 2:
                        panels[i].GetComponentsInChildren<TMP_Text>()[3].text ="0";
                        break;

                    case 3:
                        panels[i].GetComponentsInChildren<TMP_Text>()[2].text ="0";
                        break;

                    case 4:
                        panels[i].GetComponentsInChildren<TMP_Text>()[2].text ="0";
                        break;

                    case 5:
                        panels[i].GetComponentsInChildren<TMP_Text>()[2].text ="0";
                        break;

                    default:
                        break;
                }
            }
        }
        // The chart is refreshed on both paths; an empty list gives the placeholder chart.
        SetGrapgic(ejercicios);
    }

    /// <summary>
    /// Returns true as soon as any row's count, summed over stored records, is positive; with no
    /// records or all counts zero it returns false. It reads the count block with the same offsets
    /// as ActualizarResultados and needs panels to hold this exercise's rows.
    /// </summary>
    private bool doneAnyRepetitions(int idEjercicio)
    {
        Usuario user = EstadoJuego.estadoJuego.getUsuario();
        List<Ejercicio> ejercicios = EstadoJuego.estadoJuego.acceso.selectEjercicio(user.getSesion(), idEjercicio);

        int countRes = panels.Count;

        int[] numberOfDrops = new int[countRes];

        if (ejercicios.Count > 0)
        {

            //sumar los resultados en la media
            foreach (Ejercicio ej in ejercicios)
            {
                for (int i = 0; i < countRes; i++)
                {
                    if (idEjercicio == 2 || idEjercicio == 3 || idEjercicio == 5)
                    {
                        numberOfDrops[i] += (int)ej.resultados[i + (countRes * 2)];
                    }
                    else
                    {
                        numberOfDrops[i] += (int)ej.resultados[i + countRes];
                    }
                }
            }
        }
        foreach (int v in numberOfDrops)
        {
            if (v > 0)
            {
                return true;
            }
        }

        return false;
    }
    /// <summary>
    /// Fills the repetition rows straight from the pending task's result array, with no averaging
    /// and no count column, using the same column rule as ActualizarResultados, then locks the
    /// scene buttons. GetLastTask(idEjercicio) runs before LastTask is read.
    /// </summary>
    private void UpdateLastRep(List<GameObject> panels, int idEjercicio)
    {
        Usuario user = EstadoJuego.estadoJuego.getUsuario();
        DatosQueGuardar dat = GameObject.Find("Datos").GetComponent<DatosQueGuardar>();
        dat.GetLastTask(idEjercicio);
        for (int i = 0; i < numberResults[idEjercicio]; i++)
        {
            int index = 0;

            if (idEjercicio == 1 || idEjercicio == 2 || idEjercicio == 4)
            {
                index = 1;
            }
            panels[i].GetComponentsInChildren<TMP_Text>()[index].text = dat.LastTask.resultados[i].ToString();

            if (idEjercicio == 2 || idEjercicio == 3 || idEjercicio == 5)
            {
                panels[i].GetComponentsInChildren<TMP_Text>()[1 + index].text = dat.LastTask.resultados[i + numberResults[idEjercicio]].ToString();

            }
        }
        
        ToggleButtons(false);
    }

    private void ToggleButtons(bool t)
    {
        foreach (Button b in sceneButtons)
        {
            b.interactable = t;
        }
    }

    /// <summary>
    /// Advances the exercise counter on the object named ControlEjercicios.
    /// </summary>
    public void Skip()
    {
        GameObject.Find("ControlEjercicios").GetComponent<ControlEjercicios>().juegoActual++;
    }

    /// <summary>
    /// Clears the pending repetition and deletes every stored record of this exercise for the
    /// current session.
    /// </summary>
    public void DeleteData()
    {
        GameObject.Find("Datos").GetComponent<DatosQueGuardar>().LastTask = null;
        Usuario user = EstadoJuego.estadoJuego.getUsuario();
        EstadoJuego.estadoJuego.acceso.deleteEjercicios(user.getSesion(), idEjercicio);
    }

    /// <summary>
    /// Discards the pending repetition. It re-enables the buttons, destroys the averaged rows,
    /// clears LastTask, hides the repetition container and rebuilds the averaged view with the
    /// chart shown again.
    /// </summary>
    public void Decline()
    {
        ToggleButtons(true);
        CheckNextButton(idEjercicio);
        // Destroy takes effect at the end of the frame, so childCount and GetChild stay stable
        // while this loop runs.
        for (int i = 0; i < VariablesPanel.transform.childCount; i++)
        {
            Destroy(VariablesPanel.transform.GetChild(i).gameObject);
        }
        GameObject.Find("Datos").GetComponent<DatosQueGuardar>().LastTask = null;
        LastRepParent.SetActive(false);
        SetPanel(false, idEjercicio);
        chart.SetActive(true);
    }

    /// <summary>
    /// Same rebuild as Decline, except that SaveGame is called while LastTask is still set and
    /// before it is cleared.
    /// </summary>
    public void Accept()
    {
        ToggleButtons(true);
        CheckNextButton(idEjercicio);
        for (int i = 0; i < VariablesPanel.transform.childCount; i++)
        {
            Destroy(VariablesPanel.transform.GetChild(i).gameObject);
        }
        GameObject.Find("ControlEjercicios").GetComponent<ControlEjercicios>().SaveGame();
        GameObject.Find("Datos").GetComponent<DatosQueGuardar>().LastTask = null;
        LastRepParent.SetActive(false);
        SetPanel(false, idEjercicio);
        chart.SetActive(true);
    }

}
