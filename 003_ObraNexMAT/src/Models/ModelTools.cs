/*
 * Static helpers for images, colours and calendar dates. Image bytes are decoded into frozen WPF
 * BitmapImage objects, or reworked through GDI+ Bitmaps. In that path pictures are zoomed about
 * their centre or shrunk so a side stays within a limit (1980 by default), and the results are
 * re-encoded as JPEG. The decode, zoom and shrink methods return null for null or empty bytes;
 * zoom and shrink hand back the input unchanged when GDI+ raises ArgumentException. Colours are
 * packed into and out of a single int, and the date helpers find Monday-to-Sunday week boundaries,
 * day boundaries and week-day indexes.
 */
using GongSolutions.Wpf.DragDrop.Utilities;
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Media.Imaging;

namespace ObraNex.MAT.Models
{
    public static class ModelTools
    {
        /// <summary>
        /// When maxWidth is greater than 1 and the image is wider than it, the image is decoded at
        /// maxWidth pixels. Because only DecodePixelWidth is set, WPF scales the height in
        /// proportion, so a 4000x3000 picture loads as 1980x1485.
        /// </summary>
        public static BitmapImage ByteArrayToBitmapImage(this byte[] byteimage, int maxWidth = 1980)
        {
            if (byteimage == null || byteimage.Length == 0)
                return null;

            using (MemoryStream stream = new MemoryStream(byteimage))
            {
                BitmapImage image = new BitmapImage();
                image.BeginInit();
                // OnLoad makes EndInit read the whole stream at once, which is needed because the
                // stream is disposed when the using block ends.
                image.CacheOption = BitmapCacheOption.OnLoad; // force loading in READ mode.
                if (maxWidth > 1)
                {
                    // DelayCreation reads only enough to learn the pixel width; resetting the
                    // position afterwards lets the BitmapImage decode from the first byte.
                    int pixelWidth = BitmapFrame.Create(stream, BitmapCreateOptions.DelayCreation, BitmapCacheOption.None).PixelWidth;
                    stream.Position = 0;
                    if (pixelWidth > maxWidth)
                        image.DecodePixelWidth = maxWidth;  // BVIDX-207 - Speicherschutz beim Anzeigen der Bilder: Begrenzung auf 1980 Pixel - nur wenn > 1
                }
                image.StreamSource = stream;
                image.EndInit();
                // Freezing makes the image read-only, so it can be used from threads other than
                // the one that created it.
                image.Freeze();
                return image;
            }
        }

        /// <summary>
        /// Zoom einer Grafik (initial aufgesetzt als Erweiterung der Testprofilk Anzeige,  
        /// als Lq-Stellvertreter genommen; nicht ganz sauber.
        /// </summary>
        /// <param name="byteimage"></param>
        /// <param name="zoomFactor"></param>
        /// <returns>ggf. neu skalierte Grafik als byte Array</returns>
        public static byte[] Zoom(byte[] byteimage, float zoomFactor)
        {
            if (byteimage == null || byteimage.Length == 0)
                return null;
            try
            {
                using (MemoryStream stream = new MemoryStream(byteimage))
                {
                    using (System.Drawing.Image imageTo = new System.Drawing.Bitmap(stream))
                    {
                        // The drawn size is scaled while the canvas keeps the original size, and
                        // the offsets centre the drawing. For a 100x80 image and factor 2 it is
                        // drawn 200x160 at (-50,-40), so only its middle shows; a factor of 0.5
                        // draws it 50x40 at (25,20) with white around it.
                        float imageWidth = imageTo.Width * zoomFactor;
                        float imageHeight = imageTo.Height * zoomFactor;
                        float xvl = (imageTo.Width - imageWidth) / 2;
                        float yvl = (imageTo.Height - imageHeight) / 2;

                        using (Bitmap newBitmap = new Bitmap(imageTo.Width, imageTo.Height))
                        {
                            using (Graphics graph = Graphics.FromImage(newBitmap))
                            {
                                graph.Clear(System.Drawing.Color.White);
                                graph.DrawImage(imageTo, xvl, yvl, imageWidth, imageHeight);
                            }

                            using (MemoryStream memoryStream = new System.IO.MemoryStream())
                            {
                                // The result is always JPEG, whatever the input format was.
                                newBitmap.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Jpeg);
                                return memoryStream.ToArray();
                            }
                        }
                    }
                }
            }
            catch (ArgumentException)
            {
                // Nicht zu ändernde JPEGS führen zur ArgumentException = "Parameter ist ungültig". -> dann im Original zurückgeben
                return byteimage;
            }
        }

