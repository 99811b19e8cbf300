/*
 * Shows live centre-of-pressure data from the measuring chain in a small panel and in an optional
 * large window, both sharing this view model. initViewModel must run after MFactory is set. It
 * reads the global model and measure provider, seeds PlatformConfig and LastPos, then registers
 * copCB as the measure model's callback. Each frame passed to copCB replaces the curve, forces and
 * platform size in CopCurveData and bumps LastPos so bindings redraw. ShowBigCOPCommand and the
 * window's Closed handler keep at most one large window, with ShowResetButton true only while it
 * is open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObraNex.MAT.Models;
using DevExpress.Mvvm;
using System.Windows;
using ObraNex.Data.ORM;
using ObraNex.MAT.ViewModels;
using DevExpress.Xpf.Grid;
using System.Windows.Media;
using ObraNex.ElroLin;
using static ObraNex.ElroLin.ObraNexCOP;
using DevExpress.Mvvm.DataAnnotations;
using ObraNex.MAT.Views;
using ObraNex.Measure;

namespace ObraNex.MAT.ViewModels
{
    /// <summary>
    /// Derives from the DevExpress ViewModelBase so the [Command] methods below are exposed as
    /// commands to the views.
    /// </summary>
    public class CenterOfPreasureViewModel : ViewModelBase
    {
        private ModelFactory _mFactory;
        private long _lastPos;
        private COPData _copCurveData;
        private bool _showNumbers;
        private GlobalModel _globalModel;
        private Window _copWindow;
        private bool _showResetButton;

        /// <summary>
        /// LastPos starts at 4, the same value initViewModel resets it to.
        /// </summary>
        public CenterOfPreasureViewModel()
        {
            _lastPos = 4;
            _showNumbers = false;
            _showResetButton = false;
        }

        public ModelFactory MFactory { get => _mFactory; set => _mFactory = value; }

        public long LastPos
        {
            get => _lastPos;
            set
            {
                SetValue(ref _lastPos, value, nameof(LastPos));
            }

        }

        /// <summary>
        /// Created on first read so bindings and initViewModel never get null. A null assigned
        /// through the setter is replaced by a new COPData on the next read.
        /// </summary>
        public COPData CopCurveData
        {
            get
            {
                if (_copCurveData == null)
                {
                    _copCurveData = new COPData();
                }
                return _copCurveData;
            }
            set
            {
                _copCurveData = value;
                RaisePropertyChanged();
            }
        }

        public bool ShowNumbers
        {
            get => _showNumbers;
            set
            {
                SetValue(ref _showNumbers, value, nameof(ShowNumbers));
            }
        }

        /// <summary>
        /// Returns false without registering the callback when there is no GlobalModel or no
        /// MeasureProvider. A null MFactory throws a NullReferenceException on the first line.
        /// </summary>
        public bool initViewModel()
        {
            _globalModel = _mFactory.GlobalModel;
            if (_globalModel == null)
            {
                return false;
            }

            if (_globalModel.MeasureProvider == null)
            {
                return false;
            }
            MeasureModel measureModel = _mFactory.MeasureModel;
            // Sets the platform configuration before the first data frame arrives, once a
            // measuring chain has given the provider its geometry.
            if (_globalModel.MeasureProvider.Geometry != null)
                CopCurveData.PlatformConfig = (int)_globalModel.MeasureProvider.Geometry.config;
            // SetValue raises only on change, so the explicit raise after it makes bindings
            // refresh even when LastPos was already 4.
            LastPos = 4;
            RaisePropertyChanged(() => LastPos);
            
            if (measureModel != null)
            {
                // From here on, each frame from the measure model reaches copCB. With no
                // MeasureModel the method still returns true, but nothing updates.
                measureModel.CopCB = copCB;
            }

            return true;
        }

        private void copCB(List<double[]> coordinates, double[] relativForces, double totalForce)
        {
            if (coordinates != null && relativForces != null)
            {
                // A frame with fewer than two coordinate entries leaves the current data and
                // LastPos unchanged.
                if (coordinates.Count < 2)
                {
                    return;
                }
                if (_copCurveData == null)
                {
                    _copCurveData = new COPData();
                }
                _copCurveData.CopCurveList = coordinates;
                _copCurveData.RelativForces = relativForces;
                _copCurveData.TotalForce = totalForce;

                // Without geometry, the sizes and configuration fall back to 0 instead of keeping
                // values from an earlier frame.
                if (_globalModel != null && _globalModel.MeasureProvider != null && _globalModel.MeasureProvider.Geometry != null)
                {
                    _copCurveData.XSize = _globalModel.MeasureProvider.Geometry.XSize;
                    _copCurveData.YSize = _globalModel.MeasureProvider.Geometry.YSize;
                    _copCurveData.PlatformConfig = (int)_globalModel.MeasureProvider.Geometry.config;
                }
                else
                {
                    _copCurveData.XSize = 0;
                    _copCurveData.YSize = 0;
                    _copCurveData.PlatformConfig = 0;
                }
                // The COPData fields are set in place; LastPos and CopCurveData are raised for them.
                LastPos++;
                RaisePropertyChanged(() => LastPos);
                RaisePropertyChanged(() => CopCurveData);
            }
            else
            {
                // A frame missing coordinates or forces keeps the old curve but zeroes the
                // configuration and total force. It raises nothing, so the view shows the change
                // only on its next refresh.
                _copCurveData.PlatformConfig = 0;
                _copCurveData.TotalForce = 0;
            }
        }

        [Command]
        public void ShowBigCOPCommand()
        {
            // Only one large window exists at a time; a second command brings the open one to the
            // front. It binds to this same instance, so it shows the same data as the small panel.
            if (_copWindow == null)
            {
                _copWindow = new CenterOfPreasureView();
                _copWindow.Closed += _copWindow_Closed;
                _copWindow.DataContext = this;
                _copWindow.Show();
            }
            else
            {
                _copWindow.Activate();
            }
            ShowResetButton = true;
        }

        private void _copWindow_Closed(object sender, EventArgs e)
        {
            // Clearing the reference lets the next command build a fresh window, since a closed
            // WPF window cannot be shown again.
            _copWindow = null;
            ShowResetButton = false;
        }

        [Command]
        public void CloseCOP()
        {
            // Close runs _copWindow_Closed, which clears the reference and hides the reset button.
            if (_copWindow != null)
            {
                _copWindow.Close();
            }
        }

        public bool ShowResetButton
        {
            get => _showResetButton;
            set => SetValue(ref _showResetButton, value, nameof(ShowResetButton));
        }
    }
}
