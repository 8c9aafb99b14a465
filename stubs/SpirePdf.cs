// Stand-in for the few members of the commercial Spire.Pdf library that this add-in calls.
// The real work is handed on to the open-source PDFsharp 6.2.4 (MIT).
// SaveAsImage is a plain stand-in for the renderer: it returns a blank white bitmap of the page's size.

using System;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf.IO;
using Spire.Pdf.Graphics;
using Spire.Pdf.Widget;
using SharpDocument = PdfSharp.Pdf.PdfDocument;
using SharpPage = PdfSharp.Pdf.PdfPage;

namespace Spire.Pdf
{
    public class PdfDocument : IDisposable
    {
        private SharpDocument document;
        private PdfPageCollection pages;

        public PdfDocument()
        {
            document = new SharpDocument();
            pages = new PdfPageCollection(document);
        }

        public PdfPageCollection Pages
        {
            get { return pages; }
        }

        public void LoadFromFile(string path)
        {
            Close();
            document = PdfReader.Open(path, PdfDocumentOpenMode.Modify);
            pages = new PdfPageCollection(document);
        }

        public System.Drawing.Image SaveAsImage(int pageIndex, PdfImageType type, int dpiX, int dpiY)
        {
            System.Drawing.SizeF size = pages[pageIndex].Size;
            int width = Math.Max(1, (int)Math.Round(size.Width * dpiX / 72.0));
            int height = Math.Max(1, (int)Math.Round(size.Height * dpiY / 72.0));
            var bitmap = new System.Drawing.Bitmap(width, height);
            bitmap.SetResolution(dpiX, dpiY);
            using (var g = System.Drawing.Graphics.FromImage(bitmap))
            {
                g.Clear(System.Drawing.Color.White);
            }
            return bitmap;
        }

        public void SaveToFile(string path)
        {
            EndDrawing();
            document.Save(path);
        }

        public void Close()
        {
            if (document == null)
            {
                return;
            }
            EndDrawing();
            document.Dispose();
            document = null;
        }

        public void Dispose()
        {
            Close();
        }

        private void EndDrawing()
        {
            foreach (PdfPageBase page in pages.cache)
            {
                if (page != null && page.canvas != null)
                {
                    page.canvas.graphics.Dispose();
                    page.canvas = null;
                }
            }
        }
    }

    public class PdfPageBase
    {
        internal readonly SharpPage page;
        internal PdfCanvas canvas;

        internal PdfPageBase(SharpPage page)
        {
            this.page = page;
        }

        public PdfCanvas Canvas
        {
            get
            {
                if (canvas == null)
                {
                    canvas = new PdfCanvas(XGraphics.FromPdfPage(page));
                }
                return canvas;
            }
        }

        public System.Drawing.SizeF Size
        {
            get { return new System.Drawing.SizeF((float)page.Width.Point, (float)page.Height.Point); }
        }

        public int Rotation
        {
            get { return page.Rotate; }
        }
    }
}

namespace Spire.Pdf.Widget
{
    public class PdfPageCollection
    {
        private readonly SharpDocument document;
        internal readonly PdfPageBase[] cache;

        internal PdfPageCollection(SharpDocument document)
        {
            this.document = document;
            cache = new PdfPageBase[document.PageCount];
        }

        public int Count
        {
            get { return document.PageCount; }
        }

        public PdfPageBase this[int index]
        {
            get
            {
                if (cache[index] == null)
                {
                    cache[index] = new PdfPageBase(document.Pages[index]);
                }
                return cache[index];
            }
        }
    }
}

namespace Spire.Pdf.Graphics
{
    public class PdfCanvas
    {
        internal readonly XGraphics graphics;

        internal PdfCanvas(XGraphics graphics)
        {
            this.graphics = graphics;
        }

        public PdfGraphicsState Save()
        {
            return new PdfGraphicsState(graphics.Save());
        }

        public void Restore(PdfGraphicsState state)
        {
            // PDFsharp throws when a state is restored twice; the add-in restores the same state
            // after every stamp on a page, so a repeat is a no-op here.
            if (state.restored)
            {
                return;
            }
            graphics.Restore(state.state);
            state.restored = true;
        }

        public void DrawEllipse(PdfPen pen, float x, float y, float width, float height)
        {
            graphics.DrawEllipse(pen.pen, x, y, width, height);
        }

        public void DrawString(string s, PdfFont font, PdfBrush brush, System.Drawing.PointF point, PdfStringFormat format)
        {
            var xfont = new XFont(font.familyName, font.size);
            graphics.DrawString(s, xfont, brush.brush, new XPoint(point.X, point.Y), XStringFormats.Center);
        }
    }

    public class PdfGraphicsState
    {
        internal readonly XGraphicsState state;
        internal bool restored;

        internal PdfGraphicsState(XGraphicsState state)
        {
            this.state = state;
        }
    }

    public class PdfPen
    {
        internal readonly XPen pen;

        public PdfPen(System.Drawing.Color color, float width)
        {
            pen = new XPen(XColor.FromArgb(color.A, color.R, color.G, color.B), width);
        }
    }

    public abstract class PdfBrush
    {
        internal readonly XBrush brush;

        internal PdfBrush(XBrush brush)
        {
            this.brush = brush;
        }
    }

    public class PdfSolidBrush : PdfBrush
    {
        public PdfSolidBrush(System.Drawing.Color color)
            : base(new XSolidBrush(XColor.FromArgb(color.A, color.R, color.G, color.B)))
        {
        }
    }

    public class PdfFont
    {
        internal readonly string familyName;
        internal readonly double size;

        public PdfFont(PdfFontFamily family, float size)
        {
            // The family argument is ignored and text is always drawn in Arial, whereas Spire.Pdf
            // draws the standard Helvetica font for PdfFontFamily.Helvetica.
            familyName = "Arial";
            this.size = size;
            // PDFsharp's Core build finds no fonts by itself; under Windows let it use the installed ones
            // unless the host has already made its own choice.
            try
            {
                GlobalFontSettings.UseWindowsFontsUnderWindows = true;
            }
            catch (InvalidOperationException)
            {
            }
        }
    }

    public enum PdfFontFamily
    {
        Helvetica
    }

    public enum PdfImageType
    {
        Bitmap
    }

    /// <summary>
    /// Text is centred on its point, across and down, which is the one alignment the add-in uses.
    /// </summary>
    public class PdfStringFormat
    {
        public PdfTextAlignment Alignment { get; set; }

        public PdfVerticalAlignment LineAlignment { get; set; }
    }

    public enum PdfTextAlignment
    {
        Center
    }

    public enum PdfVerticalAlignment
    {
        Middle
    }
}