        /// <summary>
        /// Komprimiert / verkleinert ein Bild, sofern notwendig,
        /// erhält die Skalierung - im Unterschied zu ImageToByteArray(BitmapImage image, int maxSize = 1980)
        /// </summary>
        /// <param name="byteimage"></param>
        /// <param name="maxSize"></param>
        /// <returns></returns>
        public static byte[] ImageByteArrayToLimitedByteArray(byte[] byteimage, int maxSize = 1980)
        {
            if (byteimage == null || byteimage.Length == 0)
                return null;

            try
            {
                using (MemoryStream memoryStream = new MemoryStream(byteimage))
                {
                    using (System.Drawing.Image imageTo = new System.Drawing.Bitmap(memoryStream))
                    {
                        // Only the width is checked, so a tall, narrow image passes unchanged. The
                        // height keeps the aspect ratio and is truncated: 3960x2001 with maxSize
                        // 1980 gives 1980x1000.
                        if (imageTo.Width > maxSize)
                        {
                            //größere Bilder sind bereits verkleinert gekommen (zBsp via upload)
                            int newWidth = maxSize;
                            int newHeight = (int)(((double)maxSize / (double)imageTo.Width) * imageTo.Height);

                            using (Bitmap newBitmap = new Bitmap(newWidth, newHeight))
                            {
                                using (Graphics graph = Graphics.FromImage(newBitmap))
                                {
                                    graph.Clear(System.Drawing.Color.White);
                                    graph.DrawImage(imageTo, 0, 0, newWidth, newHeight);
                                }
                                using (MemoryStream jpgstream = new System.IO.MemoryStream())
                                {
                                    newBitmap.Save(jpgstream, System.Drawing.Imaging.ImageFormat.Jpeg);
                                    return jpgstream.ToArray();
                                }
                            }
                        }
                        // wie immer alles so wie es ist
                        return byteimage;
                    }
                }
            }
            catch (ArgumentException)
            {
                // Nicht zu ändernde JPEGS führen zur ArgumentException = "Parameter ist ungültig". -> dann im Original zurückgeben
                return byteimage;
            }
        }

        /// <summary>
        /// Komprimiert / verkleinert ein Bild, sofern notwendig, Skalierung verändert sich und wird nicht gehalten auf 1980x1360
        /// nur reduziert auf 1980x1483
        /// </summary>
        /// <param name="image"></param>
        /// <param name="maxSize"></param>
        /// <returns></returns>
        public static byte[] BitmapImageToByteArray(BitmapImage image, int maxSize = 1980)
        {
            if (image == null)
                return null;

            byte[] byteArrayOut = null;
            try
            {
                // BVIDX-207 - Speicherschutz beim Anzeigen der Bilder: Begrenzung auf 1980 Pixel
                // 20.01.2021: auch viele digitalkameras sperren die Aufnahmerichtung beim Drehen der Kamera
                // und liefern diese Breiten- erschlagende Aufnahmen an die man sich auch gewöhnt hat bzw. auch.

                int newWidth = (int)image.Width;
                int newHeight = (int)image.Height;

                // The longer side is capped at maxSize and the other side follows the ratio,
                // truncated; a 1500x3000 portrait becomes 990x1980, and square images take the
                // width branch. Width and Height here are WPF device-independent units, not pixel
                // counts.
                if (image.Height > image.Width)
                {
                    if (image.Height > maxSize)
                    {
                        newHeight = maxSize;
                        newWidth = (int)(((double)image.Width / (double)image.Height) * newHeight);
                    }
                }
                else
                {
                    if (image.Width > maxSize)
                    {
                        newWidth = maxSize;
                        newHeight = (int)(((double)image.Height / (double)image.Width) * newWidth);
                    }
                }

                System.Drawing.Bitmap sourceImage = null;
                // erst in das BitmapImage-Objekt hinkonvertieren
                // http://www.geekchamp.com/tips/convert-bitmapimage-to-bitmap-and-vice-versa-in-csharp-and-vbnet
                using (MemoryStream ms = new MemoryStream())
                {
                    // The WPF image is passed through a BMP stream so GDI+ can read it. Copying it
                    // into sourceImage detaches the bitmap from the stream, which GDI+ otherwise
                    // needs kept open, so the stream can then be disposed.
                    BmpBitmapEncoder encoder = new BmpBitmapEncoder();
                    encoder.Frames.Add(BitmapFrame.Create(image));
                    encoder.Save(ms);

                    // nun die Daten als System.Drawing.Bitmap benutzen
                    using (System.Drawing.Bitmap streamImage = new System.Drawing.Bitmap(ms))
                    {
                        sourceImage = new System.Drawing.Bitmap(streamImage);
                    }
                }

                // This Bitmap constructor stretches the source to the new size before it is
                // encoded as JPEG.
                using (Bitmap newImage = new Bitmap(sourceImage, newWidth, newHeight))
                {
                    using (MemoryStream ms = new MemoryStream())
                    {
                        newImage.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);

                        byteArrayOut = ms.ToArray();
                    }
                }
            }
            catch
            {
                // Any failure yields null, unlike the byte-array methods above, which fall back to
                // the original bytes.
                byteArrayOut = null;
            }

