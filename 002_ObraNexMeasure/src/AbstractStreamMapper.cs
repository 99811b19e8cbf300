/*
 * Defines how an algorithm counts and fetches its input streams from a source algorithm's output
 * list, by index.
 */
namespace ObraNex.Measure
{
    public abstract class AbstractStreamMapper
    {

        public abstract int GetInputCount(AbstractMeasureAlgorithm sourceAbstractMeasurementAlgorithm);
        public abstract ObraNex.DataStreams.DataStream GetInputStream(AbstractMeasureAlgorithm sourceAbstractMeasurementAlgorithm, int intpuStreamIndex);

    }
}
