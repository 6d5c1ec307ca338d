// Replacement for the sharpPDF library, with only the members that src/pdfBuilder.cs calls,
// doing the work through PDFsharp 6.2.4 (MIT).
// Coordinates are PDF's own: points, origin at the bottom left of the page; 1 image pixel = 1 point.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using sharpPDF.Enumerators;

namespace sharpPDF.Enumerators
{
    public enum predefinedColor { Gray, DarkBlue }

    public enum predefinedFont { Helvetica, HelveticaBold }

    public enum predefinedAlignment { Left }
}

namespace sharpPDF
{
    public class pdfDocument
    {
        private readonly PdfDocument document = new PdfDocument();

        static pdfDocument()
        {
            // PDFsharp has no system fonts on Linux; it needs a resolver, set once.
            if (GlobalFontSettings.FontResolver == null)
            {
                GlobalFontSettings.FontResolver = new dejaVuFontResolver();
            }
        }

        // pdfBuilder passes false as the third argument; it changes nothing here.
        public pdfDocument(string title, string author, bool unused)
        {
            document.Info.Title = title;
            document.Info.Author = author;
        }

        // Height first, then width: addPage(842, 595) is A4 portrait.
        public pdfPage addPage(int height, int width)
        {
            PdfPage page = document.AddPage();
            page.Width = XUnit.FromPoint(width);
            page.Height = XUnit.FromPoint(height);
            return new pdfPage(page, width, height);
        }

        public void createPDF(string path)
        {
            document.Save(path);
        }
    }

    public class pdfPage
    {
        private readonly PdfPage page;

        public int width { get; private set; }
        public int height { get; private set; }

        internal pdfPage(PdfPage page, int width, int height)
        {
            this.page = page;
            this.width = width;
            this.height = height;
        }

        // Used as a coroutine by pdfBuilder. The image is drawn at once, with its lower-left
        // corner at (x, y); the returned enumerator is empty.
        public IEnumerator newAddImage(string url, int x, int y)
        {
            string path = url.StartsWith("FILE://", StringComparison.OrdinalIgnoreCase) ? url.Substring(7) : url;
            using (XImage image = XImage.FromFile(path))
            using (XGraphics gfx = XGraphics.FromPdfPage(page, XGraphicsPdfPageOptions.Append))
            {
                gfx.DrawImage(image, x, height - y - image.PixelHeight, image.PixelWidth, image.PixelHeight);
            }
            return new List<object>().GetEnumerator();
        }

        // Draws the table's header row with its top-left corner at (x, y).
        public void addTable(pdfTable table, int x, int y)
        {
            pdfTableRowStyle style = table.tableHeaderStyle;
            XFont font = new XFont("Helvetica", style.fontSize,
                style.font == predefinedFont.HelveticaBold ? XFontStyleEx.Bold : XFontStyleEx.Regular);
            int pad = table.cellpadding;
            double top = height - y;
            double rowHeight = font.GetHeight() + 2 * pad;

            using (XGraphics gfx = XGraphics.FromPdfPage(page, XGraphicsPdfPageOptions.Append))
            {
                double left = x;
                foreach (pdfTableColumn column in table.tableHeader.columns)
                {
                    XRect cell = new XRect(left, top, column.width, rowHeight);
                    gfx.DrawRectangle(new XSolidBrush(style.bgColor.color), cell);
                    if (table.borderSize > 0)
                    {
                        gfx.DrawRectangle(new XPen(table.borderColor.color, table.borderSize), cell);
                    }
                    XRect textRect = new XRect(left + pad, top + pad, Math.Max(0, column.width - 2 * pad), font.GetHeight());
                    gfx.DrawString(column.text, font, new XSolidBrush(style.fontColor.color), textRect, XStringFormats.TopLeft);
                    left += column.width;
                }
            }
        }
    }

    public class pdfTable
    {
        public pdfTableHeader tableHeader = new pdfTableHeader();
        public pdfTableRowStyle tableHeaderStyle;
        public pdfTableRowStyle rowStyle;
        public pdfTableRowStyle alternateRowStyle;
        public int borderSize;
        public pdfColor borderColor;
        public int cellpadding;
    }

    public class pdfTableHeader
    {
        internal readonly List<pdfTableColumn> columns = new List<pdfTableColumn>();

        public void addColumn(pdfTableColumn column)
        {
            columns.Add(column);
        }
    }

    public class pdfTableColumn
    {
        internal readonly string text;
        internal readonly predefinedAlignment alignment;
        internal readonly int width;

        public pdfTableColumn(string text, predefinedAlignment alignment, int width)
        {
            this.text = text;
            this.alignment = alignment;
            this.width = width;
        }
    }

    public class pdfTableRowStyle
    {
        internal readonly predefinedFont font;
        internal readonly int fontSize;
        internal readonly pdfColor fontColor;
        internal readonly pdfColor bgColor;

        public pdfTableRowStyle(predefinedFont font, int fontSize, pdfColor fontColor, pdfColor bgColor)
        {
            this.font = font;
            this.fontSize = fontSize;
            this.fontColor = fontColor;
            this.bgColor = bgColor;
        }
    }

    public class pdfColor
    {
        internal readonly XColor color;

        // Six hex digits, "rrggbb", as in "ffffff".
        public pdfColor(string hex)
        {
            int rgb = int.Parse(hex.TrimStart('#'), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            color = XColor.FromArgb((rgb >> 16) & 0xff, (rgb >> 8) & 0xff, rgb & 0xff);
        }

        public pdfColor(predefinedColor predefined)
        {
            color = predefined == predefinedColor.DarkBlue ? XColors.DarkBlue : XColors.Gray;
        }
    }

    // Maps every family (pdfBuilder only asks for Helvetica) to DejaVu Sans, bold or regular.
    internal class dejaVuFontResolver : IFontResolver
    {
        private const string fontDir = "/usr/share/fonts/truetype/dejavu/";

        public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
        {
            return new FontResolverInfo(bold ? "DejaVuSans-Bold" : "DejaVuSans");
        }

        public byte[] GetFont(string faceName)
        {
            return File.ReadAllBytes(fontDir + faceName + ".ttf");
        }
    }
}
