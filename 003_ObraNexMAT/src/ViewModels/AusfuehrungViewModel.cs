/*
 * Represents one execution-type choice for an action, with a display label and a numeric
 * parameter, so it can be written into an MldAction and compared with one. The constructor builds
 * Name from the enum value and the suite ID. MarkedName adds a marker when the choice equals the
 * initial one. ApplyTo writes the choice, and for DropJump or Isometric suites the parameter, into
 * the action and the athlete data; Matches checks the same fields back. Equality and hashing use
 * Name alone.
 */
using DevExpress.Mvvm;
using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;
using ObraNex.MAT.Models;
using System;

namespace ObraNex.MAT.ViewModels
{
    public class AusfuehrungViewModel : BindableBase
    {
        public string Name { get; }

        public string MarkedName { get; }

        private readonly Guid _testSuiteID;

        private readonly MldAction.ExecutionTypeEnum _ausfuehrung;

        private readonly double _parameter;

        private readonly TestDescriptionModel _athletTestDescriptionModel;

        public MldAction.ExecutionTypeEnum ExecutedAusfuehrung => _ausfuehrung;

        public AusfuehrungViewModel(Guid testSuiteID, MldAction.ExecutionTypeEnum ausfuehrung, double parameter, TestDescriptionModel athletTestDescriptionModel, int? initialAusführung)
        {
            _testSuiteID = testSuiteID;
            _ausfuehrung = ausfuehrung;
            _parameter = parameter;
            _athletTestDescriptionModel = athletTestDescriptionModel;
            switch (ausfuehrung)
            {
                case MldAction.ExecutionTypeEnum.stato:
                    Name = Strings.AusfuehrungViewModel_Stato;
                    break;
                case MldAction.ExecutionTypeEnum.elasto:
                    Name = Strings.AusfuehrungViewModel_Elasto;
                    break;
                case MldAction.ExecutionTypeEnum.einbeinLinks:
                    // Only the Isometric suite formats the parameter into the left-leg label;
                    // other suites get the plain label.
                    Name = testSuiteID == CycDBConstants.Isometric ? string.Format(Strings.AusfuehrungViewModel_LinksMitKniewinkel, _parameter) : Strings.AusfuehrungViewModel_Links;
                    break;
                case MldAction.ExecutionTypeEnum.einbeinRechts:
                    Name = testSuiteID == CycDBConstants.Isometric ? string.Format(Strings.AusfuehrungViewModel_RechtsMitKniewinkel, _parameter) : Strings.AusfuehrungViewModel_Rechts;
                    break;
                case MldAction.ExecutionTypeEnum.reaktiv:
                    Name = string.Format(Strings.AusfuehrungViewModel_Reaktiv, parameter);
                    break;
                case MldAction.ExecutionTypeEnum.unbekannt:
                    // A negative parameter selects the label with no formatted value; zero or more
                    // is formatted in.
                    Name = _parameter < 0 ? Strings.AusfuehrungViewModel_BeidbeinigMitUnbekanntemKniewinkel : string.Format(Strings.AusfuehrungViewModel_BeidbeinigMitKniewinkel, _parameter);
                    break;
                default:
                    Name = Strings.AusfuehrungViewModel_Undefiniert;
                    break;
            }
            // A null initial value never matches; if it equals the enum's int value, e.g. Name "X"
            // becomes "X *".
            MarkedName = initialAusführung == (int)ausfuehrung ? $"{Name} *" : Name;
        }

        public void ApplyTo(MldAction action)
        {
            action.Ausfuehrung = _ausfuehrung;
            _athletTestDescriptionModel.AthletDataM.setActionExecutionType(action.ExecutedActionID, action.Ausfuehrung, false);
            // Only DropJump and Isometric suites store the parameter, each in its own ArrayData
            // slot and athlete-data setter; other suites change only the execution type.
            if (_testSuiteID == CycDBConstants.DropJump)
            {
                action.ArrayData[22] = _parameter;
                _athletTestDescriptionModel.AthletDataM.SetSollabsprunghoehe(action.ExecutedActionID, _parameter);
            }
            else if (_testSuiteID == CycDBConstants.Isometric)
            {
                action.ArrayData[23] = _parameter;
                _athletTestDescriptionModel.AthletDataM.SetKniewinkel(action.ExecutedActionID, _parameter);
            }
        }

        public bool Matches(MldAction action)
        {
            if (_ausfuehrung == action.Ausfuehrung)
            {
                // For DropJump, index 22 must be within 0.001 of the parameter after taking its
                // absolute value, so a stored -30.0004 matches 30; reaktiv skips this check.
                if (_testSuiteID != CycDBConstants.DropJump || action.Ausfuehrung == MldAction.ExecutionTypeEnum.reaktiv || Math.Abs(_parameter - Math.Abs(action.ArrayData[22])) < 0.001)
                {
                    // Isometric suites also require index 23 to match within the same tolerance;
                    // all others pass here.
                    return _testSuiteID == CycDBConstants.Isometric ? Math.Abs(_parameter - Math.Abs(action.ArrayData[23])) < 0.001 : true;
                }
            }
            return false;
        }

        /// <summary>
        /// Only Name is compared, so two instances with different suites or parameters but the same
        /// label are equal.
        /// </summary>
        protected bool Equals(AusfuehrungViewModel other)
        {
            return string.Equals(Name, other.Name);
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((AusfuehrungViewModel)obj);
        }

        public override int GetHashCode()
        {
            return Name.GetHashCode();
        }

        public static bool operator ==(AusfuehrungViewModel left, AusfuehrungViewModel right)
        {
            // object.Equals handles null on either side before calling the overridden Equals.
            return object.Equals(left, right);
        }

        public static bool operator !=(AusfuehrungViewModel left, AusfuehrungViewModel right)
        {
            return !object.Equals(left, right);
        }
    }
}
