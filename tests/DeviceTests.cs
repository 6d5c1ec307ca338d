// Jobs 18-21: remote sync, on-screen keyboard, links in texts, sound and animations.
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Exercises connectBBDD, OpenMobileKeyboard, OpenHyperlinks, Music and Gif against a loopback HTTP
/// server, child processes read from /proc, and the host's mouse and frame clock.
/// </summary>
public class DeviceTests
{
    static string FreeAddress()
    {
        // Port 0 lets the system pick a free loopback port; the listener is stopped at once so the
        // caller can bind that port itself or leave it unused.
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return "http://127.0.0.1:" + port + "/";
    }

    // connectBBDD run by the host's frames until its callback answers; what it printed goes to log.
    static bool? Sync(string servidor, out string log)
    {
        EstadoJuego estado = Scene.State();
        estado.servidor = servidor;
        bool? answer = null;
        log = Scene.Printed(() =>
        {
            estado.StartCoroutine(estado.connectBBDD("sesion", new ArrayList { "nombre", "dedos" },
                new ArrayList { "Ana Ruiz", 5 }, ok => answer = ok));
            // Each round sleeps 10 ms of real time so the loopback request can progress, then runs
            // one frame to advance the coroutine; after 300 rounds without an answer, null is
            // returned.
            for (int i = 0; i < 300 && answer == null; i++)
            {
                Thread.Sleep(10);
                Host.Frame(0.1f);
            }
        });
        return answer;
    }

