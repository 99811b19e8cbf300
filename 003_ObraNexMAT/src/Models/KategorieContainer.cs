/*
 * Wraps a Kategorien entity for display, turning its packed integer Farbe into a WPF Color and its
 * Bild bytes into a BitmapImage, and writing edits of either back into the entity. All
 * constructors go through initModel, which decodes both values at once. After that the color
 * getter re-reads the entity on every call, while the image stays cached until the entity
 * reference changes.
 */
using System;
using System.Collections.Generic;
using ObraNex.Data.ORM;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ObraNex.MAT.Models
{
    // ReSharper disable once ClassNeverInstantiated.Global
    public class KategorieContainer
    {
        private ObraNex.Data.ORM.Kategorien _kategorie;
        private Color _farbeColor;
        private BitmapImage _bildImage;
        private List<Belastungsbereich> _belastungsbereichList;

        #region Constructors, Init

        public KategorieContainer()
        {
            initModel(null, null);
        }

        public KategorieContainer(Kategorien kat)
        {
            initModel(kat, null);
        }

        public KategorieContainer(Kategorien kat, List<Belastungsbereich> BelastungsBereichList)
        {
            initModel(kat, BelastungsBereichList);
        }

        /// <summary>
        /// With a null entity the color falls back to opaque mid-gray (FromRgb gives alpha 255) and
        /// the image stays null; the Belastungsbereich list is stored as passed, null included.
        /// </summary>
        private void initModel(Kategorien kat, List<Belastungsbereich> BelastungsBereichList)
        {
            _kategorie = kat;
            _belastungsbereichList = BelastungsBereichList;

            _farbeColor = Color.FromRgb(128, 128, 128);
            _bildImage = null;
            if (kat != null)
            {
                // ReSharper disable once RedundantArgumentDefaultValue
                var byteArr = BitConverter.GetBytes(kat.Farbe);
                // Bytes come in BitConverter order, which is low byte first on little-endian
                // machines: Farbe 0x11223344 gives bytes 44,33,22,11, read as A=0x44, R=0x33,
                // G=0x22, B=0x11.
                _farbeColor = Color.FromArgb(byteArr[0], byteArr[1], byteArr[2], byteArr[3]);
                _bildImage = ModelTools.ByteArrayToBitmapImage(kat.Bild);
            }
        }

        #endregion


        #region Properties

        public Kategorien Kategorie
        {
            get => _kategorie;
            set
            {
                // Only a different reference drops the cached image, so BildImage decodes the new
                // entity's bytes on the next read; reassigning the same object keeps the image.
                if (!ReferenceEquals(_kategorie, value))
                {
                    _bildImage = null;
                }
                _kategorie = value;
            }
        }

        public Color FarbeColor
        {
            get
            {
                // Recomputed on each read so that changes made directly to the entity's Farbe show
                // up; the stored field is returned as is only while no entity is attached.
                if (_kategorie != null)
                {
                    var byteArr = BitConverter.GetBytes(_kategorie.Farbe);
                    _farbeColor = Color.FromArgb(byteArr[0], byteArr[1], byteArr[2], byteArr[3]);
                }

                return _farbeColor;
            }
            set
            {
                _farbeColor = value;
                if (_kategorie != null)
                {
                    // Packed as blue, green, red, alpha in BitConverter byte order before being
                    // turned into the integer column.
                    byte[] farbeArray = { value.B, value.G, value.R, value.A };

                    // ReSharper disable once RedundantArgumentDefaultValue
                    _kategorie.Farbe = BitConverter.ToInt32(farbeArray, 0);
                }
            }
        }

        /// <summary>
        /// The image is decoded lazily and kept; replacing the entity clears the cached image.
        /// </summary>
        public BitmapImage BildImage
        {
            get
            {
                if (_bildImage == null)
                {
                    if (_kategorie != null)
                    {
                        _bildImage = ModelTools.ByteArrayToBitmapImage(_kategorie.Bild);
                    }
                }
                return _bildImage;
            }
            set
            {
                _bildImage = value;
                if (_kategorie != null)
                {
                    // The new image is encoded into the entity's Bild bytes at once, so the entity
                    // stays the source the getter decodes from.
                    _kategorie.Bild = ModelTools.BitmapImageToByteArray(_bildImage);
                }
            }
        }

        public List<Belastungsbereich> BelastungsbereichList
        {
            get => _belastungsbereichList;
            set => _belastungsbereichList = value;
        }

        #endregion
    }
}
