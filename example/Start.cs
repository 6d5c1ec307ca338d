// The start: in Unity the engine loads scene S1login and runs its objects. Scenes are not written and
// Unity is not here, so this builds the login scene's objects with the real classes, runs the engine
// stand-in's frames for a moment, prints the texts that the screen shows (as the renderer would), and
// quits. Usage: Start [data folder]
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Start
{
    static GameObject canvas;
    static Slogin slogin;

    public static void Main(string[] args)
    {
        Host.SetDataPath(args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "data"));
        SceneManager.sceneLoaded += (scene, mode) => BuildLogin();
        SceneManager.LoadScene("S1login");
        Host.Run(1f, 0.1f);
        Print("Login screen");

        // A click on the screen size button.
        slogin.toggleSizes();
        Host.Run(0.2f, 0.1f);
        Print("Screen sizes");

        Application.Quit();
        Host.Frame(0.1f);
    }

    static void BuildLogin()
    {
        GameObject estado = new GameObject("EstadoJuego");
        estado.SetActive(false);
        estado.AddComponent<EstadoJuego>().dictionary = new TextAsset(File.ReadAllText(Application.dataPath + "/Idiomas.xml"));
        estado.SetActive(true);

        canvas = new GameObject("Canvas");
        canvas.AddComponent<Canvas>();
        Text[] texts = new Text[6];
        for (int i = 0; i < texts.Length; i++)
            texts[i] = Child(canvas, "Text" + i).AddComponent<Text>();

        // The size button sits in a holder that ScreenSizeEdit switches on; the panel starts hidden.
        GameObject settings = Child(canvas, "Settings");
        settings.SetActive(false);
        GameObject sizeButton = Child(settings, "BottonSetting");
        sizeButton.AddComponent<Button>();
        texts[5].transform.SetParent(sizeButton.transform);
        GameObject sizes = Child(canvas, "Sizes");
        sizes.SetActive(false);

        GameObject prefab = Host.Prefab(new GameObject("ScreenSizeButton"));
        prefab.AddComponent<Button>();
        Child(prefab, "Text").AddComponent<Text>();

        ScreenSizeEdit edit = canvas.AddComponent<ScreenSizeEdit>();
        edit.SupportedSizes = new System.Collections.Generic.List<string>();
        edit.ScreenSizeHolder = Child(sizes, "Content").GetComponent<RectTransform>();
        edit.ScreenSizeButton = prefab;
        edit.Holder = sizes;
        edit.BottonSetting = sizeButton;

        slogin = canvas.AddComponent<Slogin>();
        slogin.tTextos = texts;
        slogin.sizes = sizes;
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    static void Print(string screen)
    {
        Console.WriteLine("== " + screen + " ==");
        foreach (Text t in canvas.GetComponentsInChildren<Text>())
            Console.WriteLine(t.text);
    }
}
