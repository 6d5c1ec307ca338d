/*
 * Tests ScreenSizeEdit, which lists one button per line of SupportedSizes.txt and stores in
 * PlayerPrefs a dpi for the size picked, and SetResolution, which applies the width and height
 * held in EstadoJuego.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreenSizeTests
{
    // The sizes panel as the login scene holds it (see example/Start.cs), shown.
    ScreenSizeEdit Sizes()
    {
        GameObject settings = Scene.Object("Settings");
        settings.SetActive(false);
        GameObject sizes = Scene.Object("Sizes");
        GameObject prefab = Host.Prefab(new GameObject("ScreenSizeButton"));
        prefab.AddComponent<Button>();
        Scene.Add<Text>("Text", prefab);
        ScreenSizeEdit edit = Scene.Add<ScreenSizeEdit>("Canvas");
        edit.SupportedSizes = new System.Collections.Generic.List<string>();
        edit.ScreenSizeHolder = Scene.Object("Content", sizes).GetComponent<RectTransform>();
        edit.ScreenSizeButton = prefab;
        edit.Holder = sizes;
        edit.BottonSetting = Scene.Add<Button>("BottonSetting", settings).gameObject;
        return edit;
    }

    static double Dpi(float inches)
    {
        // Half of the 1920 × 1080 pixel diagonal divided by the size in inches: 2202.9 / 13.5 ×
        // 0.5 ≈ 81.6.
        return Math.Sqrt(1920.0 * 1920 + 1080.0 * 1080) / inches * 0.5;
    }

    [Fact]
    public void OneButtonPerSizeAndPickingOneStoresItsDpi()
    {
        Scene.New();
        CultureInfo.CurrentCulture = new CultureInfo("es-ES");   // a device whose decimal separator is a comma
        ScreenSizeEdit edit = Sizes();
        Scene.Frames(1);
        Assert.True(edit.BottonSetting.transform.parent.gameObject.activeSelf);
        // With no size stored yet, the first start uses 13.5 inches.
        Assert.Equal(Dpi(13.5f), PlayerPrefs.GetFloat("dpi"), 2);
        Assert.Equal(1620, Screen.width);

        string[] lines = File.ReadAllLines(Application.streamingAssetsPath + "/SupportedSizes.txt");
        Button[] buttons = edit.ScreenSizeHolder.gameObject.GetComponentsInChildren<Button>();
        // Each button's label is its line followed by an inch mark, in file order.
        Assert.Equal(lines.Select(l => l + "\""), buttons.Select(b => b.GetComponentInChildren<Text>().text));

        Scene.Click(buttons[Array.IndexOf(lines, "13.3")]);
        Assert.Equal(Dpi(13.3f), PlayerPrefs.GetFloat("dpi"), 2);
        // Picking a size also hides the list.
        Assert.False(edit.Holder.activeSelf);

        // A later start keeps the size picked.
        Sizes();
        Scene.Frames(1);
        // The value would be about 81.6 if this start had fallen back to 13.5; about 82.8 shows
        // the stored 13.3 was read.
        Assert.Equal(Dpi(13.3f), PlayerPrefs.GetFloat("dpi"), 2);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void SetResolutionAppliesTheStoredSize()
    {
        Scene.New();
        EstadoJuego estado = Scene.State();
        estado.width = 1280;
        estado.height = 800;
        // SetResolution applies, within one frame, the width and height set on EstadoJuego above.
        Scene.Add<SetResolution>("SetResolution");
        Scene.Frames(1);
        Assert.Equal(1280, Screen.width);
        Assert.Equal(800, Screen.height);
        Assert.Empty(Host.errors);
    }
}
