using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.IO;

public class ScreenSizeEdit : MonoBehaviour
{

    public List<string> SupportedSizes; //-> creamos una lista de strings para guardar los tamaños de pantalla.
    private float dpi;
    public RectTransform ScreenSizeHolder;
    public GameObject ScreenSizeButton;
    public GameObject Holder;
    public GameObject BottonSetting;

    void Start()
    {
        BottonSetting.transform.parent.gameObject.SetActive(true); //-> al principio el "holder de settings" esta desactivado
        // Lee el txt de los tamaños soportados.
        readTextFile(Application.streamingAssetsPath + "/" + "SupportedSizes.txt"); //-> Aqui se incluye el informacion del txt

        // Assumed diagonal in inches used until a size is picked; the same formula as GetDpi, so a
        // 1920x1080 display gives about 2203 px diagonal, 163 per inch, stored as about 81.6.
        float D = 13.5F;

        float diagonal = Mathf.Sqrt(Mathf.Pow(Display.main.systemWidth, 2) + Mathf.Pow(Display.main.systemHeight, 2));


        float ppp = diagonal / D;
        dpi = ppp * 0.5F;

        // Only writes the default when no value is stored yet, so a size picked earlier survives
        // restarts.
        if (PlayerPrefs.GetFloat("dpi") == 0)
        {
            PlayerPrefs.SetFloat("dpi", dpi);
        }


        // Forces full-screen 1620x1080 after the default is computed from the native display size,
        // so the stored value is based on the native size, not this resolution.
        Screen.SetResolution(1620, 1080, true);

    }



    /// <summary>
    /// Each line of the file becomes one button; blank lines are added too, and a missing file
    /// throws before any button is built.
    /// </summary>
    private void readTextFile(string file_path) // metodo que lee el txt de los tamaños 
    {
        StreamReader inp_stm = new StreamReader(file_path); //-> inicializamos el "lector" y le damos la ruta del txt

        //// bucle while: mientras que el lector no encuentre el final del txt, lee la seguente linea del txt y la aniade en la coleccion que hemos creado antes.
        while (!inp_stm.EndOfStream)
        {
            string inp_align = inp_stm.ReadLine();
            SupportedSizes.Add(inp_align); //Añadimos las lineas del txt a la collection 
        }
        inp_stm.Close();

        SetButtons();
    }

    public void GetDpi(Text f)
    {
        // The button label carries a trailing inch mark added in SetButtons, so it is stripped
        // before parsing; the file's sizes use a point as decimal separator, whatever the device
        // locale, and a label that is not a number throws.
        float D = float.Parse(f.text.Replace("\"", ""), System.Globalization.CultureInfo.InvariantCulture);
        // Uses the last entry of Screen.resolutions as the native size, which assumes that list
        // ends with the largest mode and is not empty.
        float width = Screen.resolutions[Screen.resolutions.Length - 1].width;
        float heigth = Screen.resolutions[Screen.resolutions.Length - 1].height;

        float diagonal = Mathf.Sqrt(Mathf.Pow(width, 2) + Mathf.Pow(heigth, 2));

        float ppp = diagonal / D;
        dpi = ppp * 0.5F;
        PlayerPrefs.SetFloat("dpi", dpi);
    }

    private void SetButtons()
    {
        for (int i = 0; i < SupportedSizes.Count; i++)
        {
            var newScreenSize = Instantiate(ScreenSizeButton, ScreenSizeHolder.transform);
            // The lambda captures the per-iteration newScreenSize, so each button reads its own
            // label, not the loop index.
            newScreenSize.GetComponent<Button>().onClick.AddListener(() => { GetDpi(newScreenSize.GetComponentInChildren<Text>()); });
            newScreenSize.GetComponent<Button>().onClick.AddListener(() => { Holder.SetActive(false); });
            newScreenSize.GetComponentInChildren<Text>().text = SupportedSizes[i] + "\"";
        }
    }



}
