/*
 * Selects a detail diagram by index through a DevExpress command, exposing the selection, its
 * index, a Start and End date and a close call.
 */
using DevExpress.Mvvm;
using System;

namespace ObraNex.MAT.ViewModels
{
    public interface ISelectDetailViewModel
    {
        DiagramWithHeaderViewModel SelectedDetail { get; }
        DelegateCommand<int> SelectDetailCommand { get; }
        int SelectedDetailIndex { get; }

        void CloseDetailWindow();
        DateTime Start { get; }
        DateTime End { get; }
    }
}
