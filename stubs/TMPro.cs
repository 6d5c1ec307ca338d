// Stand-in for TextMeshPro (TMPro), with only the members that the scripts in src/ use. Nothing is
// drawn: a text is taken as laid on one line across its rect, each visible character as wide as the
// others, which is enough to find the <link="id">...</link> under a point.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public enum TextAlignmentOptions
    {
        Left = 513
    }

    public enum FontStyles
    {
        Normal = 0
    }

    public struct TMP_LinkInfo
    {
        internal string id;
        internal int firstCharacterIndex;
        internal int characterCount;

        public string GetLinkID()
        {
            return id;
        }
    }

    public class TMP_TextInfo
    {
        public TMP_LinkInfo[] linkInfo;
        public int characterCount;
    }

    public class TMP_Text : Graphic
    {
        public string text = "";
        public TextAlignmentOptions alignment;
        public FontStyles fontStyle;

        // The links and visible characters of the current text; tags are not visible.
        public TMP_TextInfo textInfo
        {
            get
            {
                List<TMP_LinkInfo> links = new List<TMP_LinkInfo>();
                int visible = 0;
                for (int i = 0; i < text.Length; i++)
                {
                    int end = text[i] == '<' ? text.IndexOf('>', i) : -1;
                    if (end < 0)
                    {
                        visible++;
                        continue;
                    }
                    string tag = text.Substring(i + 1, end - i - 1);
                    if (tag.StartsWith("link="))
                        links.Add(new TMP_LinkInfo { id = tag.Substring(5).Trim('"'), firstCharacterIndex = visible });
                    else if (tag == "/link" && links.Count > 0)
                    {
                        TMP_LinkInfo last = links[links.Count - 1];
                        last.characterCount = visible - last.firstCharacterIndex;
                        links[links.Count - 1] = last;
                    }
                    i = end;
                }
                return new TMP_TextInfo { linkInfo = links.ToArray(), characterCount = visible };
            }
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public static class TMP_TextUtilities
    {
        // The index of the link under the point, or -1; with no camera the rect is in screen pixels.
        public static int FindIntersectingLink(TMP_Text text, Vector3 position, Camera camera)
        {
            TMP_TextInfo info = text.textInfo;
            Rect rect = text.rectTransform.rect;
            Vector3 centre = text.transform.position;
            float x = position.x - (centre.x + rect.x);
            float y = position.y - (centre.y + rect.y);
            if (info.characterCount == 0 || x < 0 || x >= rect.width || y < 0 || y >= rect.height)
                return -1;
            int character = (int)(x / (rect.width / info.characterCount));
            for (int i = 0; i < info.linkInfo.Length; i++)
            {
                TMP_LinkInfo link = info.linkInfo[i];
                if (character >= link.firstCharacterIndex && character < link.firstCharacterIndex + link.characterCount)
                    return i;
            }
            return -1;
        }
    }
}
