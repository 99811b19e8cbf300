/*
 * Wraps a Trainingsbereich entity and exposes its Bild bytes as a BitmapImage. The bytes are
 * decoded at once in the constructor and again lazily after the entity changes, and an assigned
 * image is encoded back into the entity.
 */
using System.Windows.Media.Imaging;
using ObraNex.Data.ORM;

namespace ObraNex.MAT.Models
{
    // ReSharper disable once UnusedType.Global
    // ReSharper disable once ClassNeverInstantiated.Global
    public class TrainingsBereichContainer
    {
        private Trainingsbereich _trainingsBereich;
        private BitmapImage _bildImage;

        #region Constructors, Init

        public TrainingsBereichContainer()
        {
            initModel(null);
        }

        public TrainingsBereichContainer(Trainingsbereich tb)
        {
            initModel(tb);
        }

        private void initModel(Trainingsbereich tb)
        {
            _trainingsBereich = tb;
            if (tb != null)
            {
                _bildImage = ModelTools.ByteArrayToBitmapImage(tb.Bild);
            }
        }

        #endregion


        #region Properties

        public Trainingsbereich TrainingsBereich
        {
            get => _trainingsBereich;
            set
            {
                // Only a different reference clears the cached image, so the getter decodes the
                // new entity's bytes on the next read.
                if (!ReferenceEquals(_trainingsBereich, value))
                {
                    _bildImage = null;
                }
                _trainingsBereich = value;
            }
        }

        public BitmapImage BildImage
        {
            get
            {
                // If decoding yields null, the next read tries again.
                if (_bildImage == null && _trainingsBereich != null)
                {
                    _bildImage = ModelTools.ByteArrayToBitmapImage(_trainingsBereich.Bild);
                }
                return _bildImage;
            }
            set
            {
                _bildImage = value;
                if (_trainingsBereich != null)
                {
                    // The entity's Bild is rewritten at once, so it stays the source for later
                    // decoding.
                    _trainingsBereich.Bild = ModelTools.BitmapImageToByteArray(_bildImage);
                }
            }
        }

        #endregion
    }
}
