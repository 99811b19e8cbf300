/*
 * Edits one scheduled test appointment. The constructor loads the appointment record using the ID
 * of the given TerminViewModel. The Anfang and TestSuite setters change that record, save it
 * through the training database and copy the changed values back onto the TerminViewModel. A
 * preview image comes from the exercise template whose ID equals the appointment's DatenID. It is
 * loaded at construction and again whenever the suite changes.
 */
using System.Linq;
using System.Windows.Media.Imaging;
using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;
using ObraNex.MAT.Models;

namespace ObraNex.MAT.ViewModels
{
    internal class GeplanterTestDetailViewModel : DevExpress.Mvvm.BindableBase
    {
        private readonly TerminViewModel _terminViewModel;
        private readonly IDBTrTInterface _trainingDatabase;
        private readonly TrainingCommonDataModel _trainingCommonDataModel;

        private readonly Termin _termin;
        private BitmapImage _bild;

        public GeplanterTestDetailViewModel(TerminViewModel terminViewModel, IDBTrTInterface trainingDatabase, TrainingCommonDataModel trainingCommonDataModel)
        {
            _terminViewModel = terminViewModel;
            _trainingDatabase = trainingDatabase;
            _trainingCommonDataModel = trainingCommonDataModel;

            _termin = trainingDatabase.getTermin(terminViewModel.ID);

            // The empty-Guid entry comes first because the TestSuite getter falls back to the
            // first entry when DatenID matches no suite.
            TestSuites = new[]
            {
                new IdAndName(System.Guid.Empty, Strings.GeplanterTestDetailViewModel_KeinTesttyp),
                new IdAndName(CycDBConstants.LoadedJump, CycDBConstants.GetTestSuiteName(CycDBConstants.LoadedJump)),
                new IdAndName(CycDBConstants.BaseJump, CycDBConstants.GetTestSuiteName(CycDBConstants.BaseJump)),
                new IdAndName(CycDBConstants.DropJump, CycDBConstants.GetTestSuiteName(CycDBConstants.DropJump)),
                new IdAndName(CycDBConstants.Isometric, CycDBConstants.GetTestSuiteName(CycDBConstants.Isometric))
            };

            var model = _trainingCommonDataModel.getUebungsVorlageModel(_termin.DatenID);
            // Assigned to the field, so no change notification is raised here; a null model leaves
            // the image null.
            _bild = model?.BildImage1.ByteArrayToBitmapImage();
        }

        public System.DateTime Anfang
        {
            get
            {
                return _termin.Anfang;
            }
            set
            {
                // An unchanged value or a time earlier than now is ignored, so nothing is saved or
                // notified.
                if (_termin.Anfang == value || value < System.DateTime.Now)
                    return;

                _termin.Anfang = value;
                // Every appointment is one hour long: a start of 10:00 gives an end of 11:00.
                _termin.Ende = value + System.TimeSpan.FromHours(1);
                var terminSaved = _trainingDatabase.updateTermin(_termin);

                _terminViewModel.Anfang = _termin.Anfang;
                _terminViewModel.Ende = _termin.Ende;

                RaisePropertyChanged();
            }
        }

        public System.Collections.Generic.IReadOnlyCollection<IdAndName> TestSuites { get; }

        public IdAndName TestSuite
        {
            get
            {
                // An unknown or empty DatenID yields the first entry, the no-test-type choice.
                var result = TestSuites.FirstOrDefault(x => x.ID == _termin.DatenID);
                if (result == null)
                    result = TestSuites.First();
                return result;
            }
            set
            {
                if (value == null)
                    return;

                _termin.DatenID = value.ID;
                var terminSaved = _trainingDatabase.updateTermin(_termin);

                _terminViewModel.TestIcon = CycDBConstants.GetTestSuiteIcon(value.ID);

                RaisePropertyChanged();

                var model = _trainingCommonDataModel.getUebungsVorlageModel(value.ID);
                // Going through the Bild setter raises its change notification.
                Bild = model?.BildImage1.ByteArrayToBitmapImage();
            }
        }

        public BitmapImage Bild
        {
            get { return _bild; }
            set { SetValue(ref _bild, value); }
        }
    }
}