            return byteArrayOut;
        }

        /// <summary>
        /// Encodes as uncompressed BMP whatever the source format was.
        /// </summary>
        public static byte[] ImageToByteArray(System.Drawing.Image imageIn)
        {
            MemoryStream ms = new MemoryStream();
            imageIn.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
            return ms.ToArray();
        }

        public static System.Drawing.Image ByteArrayToImage(byte[] byteArrayIn)
        {
            // The stream is left open because GDI+ reads from it for the lifetime of the returned
            // image; invalid data raises an ArgumentException.
            System.Drawing.Image returnImage = System.Drawing.Image.FromStream(new MemoryStream(byteArrayIn));
            return returnImage;
        }

        /// <summary>
        /// Packs the channels as the bytes B, G, R, A and reads them as one Int32 in machine byte
        /// order. On little-endian hardware that is 0xAARRGGBB, so opaque red becomes 0xFFFF0000,
        /// i.e. -65536; IntToColor reverses this on the same byte order.
        /// </summary>
        public static int ColorToInt(System.Windows.Media.Color cl)
        {
            byte[] _byte = new byte[4];
            _byte[0] = cl.B;
            _byte[1] = cl.G;
            _byte[2] = cl.R;
            _byte[3] = cl.A;
            return BitConverter.ToInt32(_byte, 0);
        }

        public static System.Windows.Media.Color IntToColor(int cl)
        {
            byte[] _byte = BitConverter.GetBytes(cl);
            return System.Windows.Media.Color.FromArgb(_byte[3], _byte[2], _byte[1], _byte[0]);
        }

        /// <summary>
        /// Walks back one day at a time until Monday and drops the time, so a Sunday maps to the
        /// Monday six days earlier and a Monday maps to itself at midnight.
        /// </summary>
        public static DateTime getFirstDayOfWeek(this DateTime date)
        {
            while (date.DayOfWeek != System.DayOfWeek.Monday)
            {
                date = date.AddDays(-1);
            }

            return new DateTime(date.Year, date.Month, date.Day);
        }

        /// <summary>
        /// Walks forward to Sunday, moves on to the following midnight and steps back one tick.
        /// This gives Sunday 23:59:59.9999999 of the week ending on or after date.
        /// </summary>
        public static DateTime getLastDayOfWeek(this DateTime date)
        {
            while (date.DayOfWeek != System.DayOfWeek.Sunday)
            {
                date = date.AddDays(1);
            }
            date = date.AddDays(1);
            return new DateTime(date.Year, date.Month, date.Day).AddTicks(-1);
        }
        public static DateTime getLastMomentOfWeek(this DateTime date)
        {
            // Adding seven days and taking that week's Monday gives the next Monday, so one tick
            // earlier is the end of this week's Sunday. For a Sunday input, the next Monday is the
            // following day.
            return getFirstDayOfWeek(date.AddDays(7)).AddTicks(-1);
        }

        public static DateTime getFirstMomentOfDay(this DateTime date)
        {
            // Built from its parts, so the result has DateTimeKind Unspecified whatever the kind
            // of the input.
            return new DateTime(date.Year, date.Month, date.Day, 0, 0, 0);
        }

        public static DateTime getLastMomentOfDay(this DateTime date)
        {
            // Midnight of the next day minus one tick. This also works on the last day of a month
            // or year, because AddDays handles the rollover.
            DateTime _oTempDate = date.AddDays(1);

            _oTempDate = new DateTime(_oTempDate.Year, _oTempDate.Month, _oTempDate.Day, 0, 0, 0).AddTicks(-1);

            return _oTempDate;
        }

        public static string getWeekDescriptionText(DateTime date, bool includeKW = true)
        {
            string retval = string.Empty;

            if (includeKW)
            {
                // The week number is the day of the year divided by seven with integer division,
                // plus one: 1 January gives 1 and day 14 gives 3.
                retval = String.Format(Strings.ModelTools_WeekDescription_KW, (date.DayOfYear / 7) + 1);
            }
            // The condition is false only when date is the last day of its month, because the next
            // day then restarts at 1; that case uses the two-month text.
            if (date.AddDays(1).Day > date.Day)
            {
                retval += String.Format(Strings.ModelTools_WeekDescription_OneMonth, date.Day, date.AddDays(6));
            }
            else
            {
                retval += String.Format(Strings.ModelTools_WeekDescription_TwoMonths, date, date.AddDays(6));
            }

            return retval;
        }

        public static int getDayIndex(DateTime date)
        {
            // Shifts the index so Saturday is 0, Sunday 1, Monday 2 and Friday 6.
            return (((int)date.DayOfWeek) + 1) % 7;
        }

        public static DateTime getDateForDOWAfterDate(this DateTime start, DayOfWeek dow)
        {
            DateTime retval;

            // If start already falls on dow it is returned unchanged; otherwise it moves forward
            // at most six days and keeps its time of day.
            while (start.DayOfWeek != dow)
            {
                retval = start.AddDays(1);
                start = retval;
            }

            return start;
        }

        public static DateTime getDayWithTime(DateTime day, DateTime time)
        {
            // Takes the date from day and the hour, minute and second from time; milliseconds are
            // dropped and the kind is Unspecified.
            return new DateTime(day.Year, day.Month, day.Day, time.Hour, time.Minute, time.Second);
        }

    }
}
