/*
 * Holds an array of doubles spread evenly across a value range, fills it with a normal density
 * curve, transforms it in place, and regroups it into coarser bins for display. Fill, scale,
 * normalize and add all change the same array and return it, so they can be chained. Bin reads the
 * array without changing it, and BinsToString formats what Bin returns. The Values setter can swap
 * in any array, even null, which Length and Sum report as zero.
 */
namespace MAT
{
    using System;

    class ViewConverter
    {
        private double[] values = null;
        private double minValue = 0;
        private double maxValue = 1;

        /// <summary>
        /// Sizes below two throw, so a new instance always has at least two samples. The range
        /// defaults to -1..1 and replaces the field defaults.
        /// </summary>
        public ViewConverter(int size, double minValue = -1, double maxValue = 1)
        {
            if (size > 1)
            {
                this.values = new double[size];
                this.minValue = minValue;
                this.maxValue = maxValue;
            }
            else
            {
                throw new ArgumentOutOfRangeException("size", "size must be more than one");
            }
        }

        public double[] Values
        {
            get { return this.values; }
            set { this.values = value; }
        }

        public double MinValue
        {
            get { return this.minValue; }
            set { this.minValue = value; }
        }

        public double MaxValue
        {
            get { return this.maxValue; }
            set { this.maxValue = value; }
        }

        public int Length
        {
            get
            {
                if (this.values != null)
                {
                    return this.values.Length;
                }
                return 0;
            }
        }

        public double Sum
        {
            get
            {
                if (this.values != null)
                {
                    double result = 0;
                    for (int i = 0; i < this.values.Length; i++)
                    {
                        result += this.values[i];
                    }
                    return result;
                }
                return 0;
            }
        }

        public double[] FillNormalDistribution(double mean, double sd, double area = 1)
        {
            if ((this.values != null) && (this.values.Length > 0))
            {
                double range = this.maxValue - this.minValue;
                if (sd <= 0)
                    sd = 1;
                int i;
                double x;
                // Each sample sits at the left edge of its slot. For size 4 over -1..1, the width
                // is 0.5 and x runs -1, -0.5, 0, 0.5, so maxValue itself is never sampled.
                double pdc_width = range / this.values.Length;
                for (i = 0; i < this.values.Length; i++)
                {
                    x = this.minValue + i * pdc_width;
                    double y = 1.0 / (Math.Sqrt(2.0 * Math.PI) * sd) * Math.Exp(-0.5 * Math.Pow((x - mean) / sd, 2));  // PDF of Normal distribution
                    // The result is the density scaled by area, not a sum that equals area; call
                    // Normalize if the samples must add up to one.
                    this.values[i] = y * area;
                }
            }
            return this.values;
        }

        public double[] ScaleAndShift(double factor, double offset)
        {
            if (this.values != null)
            {
                for (int i = 0; i < this.values.Length; i++)
                {
                    this.values[i] = this.values[i] * factor + offset;
                }
            }
            return this.values;
        }

        public double[] Normalize()
        {
            if (values != null)
            {
                int i;
                double sum = 0;
                for (i = 0; i < values.Length; i++)
                {
                    sum += values[i];
                }
                // The sum includes negative values. When it is zero or negative, the array is left
                // unchanged rather than divided.
                if (sum > 0)
                {
                    for (i = 0; i < values.Length; i++)
                    {
                        values[i] = values[i] / sum;
                    }
                }
            }
            return values;
        }

        public double[] Add(ViewConverter source)
        {
            // The source must not be null. A source holding a null array has Length 0 and adds
            // nothing.
            int size = source.Length;
            if (this.values != null)
            {
                if (size > 0)
                {
                    // Only the overlapping prefix is added. Extra elements in either array are
                    // left as they are.
                    int min_size = this.values.Length;
                    if (min_size > size)
                        min_size = size;

                    int i;
                    double[] new_values = source.Values;
                    for (i = 0; i < min_size; i++)
                    {
                        this.values[i] = this.values[i] + new_values[i];
                    }
                }
            }
            return this.values;
        }

        public double[] Bin(int binSize)
        {
            double[] result = null;
            if ((this.values == null) || (this.values.Length < 2))
                return result;
            if (binSize <= 0)
                return result;
            if (binSize > this.values.Length)
                binSize = this.values.Length;
            result = new double[binSize];
            int i, result_index;
            // The ratio is samples per bin and may be fractional. The leftover fraction carries
            // into the next bin, so bins alternate in size. For 10 samples and 4 bins the ratio is
            // 2.5: the bins sum samples 0–2, 3–4, 5–7 and 8–9.
            double ratio_pdc = (double)this.values.Length / (double)binSize;
            double current_pdc = 0;
            double current_bucket = 0;
            result_index = 0;
            for (i = 0; i < this.values.Length; i++)
            {
                current_bucket += 1;
                current_pdc += this.values[i];
                if (current_bucket >= ratio_pdc)
                {
                    current_bucket -= ratio_pdc;
                    result[result_index] = current_pdc;
                    current_pdc = 0;
                    result_index++;
                }
            }
            // Rounding can leave the last bin unfilled inside the loop, so its partial sum is
            // stored here.
            if (result_index < binSize)
            {
                result[result_index] = current_pdc;
            }
            return result;
        }
        public string BinsToString(int binSize)
        {
            string result = String.Empty;
            double[] data = Bin(binSize);
            if (data != null)
            {
                if (data.Length > 0)
                {
                    for (int i = 0; i < data.Length; i++)
                    {
                        // Each value is written with up to four decimals and followed by a space,
                        // so the string ends with a space. It is empty when Bin returns null.
                        result += data[i].ToString("##0.####") + " ";                        
                    }
                }
            }
            return result;
        }
    }
}
