/*
 * Wraps a ring buffer of double samples together with a measured quantity and a sampling
 * frequency. Static helpers combine several such streams over the stretch of stream positions that
 * all of them hold. GetMaxFirst and GetMinLast give the start and end of that common range, and
 * GetSumFromList and GetSumFromTo add the streams sample by sample over it through
 * RingBuffer.getDataBlock. Positions are the absolute sample numbers kept by the ring buffer, not
 * array indices.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObraNex.DataStreams
{
    /// <summary>
    /// ein Signal soll anhand seines incrementierenden Zählwertes einmalig im gesamten Nutzungszeitraum identifizierbar sein
    /// bei einem Signal, das z.B. der Messwert einer Messung ist wird die ID diesem Messwert zugehörig permanent hinterlegt und darüber identifizierbar.
    /// 
    /// Mit dieser Identifizierbarkeit soll sichergestellt werden, dass eine aus Signalen zusammengesetzte Ausgabe auch zwingend identische (bezogene) Signale verwendet.
    /// 
    /// (Identität der Signale kann eindeutig nachgewiesen werden)
    /// 
    /// </summary>
    public class DataStream : RingBuffer<double>
    {
        public enum Messgroessen
        {
            keine = 0,
            undefiniert,
            Spannung,
            Strom,
            Beschleunigung,
            Geschwindigkeit,
            Weg,
            Kraft,
            Masse,
            Zeit
        }
        private Messgroessen _messgroesse;
        private double _frequenz;

        /// <summary>
        /// Creates a buffer of 1000 samples. Unlike the other constructor, it leaves Messgroesse at
        /// keine (the enum's 0) and Frequenz at 0.0.
        /// </summary>
        public DataStream()
            : base(1000)
        {
        }

        public DataStream(long Length) 
            : base(Length)
        {
            _messgroesse = Messgroessen.keine;
            _frequenz = 1.0;
        }

        public Messgroessen Messgroesse
        {
            get { return _messgroesse; }
            set
            {
                _messgroesse = value;
            }
        }

        public double Frequenz
        {
            get 
            {
                return _frequenz;
            }
            set 
            {
                // Zero is accepted; only negative frequencies are rejected.
                if (value < 0.0)
                {
                    throw new ArgumentOutOfRangeException ("value", "RingBuffer.Frequenz");
                }
                _frequenz = value;
            }
        }        
    }

    /// <summary>
    /// Each Get* helper throws for a null or empty list and returns 0 when the first entry is null.
    /// At the first later null entry it stops and returns the value gathered from the entries
    /// before it.
    /// </summary>
    public static class DataStreamTools
    {
        public static long GetMaxFirst(List<DataStream> DS)
        {
            if (DS == null)
            {
                throw new ArgumentNullException("DS", "DataStreamTools.GetMaxFirst: DS = null");
            }

            int i;
            int boundary = DS.Count;

            if (boundary <= 0)
            {
                throw new ArgumentOutOfRangeException("DS", "DataStreamTools.GetMaxFirst: zu wenig Eingangsdaten");
            }

            if (DS[0] == null)
            {
                return 0;
            }

            // The largest First over all streams is the earliest position that every stream still
            // holds.
            long first = DS[0].First;

            for (i = 1; i < boundary; i++)
            {
                if (DS[i] == null)
                {
                    return first;
                }

                long l = DS[i].First;

                if (l > first)
                {
                    first = l;
                }
            }

            return first;
        }

        public static long GetMinLast(List<DataStream> DS)
        {
            if (DS == null)
            {
                throw new ArgumentNullException("DS", "DataStreamTools.GetMinLast: DS = null");
            }

            int i;
            int boundary = DS.Count;

            if (boundary <= 0)
            {
                throw new ArgumentOutOfRangeException("DS", "DataStreamTools.GetMinLast: zu wenig Eingangsdaten");            
            }

            if (DS[0] == null)
            {
                return 0;
            }

            // The smallest Last is the exclusive position up to which every stream holds data;
            // with GetMaxFirst it bounds the range common to all streams.
            long last = DS[0].Last;

            for (i = 1; i < boundary; i++)
            {
                if (DS[i] == null)
                {
                    return last;
                }

                long l = DS[i].Last;

                if (l < last)
                {
                    last = l;
                }
            }

            return last;
        }

        public static long GetMaxLast(List<DataStream> DS)
        {
            if (DS == null)
            {
                throw new ArgumentNullException("DS", "DataStreamTools.GetMaxLast: DS = null");
            }

            int i;
            int boundary = DS.Count;

            if (boundary <= 0)
            {
                throw new ArgumentOutOfRangeException("DS", "DataStreamTools.GetMaxLast: zu wenig Eingangsdaten");            
            }

            if (DS[0] == null)
            {
                return 0;
            }

            // The largest Last marks the end of the newest data in any stream.
            long last = DS[0].Last;

            for (i = 1; i < boundary; i++)
            {
                if (DS[i] == null)
                {
                    return last;
                }

                long l = DS[i].Last;

                if (l > last)
                {
                    last = l;
                }
            }

            return last;
        }

        public static long GetMinFirst(List<DataStream> DS)
        {
            if (DS == null)
            {
                throw new ArgumentNullException("DS", "DataStreamTools.GetMinFirst: DS = null");
            }

            int i;
            int boundary = DS.Count;

            if (boundary <= 0)
            {
                throw new ArgumentOutOfRangeException("DS", "DataStreamTools.GetMinFirst: zu wenig Eingangsdaten");              
            }

            if (DS[0] == null)
            {
                return 0;
            }

            // The smallest First is the oldest position held by any stream.
            long first = DS[0].First;

            for (i = 1; i < boundary; i++)
            {
                if (DS[i] == null)
                {
                    return first;
                }

                long l = DS[i].First;

                if (l < first)
                {
                    first = l;
                }
            }

            return first;
        }

        public static double[] GetSumFromList(List<DataStream> DS, long from, long minSize, out long von)
        {
            von = from;

            long maxFirst = GetMaxFirst(DS);
            long minLast = GetMinLast(DS);

            // from is raised to the common start; if it then lies past the common end there is no
            // overlap and null is returned. Example: streams holding [10, 100) and [20, 90) with
            // from 0 give von 20 and 70 summed samples.
            if (from < maxFirst)
            {
                from = maxFirst;
            }

            if (minLast < from)
            {
                return null;
            }

            von = from;



            // restSample counts the positions in [von, minLast); fewer than minSize yields null.
            long restSample = minLast - von;

            if (restSample < minSize)
            {
                return null;
            }

            double[] sum = new double[restSample];

            double[] data;

            int c = 0;

            long count;

            while (c < DS.Count)
            {
                // A stream whose block cannot be read leaves the sum unchanged for that stream.
                if (DS[c].getDataBlock(von, minLast, out data))
                {
                    for (count = 0; count < restSample; count++)
                    {
                        sum[count] = sum[count] + data[count];
                    }
                }
                c++;
            }
            return sum;
        }

        public static double[] GetSumFromTo(List<DataStream> DS, long from, long to)
        {
            long maxFirst;
            long minLast;
            double[] sum = null;

            maxFirst = GetMaxFirst(DS);
            minLast = GetMinLast(DS);

            // Both ends are clamped into the range common to all streams. Unlike GetSumFromList
            // this never returns null, and a from equal to minLast gives an empty array.
            if (from < maxFirst)
            {
                from = maxFirst;
            }

            if (minLast < from)
            {
                from = minLast;
            }

            if (to > minLast)
            {
                to = minLast;
            }

            long von = from;
            long bis = to;
            long restSample = bis - von;

            sum = new double[restSample];

            double[] data;

            int c = 0;

            long count;

            while (c < DS.Count)
            {
                if (DS[c].getDataBlock(von, bis, out data))
                {
                    for (count = 0; count < restSample; count++)
                    {
                        sum[count] = sum[count] + data[count];
                    }
                }
                c++;
            }
            return sum;
        }
    }
}
