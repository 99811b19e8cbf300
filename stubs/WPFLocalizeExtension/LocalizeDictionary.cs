// Stand-in for WPFLocalizeExtension: the dictionary's Culture, which sets the UI culture of the running thread.
using System.Globalization;
using System.Threading;

namespace WPFLocalizeExtension.Engine
{
    public class LocalizeDictionary
    {
        public static LocalizeDictionary Instance { get; } = new LocalizeDictionary();

        public CultureInfo Culture
        {
            get => Thread.CurrentThread.CurrentUICulture;
            set => Thread.CurrentThread.CurrentUICulture = value;
        }
    }
}

namespace WPFLocalizeExtension.Extensions
{
    internal static class NamespaceAnchor { }
}
