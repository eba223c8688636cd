/*
 * Upgrades a ReportDocument's stored flow-document bytes to the Xaml form the editor now saves.
 * The bytes are loaded into a RichTextBox, trying Xaml, then XamlPackage, then Rtf. Text markers
 * for images and charts are then swapped for inline Image elements through the document's
 * FindWordFromPosition and InsertElement. The resulting FlowDocument is written back into
 * FDocument as Xaml, and each chart becomes a placeholder picture sized from the chart and
 * appended to Images.
 */
using Graphics.Objects.Properties;
using ReportEditor.Objects;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media.Imaging;

namespace ReportEditor.Util
{
    /// <summary>
    /// This contains methods used to ensure backward compatability with previous versions of ReportEditor.
    /// </summary>
    public abstract class Migration
    {
        /// <summary>
        /// Converts the binary data in the document to a form that is compatable with the current version of ReportEditor.
        /// </summary>
        public static bool ConvertOldFlowDocumentBytesToNew(ref ReportDocument reportDocument)
        {
            // Returns false for missing bytes or Rtf content and true after a full conversion;
            // every other failure surfaces as InvalidDataException from the outer catch.
            bool success = false;

            try
            {
                byte[] bytesSource = reportDocument.FDocument;
                if (bytesSource == null)
                {
                    return success;
                }

                // The document's own Editor is reused when present, so its visible content is
                // replaced as a side effect of the loads below.
                RichTextBox rtb = reportDocument.Editor;
                if (rtb == null)
                {
                    rtb = new RichTextBox();
                }

                // The range spans the whole document, so each Load below replaces all of its
                // content.
                TextRange tr = new TextRange(rtb.Document.ContentStart, rtb.Document.ContentEnd);

                //try as Xaml - new default
                try
                {
                    using (MemoryStream msSource = new MemoryStream(bytesSource))
                    {
                        tr.Load(msSource, DataFormats.Xaml);
                    }
                }
                catch
                {
                    //try as Xaml Package - old default
                    try
                    {
                        using (MemoryStream msSource = new MemoryStream(bytesSource))
                        {
                            tr.Load(msSource, DataFormats.XamlPackage);
                        }
                    }
                    catch
                    {
                        //try as Rtf - testing version
                        using (MemoryStream msSource = new MemoryStream(bytesSource))
                        {
                            // Rtf is loaded only to tell it apart from unreadable data. If this
                            // load throws as well, the outer catch turns it into
                            // InvalidDataException; if it succeeds, the user is told and nothing
                            // is written back.
                            tr.Load(msSource, DataFormats.Rtf);
                        }
                        MessageBox.Show("This project cannot migrate, was saved using a testing version which saves in rtf format.");
                        success = false;
                        return success;
                    }
                }

                //convert images
                if (reportDocument.Images.Count > 0)
                {
                    foreach (RImage imgWrapper in reportDocument.Images)
                    {
                        int val = 0;
                        try
                        {
                            // Skips the first five characters of the name, so a name such as
                            // Image7 gives 7. A shorter, null or non-numeric name leaves val at 0,
                            // and the marker for 0 is searched instead.
                            val = Convert.ToInt32(imgWrapper.Name.ToString().Substring(5));
                        }
                        catch
                        {
                        }
                        // The marker wrapped in vertical-tab characters with a trailing 0 is tried
                        // first, then the bare marker.
                        string elm = "\u000B<InsertImage" + val.ToString() + ">\u000B0";
                        TextRange range = reportDocument.FindWordFromPosition(rtb.Document.ContentStart, elm);
                        if (range == null)
                        {
                            elm = "<InsertImage" + val.ToString() + ">";
                            range = reportDocument.FindWordFromPosition(rtb.Document.ContentStart, elm);
                        }
                        if (range != null)
                        {
                            // Clearing the marker text leaves range.Start in place, and the image
                            // is inserted there.
                            range.Text = "";
                            Image img = imgWrapper.Image;
                            reportDocument.InsertElement(img, range.Start, rtb.Document, rtb, false);
                        }
                    }
                }

                // Runs after the image loop, so charts appended to Images here are not processed
                // again in this call.
                foreach (RChart iChart in reportDocument.Charts)
                {
                    int val = 0;
                    try
                    {
                        val = Convert.ToInt32(iChart.Name.ToString().Substring(5));
                    }
                    catch
                    {
                    }
                    string elmT = "\u000B<InsertChart" + val.ToString() + ">\u000B0";
                    TextRange range = reportDocument.FindWordFromPosition(rtb.Document.ContentStart, elmT);
                    if (range == null)
                    {
                        string elm = "<InsertChart" + val.ToString() + ">";
                        range = reportDocument.FindWordFromPosition(rtb.Document.ContentStart, elm);
                    }
                    if (range != null)
                    {
                        range.Text = "";
                        Image img = new Image();
                        BitmapImage bmpImage = new BitmapImage(new Uri("pack://application:,,,/ReportEditor;component/images/chartimage.png"));
                        img.Source = bmpImage;
                        img.Stretch = System.Windows.Media.Stretch.Uniform;

                        // Both sizes are read through Value.Value, so an empty value throws and ends
                        // in InvalidDataException.
                        img.Width = iChart.Size.Width.Value.Value;
                        img.Height = iChart.Size.Height.Value.Value;

                        img.Name = iChart.Name;
                        img.MinWidth = 0.1234567;
                        reportDocument.InsertElement(img, range.Start, rtb.Document, rtb, false);
                        // Images grows by one for each chart whose marker was found.
                        reportDocument.Images.Add(new RImage(img));
                    }
                }

                using (MemoryStream rtbSource = new MemoryStream())
                {
                    XamlWriter.Save(rtb.Document, rtbSource);
                    rtbSource.Seek(0L, SeekOrigin.Begin);
                    // ToArray copies the whole stream whatever its position. Storing Xaml means a
                    // later call on this document succeeds in the first Load branch.
                    reportDocument.FDocument = rtbSource.ToArray();
                    success = true;
                }
            }
            catch
            {
                // Every exception from the steps above, including a failed Rtf load or an empty
                // chart size, is replaced by this one.
                throw new InvalidDataException("Data provided is not in the correct RTF format.");
            }

            return success;
        }

    }
}
