/*
 * Export record for a test log: four integer slider values plus long and short comment texts.
 */
namespace ObraNex.MAT.ViewModels
{
    class ExportTestLog
    {
        public int Slider1 { get; set; }
        public int Slider2 { get; set; }
        public int Slider3 { get; set; }
        public int Slider4 { get; set; }
        public string Comment { get; set; }
        public string ShortComment { get; set; }
    }
}
