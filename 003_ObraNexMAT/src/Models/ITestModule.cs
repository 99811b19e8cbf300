/*
 * Contract for a test suite, identified by Name and TestSuiteID, that supplies texts for the
 * current test action, done states, ProfilDataPoint values for an athlete profile and a test date,
 * and target values keyed by string for the current parameter.
 */
using ObraNex.Data.ORM;
using System;
using System.Collections.Generic;

namespace ObraNex.MAT.Models
{
    public interface ITestModule
    {
        (string ActionText, IReadOnlyList<string> ToDoText, IReadOnlyList<string> ToolTipText) GetTodo(MldTestActions currentTestAction);
        /// <summary>
        /// The done states come back as plain object, so callers must know the concrete type the
        /// implementation returns.
        /// </summary>
        object GetResetDoneStatus();
        object GetGewichtDoneStatus();
        object PostProcessNewAction(TestDescriptionModel athletTestDescriptionModel);
        IReadOnlyCollection<ViewModels.ProfilDataPoint> GetDataPoints(AthletProfileModel athletProfileModel, string name, ViewModels.ParameterViewModel currentParameter, string testDatum);
        string Name { get; }
        Guid TestSuiteID { get; }
        int InitialParameterIndex { get; }
        IReadOnlyDictionary<string, double> GetZielValues(MldTestActions zielwertTestActions, ViewModels.ParameterViewModel currentParameter);
    }
}
