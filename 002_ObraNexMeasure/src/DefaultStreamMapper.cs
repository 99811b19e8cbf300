/*
 * Maps input index i straight to output i of the source, so the input count equals the source's
 * output count.
 */
namespace ObraNex.Measure
{
    public class DefaultStreamMapper : AbstractStreamMapper
    {
        public DefaultStreamMapper()
            : base()
        {

        }

        public override ObraNex.DataStreams.DataStream GetInputStream(AbstractMeasureAlgorithm sourceAbstractMeasurementAlgorithm, int inputStreamIndex)
        {
            // An index at or beyond the output count gives null instead of throwing.
            if (sourceAbstractMeasurementAlgorithm.OutputDataStreamList.Count > inputStreamIndex)
                return sourceAbstractMeasurementAlgorithm.OutputDataStreamList[inputStreamIndex];
            
            return null;
        }

        public override int GetInputCount(AbstractMeasureAlgorithm sourceAbstractMeasurementAlgorithm)
        {
            return sourceAbstractMeasurementAlgorithm.OutputDataStreamList.Count;
        }
    }
}
