/*
 * Turns objects into byte arrays through binary, deflate-compressed binary or XML serialization,
 * and turns uncompressed binary-serialized bytes back into objects. convertBinToForceCorve builds
 * on ByteArrayToObject. It accepts either a stored ForceCurveData or a CurveContainerSingle of
 * per-position curves. A container is mapped into a new ForceCurveData whose GesamtKraft is the
 * index-wise sum of FLinks and FRechts. All members are static and share no state. Null input
 * gives an empty array on the writing side and null on the reading side.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Xml.Serialization;
using ObraNex.Data.ORM.Mld;

namespace ObraNex.Data.ORM
{
    public class DataConverter
    {

        public DataConverter()
        {

        }

        /// <summary>
        /// Binary-serializes o with BinaryFormatter, so o's type and everything it references must
        /// be serializable; null gives an empty array rather than null.
        /// </summary>
        public static byte[] ObjectToByteArray(object o)
        {
            if (o == null)
                return new byte[0];

            using (var ms = new MemoryStream())
            {
                var bf = new BinaryFormatter();
                bf.Serialize(ms, o);
                // GetBuffer hands back the stream's whole internal array, whose length can exceed
                // the bytes written, so the result may end in unused zero bytes.
                return ms.GetBuffer();
            }
        }

        /// <summary>
        /// Returns the XML form of o, serialized for its runtime type rather than the declared
        /// parameter type; null gives an empty array.
        /// </summary>
        public static byte[] ObjectToXMLByteArray(object o)
        {
            if (o == null)
                return new byte[0];

            byte[] ret = null;

            using (var ms = new MemoryStream())
            {
                var serializer = new XmlSerializer(o.GetType());
                byte[] btt;
                using (DeflateStream cds = new DeflateStream(ms, CompressionMode.Compress, true))
                {
                    serializer.Serialize(cds, o);
                }
                btt = ms.GetBuffer();
                string xt = Encoding.Default.GetString(btt);
                int l = xt.Length;
            }

            using (var ms = new MemoryStream())
            {
                var serializer = new XmlSerializer(o.GetType());



                serializer.Serialize(ms, o);
                // ToArray copies exactly the written bytes, so this result carries no spare buffer
                // space.
                byte[] b = ms.ToArray();
                ret = b;
                string x = Encoding.Default.GetString(b);
                int l = x.Length;
                return ret;
            }




        }

        /// <summary>
        /// Same as ObjectToByteArray except that the BinaryFormatter output passes through a
        /// DeflateStream; null gives an empty array.
        /// </summary>
        public static byte[] ObjectToCompressedByteArray(object o)
        {
            if (o == null)
                return new byte[0];

            byte[] ret = new byte[0];
            var bf = new BinaryFormatter();
            using (var ms = new MemoryStream())
            {
                // leaveOpen is true so that disposing the DeflateStream, which writes its final
                // compressed block, leaves ms open; the buffer has to be taken after this inner
                // block ends or the tail of the data is missing.
                using (var cds = new DeflateStream(ms, CompressionMode.Compress, true))
                {
                    bf.Serialize(cds, o);
                }
                ms.Position = 0;
                // As in ObjectToByteArray, the internal buffer can be longer than the compressed
                // data; setting Position does not change what GetBuffer returns.
                ret = ms.GetBuffer();
            }
            return ret;
        }

        /// <summary>
        /// Reads plain BinaryFormatter output with no decompression, so bytes from
        /// ObjectToCompressedByteArray must be inflated before they reach this method; null or
        /// empty input gives null.
        /// </summary>
        public static object ByteArrayToObject(byte[] ba)
        {
            string ret = string.Empty;
            if (ba == null || ba.Length < 1)
            {
                return null;
            }
            using (var ms = new MemoryStream(ba))
            {
                var bf = new BinaryFormatter();
                // Type lookup while deserializing goes through BinderToMLDBinary instead of the
                // formatter's default resolution.
                bf.Binder = new BinderToMLDBinary();   
                try
                {
                    ret = "try Desrialize: ";
                    return bf.Deserialize(ms);
                }
                catch (Exception e)
                {
                    // A failed read does not give null: the result is a string made of the prefix
                    // and the exception message, so callers have to check the type of what comes
                    // back.
                    ret += e.Message;
                    return ret;
                }
            }
        }

        /// <summary>
        /// Null or empty input, a failed read or any unexpected deserialized type gives null; a
        /// stored ForceCurveData is returned as it is; a CurveContainerSingle with at least eight
        /// curves is mapped into a new instance.
        /// </summary>
        public static ForceCurveData convertBinToForceCorve(byte[] data)
        {
            if (data == null || data.Length < 1)
            {
                return null;
            }

            ForceCurveData retValue = null;

            object ret = ByteArrayToObject(data);

            // A plain object lets GetType run on a null result; it matches neither type check and
            // ends in the null branch.
            if (ret == null)
                ret = new object();

            try
            {
                if (ret.GetType() == typeof(ForceCurveData))
                {
                    retValue = (ForceCurveData)ret;
                }
                else if (ret.GetType() == typeof(CurveContainerSingle))
                {
                    CurveContainerSingle curveC = (CurveContainerSingle)ret;

                    if (curveC != null)
                    {
                        // With a null list or seven or fewer curves, retValue stays null.
                        if (curveC.CurveLst != null && curveC.CurveLst.Count > 7)
                        {
                            retValue = new ForceCurveData();
                            // m ends as the shortest Data length over every curve in the list,
                            // mapped or not; for lengths 1000, 998 and 1200 it becomes 998.
                            int m = int.MaxValue;
                            foreach (CurveSingle curve in curveC.CurveLst)
                            {
                                if (curve.Data.Length < m)
                                {
                                    m = curve.Data.Length;
                                }
                                // A curve at A goes to FVorne, B to FHinten, One to FLinks and Two
                                // to FRechts; a curve at any other position only counts toward m,
                                // and a later curve at the same position replaces an earlier one.
                                if (curve.CurvePosition == Mld.Enums.CurvePosition.A)
                                { 
                                    retValue.FVorne = curve.Data;
                                }
                                if (curve.CurvePosition == Mld.Enums.CurvePosition.B)
                                {
                                    retValue.FHinten = curve.Data;
                                }
                                if (curve.CurvePosition == Mld.Enums.CurvePosition.One )
                                {
                                    retValue.FLinks = curve.Data;
                                }
                                if (curve.CurvePosition ==  Mld.Enums.CurvePosition.Two)
                                {
                                    retValue.FRechts = curve.Data;
                                }

                            }

                            // GesamtKraft is built only when both side curves exist and m is
                            // positive; otherwise it stays null while the single curves are still
                            // returned.
                            if (retValue.FRechts != null && retValue.FLinks != null && m > 0)
                            {
                                retValue.GesamtKraft = new float[m];
                                for (int i = 0; i < m; i++)
                                {
                                    // Each sample is right plus left at the same index, e.g. 312.5
                                    // + 298.0 gives 610.5; stopping at m keeps i inside both
                                    // arrays, since neither is shorter than m.
                                    retValue.GesamtKraft[i] = retValue.FRechts[i] + retValue.FLinks[i];
                                }
                            }
                        }
                    }
   
                }
                else
                {
                    retValue = null;
                }

            }
            catch
            {

            }


            // Exceptions in the try block are swallowed, and retValue is returned as it stood,
            // which may be null or a partly filled instance.
            return retValue;
        }

    }



    /// <summary>
    /// Holds force curves as float arrays, two integers and a long array of times; marked
    /// Serializable so the BinaryFormatter calls in DataConverter can write and read it.
    /// </summary>
    [Serializable]
    public class ForceCurveData
    {
        private int _v0;
        public ForceCurveData()
        {

        }

        /// <summary>
        /// Deep copy: each non-null array is copied into a fresh array, so changes to the copy
        /// never reach source; null arrays stay null, and a null source throws
        /// NullReferenceException.
        /// </summary>
        public ForceCurveData(ForceCurveData source)
        {
            this._v0 = source._v0;
            this._jumped = source._jumped;

            if (source._gesamtKraft != null)
            {
                this._gesamtKraft = new float[source._gesamtKraft.Length];
                Array.Copy(source._gesamtKraft, this._gesamtKraft, source._gesamtKraft.Length);
            }
            if (source._fLinks != null)
            {
                this._fLinks = new float[source._fLinks.Length];
                Array.Copy(source._fLinks, this._fLinks, source._fLinks.Length);
            }
            if (source._fRechts != null)
            {
                this._fRechts = new float[source._fRechts.Length];
                Array.Copy(source._fRechts, this._fRechts, source._fRechts.Length);
            }

            if (source._fVorne != null)
            {
                this._fVorne = new float[source._fVorne.Length];
                Array.Copy(source._fVorne, this._fVorne, source._fVorne.Length);
            }
            if (source._fHinten != null)
            {
                this._fHinten = new float[source._fHinten.Length];
                Array.Copy(source._fHinten, this._fHinten, source._fHinten.Length);
            }

            if (source._times!= null)
            {
                this._times = new long[source._times.Length];
                Array.Copy(source._times, this._times, source._times.Length);
            }
        }



        public int V0
        {
            get { return _v0; }
            set { _v0 = value; }
        }


        private int _jumped;

        public int Jumped
        {
            get { return _jumped; }
            set { _jumped = value; }
        }

        /// <summary>
        /// Filled by convertBinToForceCorve with the index-wise sum of FRechts and FLinks, as long
        /// as the shortest curve of the container.
        /// </summary>
        private float[] _gesamtKraft;

        public float[] GesamtKraft
        {
            get { return _gesamtKraft; }
            set { _gesamtKraft = value; }
        }

        private float[] _fLinks;

        public float[] FLinks
        {
            get { return _fLinks; }
            set { _fLinks = value; }
        }

        private float[] _fRechts;

        public float[] FRechts
        {
            get { return _fRechts; }
            set { _fRechts = value; }
        }

        private float[] _fVorne;

        public float[] FVorne
        {
            get { return _fVorne; }
            set { _fVorne = value; }
        }

        private float[] _fHinten;

        public float[] FHinten
        {
            get { return _fHinten; }
            set { _fHinten = value; }
        }


        private long[] _times;

        public long[] Times
        {
            get { return _times; }
            set { _times = value; }
        }



    }

}
