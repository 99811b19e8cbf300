namespace ObraNex.MAT.ViewModels
{
    /// <summary>
    /// A third-party component named in the info dialog with the address of its maker.
    /// </summary>
    public class ThirdPartyComponentViewModel
    {
        public ThirdPartyComponentViewModel(string name, string url)
        {
            Name = name;
            Url = url;
        }

        public string Name { get; }
        public string Url { get; }
    }
}
