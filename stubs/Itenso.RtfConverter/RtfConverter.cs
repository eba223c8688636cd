// Stand-in for Itenso RtfConverter (Itenso.Rtf.*): reading an RTF stream into a document and
// converting it to HTML. The conversion is done by the served RtfPipe; images are not extracted
// (RtfPipe embeds them in the HTML), so the image adapter and converter take their settings unused.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Itenso.Rtf
{
    public interface IRtfDocument
    {
        string RtfText { get; }
    }

    public interface IRtfInterpreterListener
    {
    }

    public enum RtfVisualSpecialCharKind
    {
        Tab
    }
}

namespace Itenso.Rtf.Support
{
    using Itenso.Rtf;

    public static class RtfInterpreterTool
    {
        private sealed class RtfDocument : IRtfDocument
        {
            public RtfDocument(string rtfText) => RtfText = rtfText;
            public string RtfText { get; }
        }

        /// <summary>Reads the whole RTF stream; the listeners are not called.</summary>
        public static IRtfDocument BuildDoc(Stream rtfStream, params IRtfInterpreterListener[] listeners)
        {
            using (var reader = new StreamReader(rtfStream, Encoding.Latin1, false, 1024, true))
                return new RtfDocument(reader.ReadToEnd());
        }
    }
}

namespace Itenso.Rtf.Converter.Image
{
    using Itenso.Rtf;

    public class RtfVisualImageAdapter
    {
        public RtfVisualImageAdapter(string imageFileNamePattern) { }
    }

    public class RtfImageConvertSettings
    {
        public RtfImageConvertSettings(RtfVisualImageAdapter imageAdapter) { }
        public string ImagesPath { get; set; }
    }

    public class RtfImageConverter : IRtfInterpreterListener
    {
        public RtfImageConverter(RtfImageConvertSettings settings) { }
    }
}

namespace Itenso.Rtf.Converter.Html
{
    using Itenso.Rtf;
    using Itenso.Rtf.Converter.Image;

    public class RtfHtmlConvertSettings
    {
        public RtfHtmlConvertSettings(RtfVisualImageAdapter imageAdapter) { }
        public bool UseNonBreakingSpaces { get; set; }
        /// <summary>"Kind=html" pairs, comma separated: how a special character is written.</summary>
        public string SpecialCharsRepresentation { get; set; }
        public List<string> StyleSheetLinks { get; } = new List<string>();
    }

    public class RtfHtmlConverter
    {
        private readonly IRtfDocument document;
        private readonly RtfHtmlConvertSettings settings;

        public RtfHtmlConverter(IRtfDocument rtfDocument, RtfHtmlConvertSettings settings)
        {
            document = rtfDocument;
            this.settings = settings;
        }

        public string Convert()
        {
            var rtf = document.RtfText;
            string tabHtml = null;
            foreach (var pair in (settings.SpecialCharsRepresentation ?? "").Split(','))
            {
                var eq = pair.IndexOf('=');
                if (eq > 0 && pair.Substring(0, eq) == RtfVisualSpecialCharKind.Tab.ToString())
                    tabHtml = pair.Substring(eq + 1);
            }
            // RtfPipe reads RTF in the Windows code pages, which .NET provides only once registered.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            const string tabMark = "\u0001TAB\u0001";
            if (tabHtml != null)
                rtf = rtf.Replace("\\tab ", tabMark).Replace("\\tab", tabMark);
            var body = RtfPipe.Rtf.ToHtml(rtf);
            if (tabHtml != null)
                body = body.Replace(tabMark, tabHtml);
            if (settings.UseNonBreakingSpaces)
                body = body.Replace("  ", "&nbsp; ");
            var head = new StringBuilder();
            foreach (var link in settings.StyleSheetLinks)
                head.Append("<link rel=\"stylesheet\" type=\"text/css\" href=\"").Append(link).Append("\">");
            return "<html><head>" + head + "</head><body>" + body + "</body></html>";
        }
    }
}
