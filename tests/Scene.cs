// Builds, for the tests, the objects that a scene would hold, wired as the scene would wire them, and
// plays the host's part through the engine stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Scene
{
    /// <summary>What the host builds when a scene of that name loads.</summary>
    public static Dictionary<string, Action> builders = new Dictionary<string, Action>();

    static Scene()
    {
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            Action build;
            if (builders.TryGetValue(scene.name, out build))
                build();
        };
    }

    /// <summary>An empty engine, a new data folder and no scene builders.</summary>
    public static void New()
    {
        Host.Reset();
        builders.Clear();
        Host.SetDataPath(Path.Combine(Path.GetTempPath(), "hands-" + Guid.NewGuid().ToString("N")));
        Host.SetScreen(1920, 1080);
        Host.SetDisplay(1920, 1080);
    }

    /// <summary>EstadoJuego with the languages file, as the login scene holds it, in that language (-1: the
    /// stored one).</summary>
    public static EstadoJuego State(int language = 0)
    {
        GameObject go = new GameObject("EstadoJuego");
        go.SetActive(false);
        EstadoJuego estado = go.AddComponent<EstadoJuego>();
        estado.dictionary = new TextAsset(File.ReadAllText(Application.dataPath + "/Idiomas.xml"));
        go.SetActive(true);
        if (language >= 0)
            estado.setLenguage(language);
        return estado;
    }

    /// <summary>A stored patient, made the current user.</summary>
    public static Usuario Patient(string nombre)
    {
        Usuario usuario = new Usuario(-1, nombre, 1, "", "", "1", "2", "1990");
        usuario.CrearUserBBDD(EstadoJuego.estadoJuego.acceso);
        EstadoJuego.estadoJuego.setUsuario(usuario);
        return usuario;
    }

    public static GameObject Object(string name, GameObject parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent.transform, false);
        return go;
    }

    public static T Add<T>(string name, GameObject parent = null) where T : Component
    {
        return Object(name, parent).AddComponent<T>();
    }

    public static Text[] Texts(int count, GameObject parent = null)
    {
        Text[] texts = new Text[count];
        for (int i = 0; i < count; i++)
            texts[i] = Add<Text>("Text" + i, parent);
        return texts;
    }

    public static void Frames(int count, float deltaTime = 0.1f)
    {
        for (int i = 0; i < count; i++)
            Host.Frame(deltaTime);
    }

    public static Touch Finger(float x, float y, TouchPhase phase = TouchPhase.Began, int id = 0)
    {
        return new Touch { fingerId = id, position = new Vector2(x, y), phase = phase };
    }

    /// <summary>The scene's links for the script's Text, GameObject and RectTransform fields: a new Text,
    /// a new hidden object, a 1920x1080 canvas.</summary>
    public static T Wire<T>(T c) where T : Component
    {
        foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
        {
            if (f.FieldType == typeof(Text))
                f.SetValue(c, Add<Text>(f.Name));
            else if (f.FieldType == typeof(GameObject))
            {
                GameObject go = Object(f.Name);
                go.SetActive(false);
                f.SetValue(c, go);
            }
            else if (f.FieldType == typeof(RectTransform))
            {
                RectTransform rt = (RectTransform)Object(f.Name).transform;
                rt.sizeDelta = new Vector2(1920, 1080);
                f.SetValue(c, rt);
            }
        }
        return c;
    }

    /// <summary>A click on the button, as the host's event system would give it.</summary>
    public static void Click(Button button)
    {
        Assert.True(button.interactable && button.gameObject.activeInHierarchy, button.name + " can't be clicked");
        button.onClick.Invoke();
    }

    /// <summary>What the action prints on the console.</summary>
    public static string Printed(Action act)
    {
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try { act(); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    /// <summary>The current AccessBBDD's own connection and last command.</summary>
    public static T Field<T>(string name)
    {
        return (T)typeof(AccessBBDD).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(EstadoJuego.estadoJuego.acceso);
    }

    public static DatosQueGuardar Datos()
    {
        return GameObject.Find("Datos").GetComponent<DatosQueGuardar>();
    }
}
