// Stand-in for OpenHtmlToPdf (Pdf.From(html).OfSize(size).Content()): the outside library renders
// the html with a browser engine. This one writes a plain PDF of the html's text: one line of
// Helvetica per html block (paragraph, row, line break), pages of the chosen paper size.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace OpenHtmlToPdf
{
    public sealed class PaperSize
    {
        // Sizes in points (1/72 in).
        public static readonly PaperSize A4 = new PaperSize(595, 842);
        public static readonly PaperSize A4Rotated = new PaperSize(842, 595);
        public static readonly PaperSize Letter = new PaperSize(612, 792);
        public static readonly PaperSize LetterRotated = new PaperSize(792, 612);

        public double Width { get; }
        public double Height { get; }

        private PaperSize(double width, double height)
        {
            Width = width;
            Height = height;
        }
    }

    public static class Pdf
    {
        public static PdfDocument From(string html) => new PdfDocument(html);
    }

    public sealed class PdfDocument
    {
        private readonly string html;
        private PaperSize size;

        internal PdfDocument(string html) => this.html = html;

        public PdfDocument OfSize(PaperSize paperSize)
        {
            size = paperSize;
            return this;
        }

        public byte[] Content() => Write(TextLines(html), size);

        /// <summary>The text of the html, one entry per block; tags dropped, entities decoded.</summary>
        internal static List<string> TextLines(string html)
        {
            var text = Regex.Replace(html, @"<(head|style|script)\b.*?</\1>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"<br\s*/?>|</(p|div|tr|h[1-6]|li|table)>", "\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"</t[dh]>", "\t", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"<[^>]*>", "");
            var lines = new List<string>();
            foreach (var line in WebUtility.HtmlDecode(text).Replace("\r", "").Split('\n'))
            {
                var trimmed = line.Replace('\u00A0', ' ').TrimEnd();
                if (trimmed.Trim().Length > 0)
                    lines.Add(trimmed);
            }
            return lines;
        }

        private static string Escape(string s)
        {
            var sb = new StringBuilder();
            foreach (var c in s)
            {
                if (c == '\\' || c == '(' || c == ')') sb.Append('\\').Append(c);
                else if (c == '\t') sb.Append("    ");
                else if (c < 256) sb.Append(c);
                else sb.Append('?');
            }
            return sb.ToString();
        }

        private static byte[] Write(List<string> lines, PaperSize size)
        {
            const double margin = 56, lead = 14;
            int perPage = Math.Max(1, (int)((size.Height - 2 * margin) / lead));
            var pages = new List<List<string>>();
            for (int i = 0; i < lines.Count || pages.Count == 0; i += perPage)
                pages.Add(lines.GetRange(i, Math.Max(0, Math.Min(perPage, lines.Count - i))));

            var objects = new List<string>
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                null, // pages, filled below
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>"
            };
            var kids = new StringBuilder();
            string F(double d) => d.ToString("0.##", CultureInfo.InvariantCulture);
            foreach (var page in pages)
            {
                var stream = new StringBuilder("BT /F1 11 Tf " + F(lead) + " TL " + F(margin) + " " + F(size.Height - margin) + " Td\n");
                foreach (var line in page)
                    stream.Append('(').Append(Escape(line)).Append(") Tj T*\n");
                stream.Append("ET");
                objects.Add("<< /Length " + Encoding.Latin1.GetByteCount(stream.ToString()) + " >>\nstream\n" + stream + "\nendstream");
                objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 " + F(size.Width) + " " + F(size.Height) +
                            "] /Resources << /Font << /F1 3 0 R >> >> /Contents " + objects.Count + " 0 R >>");
                kids.Append(objects.Count).Append(" 0 R ");
            }
            objects[1] = "<< /Type /Pages /Kids [" + kids + "] /Count " + pages.Count + " >>";

            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(Encoding.Latin1.GetByteCount(pdf.ToString()));
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            int xref = Encoding.Latin1.GetByteCount(pdf.ToString());
            pdf.Append("xref\n0 ").Append(objects.Count + 1).Append("\n0000000000 65535 f \n");
            foreach (var off in offsets)
                pdf.Append(off.ToString("D10")).Append(" 00000 n \n");
            pdf.Append("trailer\n<< /Size ").Append(objects.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            return Encoding.Latin1.GetBytes(pdf.ToString());
        }
    }
}
