/*
 * Checks Slogin's first screen and the settings EstadoJuego stores across restarts.
 * Application.Quit followed by a frame ends the run, and Host.Reset starts a new one on the same
 * persistent data. That is how the stored language and the rebuild of a database from another
 * version are tested.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LoginTests
{
    Slogin Login()
    {
        Scene.State();
        Slogin slogin = Scene.Add<Slogin>("Slogin");
        slogin.tTextos = Scene.Texts(6);
        slogin.sizes = Scene.Object("Sizes");
        slogin.sizes.SetActive(false);
        return slogin;
    }

    [Fact]
    public void StartShowsTheSystemLanguageAndTheButtonsSwitchAndStoreIt()
    {
        Scene.New();
        // Set before Login so that Start takes Spanish from the system culture.
        CultureInfo.CurrentUICulture = new CultureInfo("es-ES");
        Slogin slogin = Login();
        Scene.Frames(1);
        Assert.Equal("Valoración de la mano", slogin.tTextos[0].text);
        Assert.Equal("Salir", slogin.tTextos[4].text);

        slogin.Ingles();
        Assert.Equal("Hand Assessment", slogin.tTextos[0].text);
        Assert.Equal("Quit", slogin.tTextos[4].text);
        // English is stored as 0 and Spanish as 1.
        Assert.Equal(0, EstadoJuego.estadoJuego.acceso.readLenguage());
        slogin.Castellano();
        Assert.Equal(1, EstadoJuego.estadoJuego.acceso.readLenguage());

        slogin.toggleSizes();
        Assert.True(slogin.sizes.activeSelf);
        Assert.Equal("OpenURL http://www.grupo-rehab.example\n", Scene.Printed(slogin.Logo));
        slogin.bSbuscarUsuario();
        Scene.Frames(1);
        Assert.Equal("S2buscarUsuario", SceneManager.GetActiveScene().name);
        // Unity's == reports a destroyed object as null, so this shows the login object went away
        // with its scene.
        Assert.True(slogin == null);

        Application.Quit();
        // After Quit the next frame reports the run ended, and the database file remains in
        // persistentDataPath.
        Assert.False(Host.Frame(0.1f));
        Assert.True(File.Exists(Application.persistentDataPath + "/valoracionManos.db"));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void ARestartRestoresTheStoredLanguage()
    {
        Scene.New();
        Scene.State().setLenguage(1);
        Application.Quit();
        Host.Frame(0.1f);
        Host.Reset();

        EstadoJuego estado = Scene.State(-1);
        Assert.Equal(1, estado.leng);
        Assert.StartsWith("Pacientes;", estado.sLogin);
    }

    [Fact]
    public void ADatabaseOfAnotherVersionIsBuiltAgainOnTheNextStart()
    {
        Scene.New();
        EstadoJuego estado = Scene.State(1);
        Scene.Patient("Ana");
        IDbCommand cmd = Scene.Field<IDbConnection>("dbconn").CreateCommand();
        // Changing the stored version makes the next start treat the file as another version's
        // database.
        cmd.CommandText = "update Ajustes set version = 1";
        cmd.ExecuteNonQuery();
        Application.Quit();
        Host.Frame(0.1f);
        Host.Reset();

        estado = Scene.State(-1);
        // Rebuilt from scratch: the language is back to 0, no patients remain, and ids start again
        // at 1.
        Assert.Equal(0, estado.acceso.readLenguage());
        Assert.Empty(estado.acceso.listarUsuarios());
        Assert.Equal(1, Scene.Patient("Eva").getId());
    }
}
