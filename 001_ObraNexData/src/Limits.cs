namespace ObraNex.Data
{
    /// <summary>
    /// Limits and defaults of stored values.
    /// </summary>
    public static class Limits
    {
        /// <summary>
        /// Value of a protocol slider that was never set; the readers return it for a missing column, as MATProtocol starts with it.
        /// </summary>
        public const int defaultSlider = 0;
    }
}
