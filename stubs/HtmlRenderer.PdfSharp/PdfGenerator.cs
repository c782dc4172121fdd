// Stand-in for HtmlRenderer.PdfSharp's PdfGenerator: it lays out no CSS, it writes the HTML's
// text as lines (blocks, table rows and <br> end a line, cells are kept apart, elements styled
// visibility:hidden are left out) inside the margin, with PDFsharp.
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using PdfSharp;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace TheArtOfDev.HtmlRenderer.PdfSharp
{
    public static class PdfGenerator
    {
        private static readonly string[] Blocks = { "p", "div", "h1", "h2", "h3", "h4", "h5", "h6", "tr", "table", "li", "ul", "ol", "body", "header", "footer", "section" };
        private static readonly string[] Voids = { "br", "img", "meta", "link", "hr", "input" };
        private static readonly string[] Skipped = { "head", "style", "script", "title" };

        static PdfGenerator()
        {
            GlobalFontSettings.FallbackFontResolver ??= new global::PdfSharp.Snippets.Font.FailsafeFontResolver();
        }

        public static PdfDocument GeneratePdf(string html, PageSize pageSize, int margin)
        {
            PdfDocument document = new PdfDocument();
            // Every line is drawn in this one font, Arial 10 in black, whatever headings, bold or
            // colors the HTML asks for, unlike HtmlRenderer, which renders the HTML's own styles.
            XFont font = new XFont("Arial", 10);
            PdfPage page = null;
            XGraphics gfx = null;
            double y = 0;
            foreach (string line in ToLines(html))
            {
                if (page == null || y + font.Height > page.Height.Point - margin)
                {
                    gfx?.Dispose();
                    page = document.AddPage();
                    page.Size = pageSize;
                    gfx = XGraphics.FromPdfPage(page);
                    y = margin;
                }
                // A line wider than the space between the margins is not wrapped onto a following
                // line here, unlike HtmlRenderer, which wraps text to the page width.
                gfx.DrawString(line, font, XBrushes.Black, new XRect(margin, y, page.Width.Point - 2 * margin, font.Height), XStringFormats.TopLeft);
                y += font.Height * 1.2;
            }
            gfx?.Dispose();
            if (document.PageCount == 0) document.AddPage().Size = pageSize;
            return document;
        }

        private static List<string> ToLines(string html)
        {
            List<string> lines = new List<string>();
            StringBuilder line = new StringBuilder();
            Stack<(string Name, bool Hidden)> open = new Stack<(string, bool)>();
            void EndLine()
            {
                string text = line.ToString().Trim();
                if (text.Length > 0) lines.Add(text);
                line.Clear();
            }
            foreach (Match token in Regex.Matches(Regex.Replace(html, "<!--.*?-->", "", RegexOptions.Singleline), "<[^>]*>|[^<]+"))
            {
                bool hidden = open.Any(e => e.Hidden || Skipped.Contains(e.Name));
                Match tag = Regex.Match(token.Value, "^<(/?)([a-zA-Z0-9]+)([^>]*)>$");
                if (!tag.Success)
                {
                    if (!hidden && !token.Value.StartsWith("<")) line.Append(WebUtility.HtmlDecode(Regex.Replace(token.Value, "\\s+", " ")));
                    continue;
                }
                string name = tag.Groups[2].Value.ToLowerInvariant();
                bool closing = tag.Groups[1].Value == "/";
                if (!hidden && (Blocks.Contains(name) || name == "br")) EndLine();
                if (!hidden && closing && (name == "td" || name == "th")) line.Append("    ");
                if (closing)
                {
                    if (open.Any(e => e.Name == name)) while (open.Pop().Name != name) { }
                }
                else if (!Voids.Contains(name) && !tag.Groups[3].Value.EndsWith("/"))
                {
                    open.Push((name, Regex.IsMatch(tag.Groups[3].Value, "visibility\\s*:\\s*hidden", RegexOptions.IgnoreCase)));
                }
            }
            EndLine();
            return lines;
        }
    }
}
