// Stand-in for the FindAndReplace sample's FlatDocument: opens a .docx for editing, replaces text
// in its paragraphs, also where Word split it over several runs, and saves on Dispose.
using System;
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;

namespace FindAndReplace
{
    /// <summary>
    /// Matches are found in each paragraph's joined run text; the replacement enters the run where
    /// a match starts, later runs lose the match's rest, and search resumes after the inserted
    /// text.
    /// </summary>
    public class FlatDocument : IDisposable
    {
        private readonly WordprocessingDocument document;

        public FlatDocument(string path)
        {
            document = WordprocessingDocument.Open(path, true);
        }

        public void FindAndReplace(string find, string replace)
        {
            foreach (Paragraph paragraph in document.MainDocumentPart.Document.Descendants<Paragraph>())
            {
                List<Text> texts = paragraph.Descendants<Text>().ToList();
                int from = 0;
                int index;
                while ((index = string.Concat(texts.Select(t => t.Text)).IndexOf(find, from, StringComparison.Ordinal)) >= 0)
                {
                    int offset = index;
                    int left = find.Length;
                    bool first = true;
                    foreach (Text text in texts)
                    {
                        if (left == 0) break;
                        if (offset >= text.Text.Length) { offset -= text.Text.Length; continue; }
                        int take = Math.Min(left, text.Text.Length - offset);
                        text.Text = text.Text.Substring(0, offset) + (first ? replace : "") + text.Text.Substring(offset + take);
                        text.Space = SpaceProcessingModeValues.Preserve;
                        left -= take;
                        offset = 0;
                        first = false;
                    }
                    from = index + replace.Length;
                }
            }
        }

        public void Dispose()
        {
            document.Dispose();
        }
    }
}
