/*
 * Static helpers for a WPF and Windows Forms program. They convert between WPF bitmap sources,
 * Image controls and GDI+ bitmaps, render a Viewbox to a bitmap, clone UI elements through XAML,
 * and provide small clamp, hex-string, sizing and help-file utilities. Most image paths write
 * pixels through a WPF BitmapEncoder into a MemoryStream, chosen by an exact upper-case format
 * string ("BMP", "GIF", "JPG", "PNG"), and then decode that stream into the target type.
 * CloneElement hands a Viewbox holding an Image to CloneElementWithImage, which copies the image
 * through CloneImage, getImageBytesFromImage and GetImageFromBytes. No state is shared between
 * calls, and every member except imageToByteArray is static.
 */
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml;
using System.IO;
using System.Windows.Markup;
using Color = System.Windows.Media.Color;
using Rectangle = System.Drawing.Rectangle;
using Point = System.Windows.Point;
using Size = System.Windows.Size;
using Brush = System.Windows.Media.Brush;
using System.Runtime.InteropServices;
namespace NetToolKit
{
    /// <summary>
    /// Holds no fields. Its one instance member, imageToByteArray, is the only one that needs an
    /// object.
    /// </summary>
    public class NetMisc
    {

        /// <summary>
        /// Native entry point imported with the cdecl convention. It takes a source bitmap handle
        /// and a target width and height, passes a second handle back through hDBitmap, and returns
        /// an IntPtr.
        /// </summary>
        [DllImport("SfEngine.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr StretchGivenBitMap(IntPtr hSBitmap, out IntPtr hDBitmap, uint width, uint height);

        /// <summary>
        /// Applies the lower limit first and then the upper one. For example, NetClamp(5, 10, 3)
        /// gives Max(5, 10) = 10, then Min(10, 3) = 3, so when MinLimit exceeds MaxLimit the result
        /// is MaxLimit.
        /// </summary>
        public static short NetClamp(short Value, short MinLimit, short MaxLimit)
        {
            return Math.Min(Math.Max(Value, MinLimit), MaxLimit);
        }

#region color converting

        /// <summary>
        /// Writes the channels as blue, green, red, each padded to two hex digits, and ignores
        /// alpha. For example, R=255, G=0, B=16 gives "10" + "00" + "FF" = "1000FF".
        /// </summary>
        public static String ColorToHex(Color actColor)
        {
            return IntToHex(actColor.B, 2) + IntToHex(actColor.G, 2) + IntToHex(actColor.R, 2);
        }

#endregion

#region encoding and image functions

/// <summary>
/// Returns null for a null control, or when no bytes come back. Otherwise it round-trips the source
/// through PNG bytes, so the new control gets its own BitmapImage rather than sharing the original
/// source object.
/// </summary>
public static System.Windows.Controls.Image CloneImage(System.Windows.Controls.Image image)
    {
        if (image == null)
        {
            return null;
        }

        // The control's Source must be a BitmapSource, because getImageBytesFromImage casts it.
        var bytes = getImageBytesFromImage(image);
        if (bytes != null)
        {
            return GetImageFromBytes(bytes);
        }

        return null;
    }

    /// <summary>
    /// Encodes the control's BitmapSource as BMP and lets GDI+ decode it. The MemoryStream is not
    /// disposed here, because a GDI+ image read with FromStream needs its stream for as long as the
    /// image is used.
    /// </summary>
    public static System.Drawing.Image ConvertWpfImageToImage(System.Windows.Controls.Image image)
    {
        if (image == null)
        {
            throw new ArgumentNullException("image", "Image darf nicht null sein.");
        }

        var bmpEnc = new BmpBitmapEncoder();
        var memImage = new MemoryStream();
        bmpEnc.Frames.Add(BitmapFrame.Create((BitmapSource)image.Source));
        bmpEnc.Save(memImage);
        // Rewinds after Save, since FromStream reads from the current position.
        memImage.Position = 0;
        return System.Drawing.Image.FromStream(memImage);
    }

    /// <summary>
    /// Wraps the bytes in a stream and decodes them into a BitmapImage between BeginInit and
    /// EndInit, then returns a new Image control showing it.
    /// </summary>
    public static System.Windows.Controls.Image GetImageFromBytes(byte[] data)
    {
        var ms1 = new MemoryStream(data);
        ms1.Position = 0;
        var bi = new BitmapImage();
        bi = new BitmapImage();
        bi.BeginInit();
        bi.StreamSource = ms1;   //or wherever the source is
        bi.EndInit();

        return new System.Windows.Controls.Image { Source = bi };
    }

/// <summary>
/// PNG-encodes a BitmapImage and returns the MemoryStream's internal buffer.
/// </summary>
public static byte[] getImageBytesFromImage(BitmapImage bitmapImage)
{
  MemoryStream ms = new MemoryStream();
  PngBitmapEncoder encoder = new PngBitmapEncoder();
  encoder.Frames.Add(BitmapFrame.Create(bitmapImage));
  encoder.Save(ms);
  return ms.GetBuffer();
}

    /// <summary>
    /// Does the same for an Image control, whose Source is cast to BitmapSource before encoding.
    /// </summary>
    public static byte[] getImageBytesFromImage(System.Windows.Controls.Image bitmapImage)
    {
        MemoryStream ms = new MemoryStream();
        PngBitmapEncoder encoder = new PngBitmapEncoder();
        encoder.Frames.Add(BitmapFrame.Create((BitmapSource)bitmapImage.Source));
        encoder.Save(ms);
        return ms.GetBuffer();
    }

    /// <summary>
    /// Encodes bmpSource in the named format and decodes the result as a GDI+ Bitmap. For an
    /// unknown format, including the WMForXMAL label, nothing is written, the stream length stays
    /// 0, and null is returned.
    /// </summary>
    public static Bitmap GetEncodedImage(BitmapSource bmpSource, string format)
    {
        if (bmpSource == null)
        {
            return null;
        }

        //Encode Image
        MemoryStream encodedStream = new MemoryStream();
        switch (format)
        {
            case "BMP":
                var encoderbmp = new BmpBitmapEncoder();
                encoderbmp.Frames.Add(BitmapFrame.Create(bmpSource));
                encoderbmp.Save(encodedStream);
                break;
            case "GIF":
                var encodergif = new GifBitmapEncoder();
                encodergif.Frames.Add(BitmapFrame.Create(bmpSource));
                encodergif.Frames.Add(BitmapFrame.Create(bmpSource));
                encodergif.Save(encodedStream);
                break;
            case "JPG":
                var encoderjpg = new JpegBitmapEncoder();
                encoderjpg.Frames.Add(BitmapFrame.Create(bmpSource));
                encoderjpg.Save(encodedStream);
                break;
            case "PNG":
                var encoderpng = new PngBitmapEncoder();
                encoderpng.Frames.Add(BitmapFrame.Create(bmpSource));
                encoderpng.Save(encodedStream);
                break;
            case "WMForXMAL": // WindowsMetaFormatViaXAML
                               // not usable because do not support transparency
                break;
        }

        encodedStream.Position = 0;
        // The stream is left open because the returned Bitmap reads from it.
        return encodedStream.Length == 0 ? null : new Bitmap(encodedStream);
    }

    /// <summary>
    /// Decodes sourceData into a frame and returns it in an Image control. The encoder from
    /// GetEncoder is never saved, so format only decides whether a result comes back: an empty or
    /// unrecognised format returns null before any decoding.
    /// </summary>
    public static System.Windows.Controls.Image GetEncodedImage(byte[] sourceData, string format)
    {
        if (sourceData == null)
        {
            return null;
        }

        BitmapSource targetSource;
        var encodedStream = new MemoryStream(sourceData);
        var encoder = GetEncoder(format);
        if (encoder == null)
        {
            return null;
        }

        encoder.Frames.Add(BitmapFrame.Create(encodedStream));
        // Frames[0] is the decoded BitmapFrame just added, so the returned image shows the
        // original bytes as decoded.
        targetSource = encoder.Frames[0];
        return new System.Windows.Controls.Image { Source = targetSource };
    }



    /// 07.03.2007
    /// Folgende Methode wandelt ein BitmapSource in ein Bitmap Object mit Informationen über Transparenz um..
    public static Bitmap GetEncodedBitmap(BitmapSource bmpSource, string format)
    {
        // Follows the same format switch and null-on-empty rule as GetEncodedImage(BitmapSource,
        // string). Any label other than the four formats leaves the stream empty and returns null.
        if (bmpSource == null)
        {
            return null;
        }

        //Encode Image
        MemoryStream encodedStream = new MemoryStream();
        switch (format)
        {
            case "BMP":
                var encoderbmp = new BmpBitmapEncoder();
                encoderbmp.Frames.Add(BitmapFrame.Create(bmpSource));
                encoderbmp.Save(encodedStream);
                break;
            case "GIF":
                var encodergif = new GifBitmapEncoder();
                encodergif.Frames.Add(BitmapFrame.Create(bmpSource));
                encodergif.Frames.Add(BitmapFrame.Create(bmpSource));
                encodergif.Save(encodedStream);
                break;
            case "JPG":
                var encoderjpg = new JpegBitmapEncoder();
                encoderjpg.Frames.Add(BitmapFrame.Create(bmpSource));
                encoderjpg.Save(encodedStream);
                break;
            case "PNG":
                var encoderpng = new PngBitmapEncoder();
                encoderpng.Frames.Add(BitmapFrame.Create(bmpSource));
                encoderpng.Save(encodedStream);
                break;
            case "WMForXAML": // WindowsMetaFormatViaXAML
                // not usable because do not support transparency
                break;
        }

        encodedStream.Position = 0;
        return encodedStream.Length == 0 ? null : new Bitmap(encodedStream);
    }


    /// <summary>
    /// Paints the background and then the VisualBrush over the same rectangle, starting at the
    /// origin, so the brush content sits on top of backColor. The drawing is committed to
    /// drawingVisual when the using block closes the context; callers render the visual and do not
    /// need the returned context.
    /// </summary>
    public static DrawingContext GetDrawingContext(DrawingVisual drawingVisual, Brush backColor, Size imageSize, VisualBrush vBrush)
    {
        DrawingContext drawingContext;
        using (drawingContext = drawingVisual.RenderOpen())
        {
            drawingContext.DrawRectangle(backColor, null, new Rect(new Point(0, 0), imageSize));
            drawingContext.DrawRectangle(vBrush, null, new Rect(new Point(), imageSize));
            return drawingContext;
        }
    }

    /// <summary>
    /// At 96 DPI, one device-independent unit is one pixel, so the bitmap's pixel size equals
    /// imageSize with fractions truncated by the int casts.
    /// </summary>
    private static RenderTargetBitmap GetRenderTargetBitmap(Size imageSize)
    {
        return new RenderTargetBitmap((int)imageSize.Width, (int)imageSize.Height, 96, 96, PixelFormats.Pbgra32);
    }

    /// <summary>
    /// Renders a Viewbox to a GDI+ Bitmap and also hands the encoded bytes back through
    /// encodedStream, which the returned Bitmap reads from and the caller must keep. For any other
    /// Visual type, the Viewbox casts below do not yield a usable object. rotation and Flip are
    /// applied only when the Viewbox child is an Image.
    /// </summary>
    public static Bitmap GetEncodedImage(Visual visual, string format, Size imageSize, Brush backColor, bool useHighQuality, out MemoryStream encodedStream,int rotation = 0,int Flip = 0)
    {
        // The size test only catches the exact Size.Empty value; other zero or odd sizes go on.
        if (visual == null || string.IsNullOrEmpty(format) || Size.Empty == imageSize)
        {
            encodedStream = null;
            return null;
        }

        Size dpiScale = new Size(Convert.ToInt32(300 * imageSize.Width / 96), Convert.ToInt32(300 * imageSize.Height / 96));

        // Lays out the Viewbox at imageSize before the VisualBrush samples it, so the brush
        // captures the arranged content.
        var drawingVisual = new DrawingVisual();
        (visual as Viewbox).SnapsToDevicePixels = true;
        (visual as Viewbox).UpdateLayout();
        (visual as Viewbox).Arrange(new Rect(0, 0, imageSize.Width, imageSize.Height));
        var vBrush = new VisualBrush(visual);

        // Aliased edges are set only on the low-quality path; the high-quality path instead
        // smooths the result with GDI+ further down.
        if (!useHighQuality)
        {
            RenderOptions.SetEdgeMode(visual, EdgeMode.Aliased);
            RenderOptions.SetBitmapScalingMode(visual, BitmapScalingMode.HighQuality);
        }

        GetDrawingContext(drawingVisual, backColor, imageSize, vBrush);

        // Controls and shapes are rasterised through the DrawingVisual; an Image child is taken
        // from its own source instead.
        if ((visual as Viewbox).Child.GetType() != typeof(System.Windows.Controls.Image) )
        {
            var renderTargetBitmap = GetRenderTargetBitmap(imageSize);
            
            renderTargetBitmap.Render(drawingVisual);
            // Each call gets a fresh encoder from GetEncoder, which is needed because a
            // BitmapEncoder can be saved only once.
            var encoder = GetEncoder(format);
            if (encoder == null)
            {
                encodedStream = null;
                return null;
            }

            encoder.Frames.Add(BitmapFrame.Create(renderTargetBitmap));
            var encodedStream1 = new MemoryStream();
            encoder.Save(encodedStream1);
            encodedStream = encodedStream1;
            // Rewinds the stream after Save so FromStream decodes from the start.
            encodedStream1.Position = 0;
            var image1 = (Bitmap)System.Drawing.Image.FromStream(encodedStream1);
            if (!useHighQuality)
            {
                return image1;
            }
            // Redraws the rendered bitmap into a new bitmap of the same size with bicubic
            // interpolation, antialiasing and half-pixel offset.
            var image2 = new Bitmap((int)imageSize.Width, (int)imageSize.Height);
            using (var g = System.Drawing.Graphics.FromImage(image2))
            {
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Half;
                g.DrawImage(image1, new Rectangle(0, 0, (int)imageSize.Width, (int)imageSize.Height));
            }

            return image2;
        }
        else
        {
            // This path ignores imageSize and backColor: it encodes the image's own BitmapSource
            // at its native size.
            var imageControl = (System.Windows.Controls.Image)((Viewbox)visual).Child;

            var encoder = GetEncoder(format);
            if (encoder == null)
            {
                encodedStream = null;
                return null;
            }

            encoder.Frames.Add(BitmapFrame.Create((BitmapSource)imageControl.Source));
            var encodedStream1 = new MemoryStream();
                                  
            encoder.Save(encodedStream1);
            encodedStream = encodedStream1;
            
            encodedStream1.Position = 0;
            var image3 = (Bitmap)System.Drawing.Image.FromStream(encodedStream1);
            
            //Spiegel und Rotieren damit Grafiken korrekt im MailMerge angelegt werden!
            image3.RotateFlip(GetFlipRoate(rotation, Flip));
            return image3;
        }
    }

    /// <summary>
    /// Flip codes are 0 for none, 1 for X, 2 for both axes and 3 for Y. 90 and 270 are swapped
    /// first, so rotation=90 with flip=1 becomes 270 and returns Rotate270FlipX. A rotation of 180
    /// with flip 3 returns RotateNoneFlipNone, as do any rotation or flip values not listed.
    /// </summary>
    public static System.Drawing.RotateFlipType GetFlipRoate(int rotation,int flip)
    {
        System.Drawing.RotateFlipType RF = System.Drawing.RotateFlipType.RotateNoneFlipNone;
        if (rotation == 90) rotation = 270;
        else if (rotation == 270) rotation = 90;
        
        if (rotation == 90 && flip == 0) return System.Drawing.RotateFlipType.Rotate90FlipNone;
        if (rotation == 90 && flip == 1) return System.Drawing.RotateFlipType.Rotate90FlipX;
        if (rotation == 90 && flip == 2) return System.Drawing.RotateFlipType.Rotate90FlipXY;
        if (rotation == 90 && flip == 3) return System.Drawing.RotateFlipType.Rotate90FlipY;

        if (rotation == 180 && flip == 0) return System.Drawing.RotateFlipType.Rotate180FlipNone;
        if (rotation == 180 && flip == 1) return System.Drawing.RotateFlipType.Rotate180FlipX;
        if (rotation == 180 && flip == 2) return System.Drawing.RotateFlipType.Rotate180FlipXY;
        if (rotation == 180 && flip == 3) return System.Drawing.RotateFlipType.RotateNoneFlipNone;

        if (rotation == 270 && flip == 0) return System.Drawing.RotateFlipType.Rotate270FlipNone;
        if (rotation == 270 && flip == 1) return System.Drawing.RotateFlipType.Rotate270FlipX;
        if (rotation == 270 && flip == 2) return System.Drawing.RotateFlipType.Rotate270FlipXY;
        if (rotation == 270 && flip == 3) return System.Drawing.RotateFlipType.Rotate270FlipY;

        if (rotation == 0 && flip == 0) return System.Drawing.RotateFlipType.RotateNoneFlipNone;
        if (rotation == 0 && flip == 1) return System.Drawing.RotateFlipType.RotateNoneFlipX;
        if (rotation == 0 && flip == 2) return System.Drawing.RotateFlipType.RotateNoneFlipXY;
        if (rotation == 0 && flip == 3) return System.Drawing.RotateFlipType.RotateNoneFlipY;

        return RF;
    }


    /// <summary>
    /// Uses the high-quality path with no rotation or flip.
    /// </summary>
    public static Bitmap GetEncodedImage(Visual visual, string format, Size imageSize, Brush backColor, out MemoryStream encodedStream)
    {
        return GetEncodedImage(visual, format, imageSize, backColor, true, out encodedStream);
    }

    /// <summary>
    /// Encodes writeBmp as BMP, builds a GDI+ Bitmap from those bytes, and assigns the stream to
    /// encodedStream1 inside the using block.
    /// </summary>
    private static Bitmap BitmapFromWriteableBitmap(WriteableBitmap writeBmp, ref MemoryStream encodedStream1)
    {
        Bitmap bp;
        using (var outStream = new MemoryStream())
        {
            var enc = new BmpBitmapEncoder();
            enc.Frames.Add(BitmapFrame.Create(writeBmp));
            enc.Save(outStream);
            bp = new Bitmap(outStream);
            encodedStream1 = outStream;
        }

        return bp;
    }

    /// <summary>
    /// Matching is exact and case-sensitive, so "png" returns null. Empty, null, WMForXMAL and
    /// every other string also give null, which callers treat as "no result".
    /// </summary>
    public static BitmapEncoder GetEncoder(string format)
    {
        if (string.IsNullOrEmpty(format))
        {
            return null;
        }
        BitmapEncoder encoder = null;
        switch (format)
        {
            case "BMP":
                encoder = new BmpBitmapEncoder();
                break;
            case "GIF":
                encoder = new GifBitmapEncoder();
                break;
            case "JPG":
                encoder = new JpegBitmapEncoder();
                break;
            case "PNG":
                encoder = new PngBitmapEncoder();
                break;
            case "WMForXMAL": // WindowsMetaFormatViaXAML
                               // not usable because do not support transparency
                break;
        }

        return encoder;
    }

    /// <summary>
    /// Returns metafile in a stream, you have to dispose the strean
    /// </summary>
    public static MemoryStream MakeMetafileStream(Bitmap image)
    {
        Graphics gFrom = null, gTo = null;
        System.Drawing.Imaging.Metafile mf = null;
        MemoryStream strm = new MemoryStream();
        try
        {
            // The source bitmap's device context serves only as the reference device for the new
            // metafile; the handle is released before that Graphics is disposed.
            using (gFrom = Graphics.FromImage(image))
            {
                IntPtr hdc = gFrom.GetHdc();

                mf = new System.Drawing.Imaging.Metafile(strm, hdc);
                gFrom.ReleaseHdc(hdc);
            }
            // Draws the bitmap into the metafile at the origin with antialiasing and bicubic
            // interpolation; the metafile records into strm.
            using (gTo = Graphics.FromImage(mf))
            {

                gTo.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                gTo.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                gTo.DrawImage(image, 0, 0);
            }
        }
        finally
        {
            // Disposing the metafile in the finally block ends recording, whether or not drawing
            // succeeded; gTo is already disposed by its using block.
            if (gFrom != null)
                gFrom.Dispose();
            if (mf != null)
                mf.Dispose();
        }
        return strm;
    }

    // Convert an image to a byte array. 

    public static byte[] ImageToByte(System.Drawing.Image image)
    {
        // ImageConverter serialises the GDI+ image into a byte array.
        ImageConverter converter = new ImageConverter();
        return (byte[])converter.ConvertTo(image, typeof(byte[]));
    }

    /// <summary>
    /// Shrinks boundingSize along one axis so it takes scaledSize's aspect ratio, using
    /// width/height ratios in thousandths held in longs. For example, bounding 200x100 with scaled
    /// 400x100 gives qScale=4000 and qBounding=2000, so the height loses 100 - 200*1000/4000 = 50,
    /// giving 200x50. Any zero dimension returns boundingSize unchanged.
    /// </summary>
    public static Size ScaleToSize(Size boundingSize, Size scaledSize)
    {
        Size newSize = boundingSize;
        if (scaledSize.Width != 0 && scaledSize.Height != 0 && boundingSize.Width != 0 && boundingSize.Height != 0)
        {
            long qScale = (long)scaledSize.Width * 1000 / (long)scaledSize.Height;
            long qBounding = (long)boundingSize.Width * 1000 / (long)boundingSize.Height;
            if (qScale > qBounding)
            {
                newSize.Height -= (int)((long)boundingSize.Height - ((long)boundingSize.Width * 1000 / qScale));
            }
            else
            {
                // For bounding 200x100 and scaled 100x100, qScale=1000 is not above 2000, so the
                // width loses 200 - 100*1000/1000 = 100, giving 100x100.
                newSize.Width -= (int)((long)boundingSize.Width - ((long)boundingSize.Height * qScale / 1000));
            }
        }

        return newSize;
    }

    private static byte[] GetBitmapBytes(ImageSource imageSource)
    {
        var bitmapSource = (BitmapSource)imageSource;
        // Bytes per pixel are rounded up from bits. For example, 24 bpp at width 10 gives 3 * 10 =
        // 30 bytes per row, and height 5 gives 150 bytes. A source that is not a BitmapSource
        // makes the cast throw.
        var stride = bitmapSource.PixelWidth * ((bitmapSource.Format.BitsPerPixel + 7) / 8);
        var pixelBytes = new byte[bitmapSource.PixelHeight * stride];
        bitmapSource.CopyPixels(pixelBytes, stride, 0);
        return pixelBytes;
    }

    ///Convert decimal to hexadecimal
    public static string IntToHex(int hexint, int length)
    {
        var ret = IntToHex(hexint);
        string nullen = "";
        if (ret.Length < length)
        {
            for (int i = 0; i < length - ret.Length; i++)
            {
                nullen = nullen + "0";
            }
        }
        ret = nullen + ret;
        return ret;
    }

    /// <summary>
    /// Builds upper-case digits from least significant upward, then reverses them. For 255: i=1
    /// gives 255 % 16 = 15, so 'F' (15 + 55 = 70) and hexint becomes 240. i=2 gives 240 % 256 / 16
    /// = 15, so 'F' and hexint becomes 225. At i=3, 240 is not above 256, so the loop stops and
    /// "FF" is returned. An input of 0 yields "0".
    /// </summary>
    public static string IntToHex(int hexint)
    {
        int i = 1;
        int divi;
        string tempst = "";

        while ((hexint + 15) > (Math.Pow(16, (i - 1))))
        {
            divi = (int)(hexint % (Math.Pow(16, i)));
            divi = (int)(divi / (Math.Pow(16, i - 1)));
            if (divi <= 9)
            {
                // 48 is the code of '0'; values 10 to 15 use the 55 offset, giving 'A' to 'F'.
                tempst = tempst + ((char)(divi + 48)).ToString();
            }
            else
            {
                tempst = tempst + ((char)(divi + 55)).ToString();
            }
            hexint = hexint - (divi);
            i = i + 1;
        }

        return ReverseString(tempst);
    }

    /// <summary>
    /// Appends characters from last to first; an empty string returns empty.
    /// </summary>
    public static string ReverseString(string inStr)
    {
        string retStr = "";
        for (int i = inStr.Length - 1; i >= 0; i--)
        {
            retStr = retStr + inStr[i];
        }
        return retStr;
    }

    /// <summary>
    /// Deep-copies an element by writing it to XAML and loading it back. Any failure is shown in a
    /// MessageBox and null is returned.
    /// </summary>
    public static UIElement CloneElement(UIElement element)
    {
        try
        {
            if (element == null)
            {
                return null;
            }
            if(element is Viewbox)
            {

            // A Viewbox holding an Image goes through CloneElementWithImage, where the image is
            // copied separately.
            if (((Viewbox)element).Child is System.Windows.Controls.Image)
                    return CloneElementWithImage(element);
            }
            var xamlstr = XamlWriter.Save(element);
            var stringReader = new StringReader(xamlstr);
            var xmlReader = XmlReader.Create(stringReader, new XmlReaderSettings());
            return (UIElement)XamlReader.Load(xmlReader);
        }
        catch (Exception ex)
        {
            MessageBox.Show("CloneElement : " + ex.Message.ToString());
            return null;
        }
    }

    /// <summary>
    /// Detaches the Image child so XamlWriter writes the Viewbox without it, then puts it back on
    /// the original before parsing. The clone then receives an independent copy of the image made
    /// by CloneImage.
    /// </summary>
    public static UIElement CloneElementWithImage(UIElement element)
    {
        try
        {
            if (element == null)
            {
                return null;
            }

            ///Image von Icon muss gesondert behandelt werden.. sonst Fehler bei Clone
            System.Windows.Controls.Image imageControlIcon = null;
            if (element is Viewbox)
            {
                var viewbox = (Viewbox)element;
                if (viewbox.Child is System.Windows.Controls.Image)
                {
                    imageControlIcon = (System.Windows.Controls.Image)viewbox.Child;
                    viewbox.Child = null;
                }
            }
            var xamlstr = XamlWriter.Save(element);
            if (imageControlIcon != null)
            {
                ((Viewbox)element).Child = imageControlIcon;
            }
            var stringReader = new StringReader(xamlstr);
            var xmlReader = XmlReader.Create(stringReader, new XmlReaderSettings());

            var uiElement = (UIElement)XamlReader.Load(xmlReader);
            if (imageControlIcon != null)
            {
                System.Windows.Controls.Image imageIcon = CloneImage(imageControlIcon);
                if (uiElement is Viewbox)
                {
                    ((Viewbox)uiElement).Child = imageIcon;
                }
            }

            return uiElement;
        }
        catch (Exception ex)
        {
            MessageBox.Show("CloneElementWithImage : " + ex.Message.ToString());
            return null;
        }
    }

    #endregion

#region ConvertingStuff
    /// <summary>
    /// Saves as GIF; ToArray returns exactly the written bytes.
    /// </summary>
    public byte[] imageToByteArray(System.Drawing.Image imageIn)
    {
        MemoryStream ms = new MemoryStream();
        imageIn.Save(ms, System.Drawing.Imaging.ImageFormat.Gif);
        return ms.ToArray();
    }
#endregion

#region Helpstuff

/// <summary>
/// Opens the help file at the topic given by ContextID, with no parent control.
/// </summary>
public static void ShowHelp(string ContextID)
    {
        var hlp = GetHelpFileName();
        System.Windows.Forms.Help.ShowHelp(null, hlp, System.Windows.Forms.HelpNavigator.TopicId, ContextID);
    }

    /// <summary>
    /// BaseDirectory normally ends in a backslash, so cutting at the last one drops only that
    /// separator. For example, "D:\Tool\bin\" becomes "D:\Tool\bin", and a fixed .chm name under a
    /// Help subfolder is appended. A path with no backslash gives -1, and Substring throws.
    /// </summary>
    public static String GetHelpFileName()
    {
        string dir = AppDomain.CurrentDomain.BaseDirectory;
        int i = dir.LastIndexOf("\\");
        string test = dir.Substring(0, i);

        //14.01.2009, man muss versuchen das Helpfile statisch aus dem Release-Ordner zu ziehen, da die
        //Kontext-Hilfe statisch behandelt wird
        //Wird beim Releasebuid zur Verfügung gestellt
        //Hierher wird das Help-File zu Release Build geschrieben
        return test + @"\Help\Draleno1.chm";
    }

    #endregion


    #region Nimmt String und macht aus diesem ein Image anhand des Controls Viewbox.
    /// <summary>
    /// Accepts only text starting with an XML declaration or a Viewbox tag. Empty input, other
    /// text, a parse error or a root that is not a Viewbox all return null.
    /// </summary>
    public static Viewbox GetViewbox(string data)
    {
        try
        {
            if (string.IsNullOrEmpty(data))
            {
                return null;
            }

            if (data.StartsWith("<?xml") || data.StartsWith("<Viewbox "))
            {
                var splitString = new StringReader(data);
                var xmlReader = XmlReader.Create(splitString);

                return (Viewbox)XamlReader.Load(xmlReader);
            }
            else
            {
                return null;
            }
        }
        catch (Exception)
        {
            return null;
        }
    }
    #endregion
}
}