    [Fact]
    public void ConnectBBDDPostsTheFieldsToTheServerAndTheCallbackGetsTrue()
    {
        Scene.New();
        string address = FreeAddress();
        HttpListener server = PhpServer.Start(address);
        try
        {
            // Assert.True on the nullable result fails on null as well as on false, so a callback
            // that never came is caught too.
            Assert.True(Sync(address, out string log));
            // The path is the table name with .php appended to the server address, and the fields
            // appear in the order they were passed.
            Assert.Contains("POST /sesion.php\n  nombre = Ana Ruiz\n  dedos = 5\n", log);
        }
        finally { server.Stop(); }
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void ConnectBBDDCallbackGetsFalseAndWarnsWhenNoServerListensOrItRefuses()
    {
        Scene.New();
        string address = FreeAddress();
        // Nothing listens on the freed port, so the request fails and a warning is printed.
        Assert.False(Sync(address, out string log));
        Assert.Contains("Warning: ", log);

        // A server that answers with anything but the success codes.
        Scene.New();
        HttpListener server = new HttpListener();
        server.Prefixes.Add(address);
        server.Start();
        // Only one request is accepted, and its whole body is the single byte "0", which
        // connectBBDD must report as false.
        server.BeginGetContext(request =>
        {
            HttpListenerResponse answer = server.EndGetContext(request).Response;
            answer.OutputStream.Write(new byte[] { (byte)'0' }, 0, 1);
            answer.Close();
        }, null);
        try
        {
            Assert.False(Sync(address, out log));
        }
        finally { server.Stop(); }
    }

    // The living osk.exe processes (the stand-in execs sleep) that this process started.
    static Process[] Keyboards()
    {
        return Process.GetProcesses().Where(p =>
        {
            // A process can exit between listing and reading its stat file; the IOException then
            // counts it as not running.
            try
            {   // "/proc/<id>/stat" is "id (name) state parent ..."
                // Splitting on spaces holds here because neither name contains one; the name is
                // field 1, with its parentheses.
                string[] stat = File.ReadAllText("/proc/" + p.Id + "/stat").Split(' ');
                // A zombie (state Z) has exited but is not yet reaped, so it is not counted; field
                // 3, the parent id, must be this process.
                return (stat[1] == "(sleep)" || stat[1] == "(osk.exe)") && stat[2] != "Z"
                    && stat[3] == System.Environment.ProcessId.ToString();
            }
            catch (IOException) { return false; }
        }).ToArray();
    }

    static void Keyboards(int n)
    {
        int count = -1;
        // Processes start and end asynchronously, so the count is polled up to 100 times 20 ms
        // apart, about 2 s, before asserting.
        for (int i = 0; i < 100 && count != n; i++, Thread.Sleep(20))
            count = Keyboards().Length;
        Assert.Equal(n, count);
    }

    [Fact]
    public void TheKeyboardRunsOnceWhileTheFieldHasFocusAndEndsOnBlurReturnOrDestroy()
    {
        Scene.New();
        string path = System.Environment.GetEnvironmentVariable("PATH");
        string stubs = Directory.GetParent(Application.dataPath.TrimEnd('/')).FullName + "/stubs";
        // Putting the stubs folder first on PATH makes the keyboard launch find its executable
        // there.
        System.Environment.SetEnvironmentVariable("PATH", stubs + ":" + path);
        try
        {
            InputField field = Scene.Add<InputField>("Nombre");
            field.gameObject.AddComponent<OpenMobileKeyboard>();
            Scene.Frames(2);
            Keyboards(0);
            field.isFocused = true;
            Scene.Frames(3);
            Keyboards(1);
            field.isFocused = false;
            Scene.Frames(1);
            Keyboards(0);
            field.isFocused = true;
            Scene.Frames(2);
            Keyboards(1);
            // Return ends the keyboard, but the field is still focused, so one frame later a new
            // one is started.
            Host.Key(KeyCode.Return);
            Scene.Frames(1);
            Keyboards(0);
            Scene.Frames(1);
            Keyboards(1);
            // Destroying the field's object ends its keyboard as well.
            GameObject.Destroy(field.gameObject);
            Scene.Frames(1);
            Keyboards(0);
            Assert.Empty(Host.errors);
        }
        finally
        {
            // PATH is restored and any keyboard still running is killed even when an assertion
            // failed.
            System.Environment.SetEnvironmentVariable("PATH", path);
            foreach (Process p in Keyboards())
                p.Kill();
        }
    }

    [Fact]
    public void AClickOnALinkOpensItsUrlAndAClickOffTheLinksOpensNothing()
    {
        Scene.New();
        OpenHyperlinks links = Scene.Add<OpenHyperlinks>("Creditos");
        TextMeshProUGUI text = links.GetComponent<TextMeshProUGUI>();
        // 13 visible characters, 10 px each, from x = 535: "ab" at 575-595, "cd" at 645-665.
        text.text = "See <link=\"https://a.example\">ab</link> and <link=\"https://b.example\">cd</link>";
        text.rectTransform.sizeDelta = new Vector2(130, 20);
        text.transform.position = new Vector3(600, 400, 0);
        string log = Scene.Printed(() =>
        {
            // 650 falls in "cd", 590 in "ab" and 620 on the n of "and" (the ninth character, 615
            // to 625), so only two URLs are printed, in click order; y = 405 lies within the
            // text's 390 to 410.
            foreach (float x in new[] { 650f, 590f, 620f })
            {
                Host.Mouse(new Vector2(x, 405), true);
                links.OnPointerClick(new PointerEventData());
            }
        });
        Assert.Equal("OpenURL https://b.example\nOpenURL https://a.example\n", log);
    }

    [Fact]
    public void ReproducirPlaysTheSoundAndGifCyclesItsSpritesOrRotatesWithout()
    {
        Scene.New();
        AudioSource sound = Scene.Add<AudioSource>("Musica");
        sound.gameObject.AddComponent<Music>().Reproducir();
        Assert.True(sound.isPlaying);

        Image image = Scene.Add<Image>("Animacion");
        Sprite[] sprites = { new Sprite(), new Sprite(), new Sprite() };
        Gif gif = image.gameObject.AddComponent<Gif>();
        gif.textures = sprites;
        gif.duration = 0.5f;
        Gif spinner = Scene.Add<Gif>("Cargando");
        spinner.textures = new Sprite[0];
        spinner.duration = 90;
        float angle = 0;
        for (int i = 0; i < 8; i++)
        {
            Host.Frame(0.25f);
            // i / 2 % 3 moves to the next sprite every two 0.25 s frames, that is every 0.5 s
            // duration, and wraps after the third: frames 0-1 give sprite 0, 2-3 sprite 1, 4-5
            // sprite 2, 6-7 sprite 0 again.
            Assert.Same(sprites[i / 2 % 3], image.sprite);
            Quaternion r = spinner.transform.rotation;
            // A rotation about z alone is the quaternion (0, 0, sin θ/2, cos θ/2), so 2·atan2(z,
            // w) gives θ back in degrees.
            float now = 2 * (float)System.Math.Atan2(r.z, r.w) * Mathf.Rad2Deg;
            if (i > 0)
                Assert.Equal(angle + 22.5f, now, 2);
            angle = now;
        }
        Assert.Empty(Host.errors);
    }
}
