/*
 * Contract for a fitness page view model with settable slots for its factory, AthletID, models and
 * the aspect and CenterOfPreasure view models. It creates, removes and updates models and switches
 * tests by Guid. UpdatePoints maps data points and colours to old and new point values plus a
 * colour text.
 */
using ObraNex.MAT.Models;
using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace ObraNex.MAT.ViewModels
{
    internal interface IFitnessPageViewModel
    {
        string Title { get; }
        string StatusText { get; }
        void createModels();
        void removeModels();
        void setCurrentTest(Guid testId);

        ModelFactory MFactory { get; set; }
        Guid AthletID { get; set; }
        AthletResultModel AthletResultM { get; set; }
        AthletDataModel AthletDataM { get; set; }
        AspectSelectionViewModel AspectSelectionVM { get; set; }
        CenterOfPreasureViewModel COPViewModel { get; set; }
        void Update();
        void initViewModel();

        (int oldValuePoints, int newValuePoints, string ColorText)
            UpdatePoints(
                List<FitnessViewModel.MyDataPoint> points,
                IReadOnlyList<Color> colors);
    }
}
