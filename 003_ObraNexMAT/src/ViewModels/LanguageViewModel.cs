/*
 * Represents one selectable language with a name and a flag image, and switches the current
 * thread's culture, UI culture and Strings.Culture to it. Apply returns a disposable that restores
 * the three previous values, so callers can wrap a temporary switch in a using block.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using DevExpress.Mvvm;
using ObraNex.MAT;
using ObraNex.MAT.Services;

namespace ObraNex.MAT.ViewModels
{
    internal class LanguageViewModel : BindableBase
    {
        private readonly string _code;
        public LanguageViewModel(string name, Bitmap flag, [Localizable(false)] string code)
        {
            _code = code;
            Name = name;
            Flag = BitmapExtensions.ImageSourceFromBitmap(flag);
        }

        public string Name { get; }
        public ImageSource Flag { get; }
        /// <summary>
        /// The Reverter is created in the try before the finally runs, so its field initializers
        /// capture the old cultures before they are replaced.
        /// </summary>
        public IDisposable Apply()
        {
            try
            {
                return new Reverter();
            }
            finally
            {
                // Keeps the current region when that combination exists: with culture de-CH and
                // code fr, fr-CH is used if known, otherwise plain fr; a culture tag without a
                // hyphen also yields plain fr.
                var tag = Thread.CurrentThread.CurrentCulture.IetfLanguageTag.Contains("-") 
                    && CultureInfo.GetCultures(CultureTypes.AllCultures).Any(x => x.IetfLanguageTag == _code + "-" + Thread.CurrentThread.CurrentCulture.IetfLanguageTag.Split('-').Last()) 
                    ? _code + "-" + Thread.CurrentThread.CurrentCulture.IetfLanguageTag.Split('-').Last() 
                    : _code;

                Thread.CurrentThread.CurrentCulture = new CultureInfo(tag);
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(tag);
                Strings.Culture = new CultureInfo(tag);
            }
        }

        private class Reverter : IDisposable
        {
            private readonly CultureInfo _oldCulture = Thread.CurrentThread.CurrentCulture;
            private readonly CultureInfo _oldUiCulture = Thread.CurrentThread.CurrentUICulture;
            private readonly CultureInfo _oldStringCulture = Strings.Culture;
            public Reverter()
            {
            }

            public void Dispose()
            {
                Thread.CurrentThread.CurrentCulture = _oldCulture;
                Thread.CurrentThread.CurrentUICulture = _oldUiCulture;
                Strings.Culture = _oldStringCulture;
            }
        }
    }
}
