/*
 * Opens a dialog for moving the test with the given ID.
 */
using System;

namespace ObraNex.MAT.ViewModels
{
    public interface ITestMovingService
    {
        void ShowMoveTestDialog(Guid testID);
    }
}
