// Stand-in for the remote PHP server that EstadoJuego.connectBBDD posts to, which is not in the
// repository: it listens on this machine, answers a POST to any <name>.php with "1", and prints the
// fields it got.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public static class PhpServer
{
    public static void Main(string[] args)
    {
        string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:8080/";
        Start(prefix);
        Console.WriteLine("Listening on " + prefix);
        Thread.Sleep(Timeout.Infinite);
    }

    public static HttpListener Start(string prefix)
    {
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add(prefix);
        listener.Start();
        Task.Run(() =>
        {
            while (listener.IsListening)
            {
                try
                {
                    Answer(listener.GetContext());
                }
                catch (Exception)
                {
                    return;
                }
            }
        });
        return listener;
    }

    static void Answer(HttpListenerContext context)
    {
        string path = context.Request.Url.AbsolutePath;
        string body = new StreamReader(context.Request.InputStream).ReadToEnd();
        bool php = context.Request.HttpMethod == "POST" && path.EndsWith(".php");
        StringBuilder fields = new StringBuilder(context.Request.HttpMethod + " " + path);
        foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            string[] kv = pair.Split('=');
            fields.Append("\n  " + WebUtility.UrlDecode(kv[0]) + " = " + (kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : ""));
        }
        Console.WriteLine(fields);
        byte[] answer = Encoding.UTF8.GetBytes(php ? "1" : "");
        context.Response.StatusCode = php ? 200 : 404;
        context.Response.OutputStream.Write(answer, 0, answer.Length);
        context.Response.Close();
    }
}
