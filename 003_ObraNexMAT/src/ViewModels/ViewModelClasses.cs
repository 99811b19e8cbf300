/*
 * Plain data holders for binding, none of which derive from BindableBase or raise change
 * notifications. Three of them pair a single key (a Guid, an int or a bool) with a display name.
 * AthletPersonData gathers the person, group, gender, test and image data of one athlete. It
 * starts every field at a readable default so the view shows placeholder texts until a caller
 * fills it in. Because properties only store values, a value changed after binding is not pushed
 * to the view.
 */
using System;
using System.Windows.Media.Imaging;

namespace ObraNex.MAT.ViewModels
{
    /// <summary>
    /// Klasse, die einfach eine GUID und einen String enthält. In der Block-View zu bearbeiten
    /// </summary>
    public class IdStringContainer
    {
        /// <summary>
        /// Stays Guid.Empty until ID is set.
        /// </summary>
        Guid _iD;
        String _name;

        public IdStringContainer()
        {
        }

        public Guid ID
        {
            get => _iD;
            set => _iD = value;
        }

        public String Name
        {
            get => _name;
            set => _name = value;
        }
    }

    /// <summary>
    /// Klasse, die einfach eine Nr. und einen String enthält. In der Block-View zu bearbeiten
    /// </summary>
    public class IntStringContainer
    {
        /// <summary>
        /// Defaults to 0 until Nr is set.
        /// </summary>
        int _nr;
        String _name;

        public IntStringContainer()
        {
        }

        public int Nr
        {
            get => _nr;
            set => _nr = value;
        }

        public String Name
        {
            get => _name;
            set => _name = value;
        }
    }

    /// <summary>
    /// Klasse, die einfach einen boolschen Wert und einen String enthält. In der Block-View zu bearbeiten
    /// </summary>
    public class BoolStringContainer
    {
        /// <summary>
        /// Defaults to false until State is set.
        /// </summary>
        bool _state;
        String _name;

        public BoolStringContainer()
        {
        }

        public bool State
        {
            get => _state;
            set => _state = value;
        }

        public String Name
        {
            get => _name;
            set => _name = value;
        }
    }

    /// <summary>
    /// Klasse, die die Daten des Athleten enthält, der im AthletenDashboard angezeigt wird
    /// </summary>
    public class AthletPersonData
    {
        /// <summary>
        /// Text fields start as empty strings rather than null, so bindings and string operations
        /// get a value even before data is loaded.
        /// </summary>
        Guid _athleId = Guid.Empty;
        String _firstName = String.Empty;
        String _lastName = String.Empty;
        String _group = String.Empty;
        String _subGroup = String.Empty;
        /// <summary>
        /// A gender ID of 0 pairs with the unknown-gender text set below. The ID and its text are
        /// separate fields, so a caller setting one must also set the other.
        /// </summary>
        int _genderID = 0;
        /// <summary>
        /// These localized placeholders are read from Strings when the object is constructed, using
        /// whatever culture is active at that moment.
        /// </summary>
        String _genderText = Strings.AthletPersonData_UnknownGender;
        String _lastTestDate = Strings.AthletPersonData_NoLastTest;
        /// <summary>
        /// LastDate and LastTestDate are independent; setting the date does not update the display
        /// text.
        /// </summary>
        DateTime? _lastDate = null; 
        /// <summary>
        /// Likewise, NrTests and NrTestsText are stored separately and must be kept consistent by
        /// the caller.
        /// </summary>
        int _nrTests = 0;
        String _nrTestsText = Strings.AthletPersonData_NoNumberOfTests;
        BitmapImage _image = null;

        public AthletPersonData()
        {
        }

        public Guid AthleId
        {
            get=> _athleId;
            set=> _athleId = value;
        }

        public String FirstName
        {
            get=> _firstName;
            set=> _firstName = value;
        }

        public String LastName
        {
            get=> _lastName;
            set=> _lastName = value;
        }

        public String Group
        {
            get=> _group;
            set=> _group = value;
        }

        public String SubGroup
        {
            get=> _subGroup;
            set=> _subGroup = value;
        }
 
        /// <summary>
        /// The group and subgroup IDs are separate from the Group and SubGroup names and default to
        /// Guid.Empty.
        /// </summary>
        public Guid SubGroupID
        {
            get;
            set;
        }

        public Guid GroupID
        {
            get;
            set;
        }

        public int GenderID
        {
            get=> _genderID;
            set=> _genderID = value;
        }

        public String GenderText
        {
            get=> _genderText;
            set=> _genderText = value;
        }

        public String LastTestDate
        {
            get=> _lastTestDate;
            set=> _lastTestDate = value;
        }

        public DateTime? LastDate
        {
            get => _lastDate;
            set => _lastDate = value;
        }

        public int NrTests
        {
            get=> _nrTests;
            set=> _nrTests = value;
        }

        public String NrTestsText
        {
            get=> _nrTestsText;
            set=> _nrTestsText = value;
        }

        public BitmapImage Image
        {
            get=> _image;
            set=> _image = value;
        }
      
        /// <summary>
        /// Null until set, unlike the text fields, which have defaults.
        /// </summary>
        public DateTime? BirthDay
        {
            get;
            set;
        }
    }
}
