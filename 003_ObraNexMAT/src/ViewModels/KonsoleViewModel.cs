/*
 * Polls a ConsoleReport every two seconds on the UI dispatcher and copies its text into the
 * bindable KonsolenText. init must be called to start the polling, and ticks before ConsolData is
 * set do nothing.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using System;
using System.Windows.Threading;
using ObraNex.MAT.Models;

namespace ObraNex.MAT.ViewModels
{
    public class KonsoleViewModel : ViewModelBase
    {
        #region Felder und Properties
        private ConsoleReport _consolData;

        public ConsoleReport ConsolData
        {
            get => _consolData; set => _consolData = value;
        }

        private string _konsolenText = string.Empty;

        public string KonsolenText { get => _konsolenText;      set { SetValue(ref _konsolenText, value); } }

        private DispatcherTimer timer;

        #endregion
        public KonsoleViewModel()
        {
          
            
        }
        #region Methoden
        /// <summary>
        /// Reuses an existing timer rather than replacing it.
        /// </summary>
        public void init()
        {
            if (timer == null)
            {
                timer = new DispatcherTimer();       
            }
            timer.Interval = new TimeSpan(0, 0, 2);
            timer.Tick += CyclicUpdater;
            timer.Start();
        }

        private void CyclicUpdater(object sender, EventArgs e)
        {
            if(_consolData == null)
                return;

            // The displayed text changes only on a tick, so the effect of Clear appears within up
            // to two seconds.
            KonsolenText = _consolData.getAllLines(true, false);
            

        }
        #endregion

        #region Commands
        [Command]
        public void Clear()
        {
            if(_consolData != null)
                _consolData.clear();
        }

        #endregion
    }
}
