/*
 * Maps each requested input index to a chosen output index of the source algorithm through a
 * dictionary that is filled by AddMapping.
 */
using System.Collections.Generic;
using System.Linq;

namespace ObraNex.Measure
{
    public class CustomStreamMapper : AbstractStreamMapper
    {
        private Dictionary<int, int> _mapping = new Dictionary<int, int>();

        public CustomStreamMapper()
            : base()
        {

        }

        public void AddMapping(int from, int to)
        {
            // Assigning through the indexer replaces an earlier mapping for the same input index
            // rather than throwing.
            _mapping[from] = to;
        }

        public override ObraNex.DataStreams.DataStream GetInputStream(AbstractMeasureAlgorithm sourceAbstractMeasurementAlgorithm, int intpuStreamIndex)
        {
            // An unmapped index gives null, and so does a mapped target past the source's output
            // count; for example, 0->3 with three outputs returns null.
            if (_mapping.ContainsKey(intpuStreamIndex))
            {
                int index = _mapping[intpuStreamIndex];
                if (sourceAbstractMeasurementAlgorithm.OutputDataStreamList.Count > index)
                    return sourceAbstractMeasurementAlgorithm.OutputDataStreamList[index];
            }
            return null;
        }

        public override int GetInputCount(AbstractMeasureAlgorithm sourceAbstractMeasurementAlgorithm )
        {
            // Counts the mappings alone, whatever number of outputs the source really has.
            return _mapping.Count;
        }
    }
}
