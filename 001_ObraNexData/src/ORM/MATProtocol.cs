/*
 * Holds a user text, a short comment and four integer slider values as plain settable properties.
 */
using System;

namespace ObraNex.Data.ORM
{
    public class MATProtocol
    {
        

        public MATProtocol()
        {

        }


        /// <summary>
        /// Starts as an empty string, whereas ShortComment stays null until it is set.
        /// </summary>
        private string _userText = String.Empty;

        public string UserText
        {
            get { return _userText; }
            set { _userText = value; }
        }


        public string ShortComment { get; set; }

        private int _slider1;

        public int Slider1
        {
            get { return _slider1; }
            set { _slider1 = value; }
        }

        private int _slider2;

        public int Slider2
        {
            get { return _slider2; }
            set { _slider2 = value; }
        }

        private int _slider3;

        public int Slider3
        {
            get { return _slider3; }
            set { _slider3 = value; }
        }

        private int _slider4;

        public int Slider4
        {
            get { return _slider4; }
            set { _slider4 = value; }
        }


    }
}
