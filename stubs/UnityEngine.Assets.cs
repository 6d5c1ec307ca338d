// Stand-in for the Unity engine: assets, camera, renderers, colliders, sound, screenshots and WWW, with
// only the members that the scripts in src/ use. Nothing is rendered, simulated or played: each keeps
// what is set on it.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        // Reads the width and height of a PNG or a JPEG.
        public bool LoadImage(byte[] data)
        {
            // Only the width and height are read and no pixels are kept, unlike Unity, which
            // decodes the whole image into the texture.
            if (data.Length > 24 && data[0] == 0x89 && data[1] == 'P')
            {
                width = Big(data, 16) << 16 | Big(data, 18);
                height = Big(data, 20) << 16 | Big(data, 22);
                return true;
            }
            for (int i = 2; data.Length > 1 && data[0] == 0xFF && data[1] == 0xD8 && i + 9 < data.Length; i += 2 + Big(data, i + 2))
            {
                int marker = data[i + 1];
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    height = Big(data, i + 5);
                    width = Big(data, i + 7);
                    return true;
                }
            }
            return false;
        }

        static int Big(byte[] d, int i)
        {
            return d[i] << 8 | d[i + 1];
        }
    }

    public class Canvas : Behaviour
    {
    }

    public class Camera : Behaviour
    {
        // The active camera tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Host.objects)
                {
                    if (!go.destroyed && go.activeInHierarchy && go.tag == "MainCamera" && go.GetComponent<Camera>() != null)
                        return go.GetComponent<Camera>();
                }
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // Only the camera's position is added, unlike Unity, which projects the point through
            // the camera's view and depth.
            return position + transform.position;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return position - transform.position;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class LineRenderer : Renderer
    {
        public float startWidth, endWidth;
        Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }

        public void SetPositions(Vector3[] positions)
        {
            Array.Copy(positions, this.positions, Math.Min(positions.Length, this.positions.Length));
        }

        public void SetWidth(float start, float end)
        {
            startWidth = start;
            endWidth = end;
        }

        public void SetVertexCount(int count)
        {
            Array.Resize(ref positions, count);
        }
    }

    public class Collider : Component
    {
    }

    public class BoxCollider : Collider
    {
        public Vector3 size;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            // isPlaying stays true from here on, unlike Unity, where it turns false once the clip
            // has finished playing.
            isPlaying = true;
        }
    }

    public static class ScreenCapture
    {
        // Writes a blank white PNG of the screen's size.
        public static void CaptureScreenshot(string filename)
        {
            int w = Screen.width, h = Screen.height;
            MemoryStream raw = new MemoryStream();
            using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Fastest, true))
            {
                byte[] row = new byte[1 + w * 3];
                for (int i = 1; i < row.Length; i++)
                    row[i] = 255;
                for (int y = 0; y < h; y++)
                    z.Write(row, 0, row.Length);
            }
            using (FileStream f = File.Create(filename))
            {
                f.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
                Chunk(f, "IHDR", new byte[] { (byte)(w >> 24), (byte)(w >> 16), (byte)(w >> 8), (byte)w, (byte)(h >> 24), (byte)(h >> 16), (byte)(h >> 8), (byte)h, 8, 2, 0, 0, 0 });
                Chunk(f, "IDAT", raw.ToArray());
                Chunk(f, "IEND", new byte[0]);
            }
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] body = new byte[4 + data.Length];
            for (int i = 0; i < 4; i++)
                body[i] = (byte)type[i];
            data.CopyTo(body, 4);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            crc = ~crc;
            int n = data.Length;
            s.Write(new byte[] { (byte)(n >> 24), (byte)(n >> 16), (byte)(n >> 8), (byte)n }, 0, 4);
            s.Write(body, 0, body.Length);
            s.Write(new byte[] { (byte)(crc >> 24), (byte)(crc >> 16), (byte)(crc >> 8), (byte)crc }, 0, 4);
        }
    }

    public class WWWForm
    {
        internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }
    }

    // A real HTTP POST of the form's fields.
    public class WWW
    {
        static HttpClient client = new HttpClient();
        volatile bool done;

        public WWW(string url, WWWForm form)
        {
            Post(url, form);
        }

        async void Post(string url, WWWForm form)
        {
            try
            {
                HttpResponseMessage response = await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
                text = await response.Content.ReadAsStringAsync();
                if (!response.IsSuccessStatusCode)
                    error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            done = true;
        }

        public bool isDone
        {
            get { return done; }
        }

        public string error { get; private set; }
        public string text { get; private set; }

        public float progress
        {
            // Progress jumps from 0 to 1, unlike Unity, which reports the fraction downloaded so
            // far.
            get { return done ? 1 : 0; }
        }
    }
}
