/*
 * Marks a property with either a parameter number or a property name; whichever constructor runs,
 * the other value stays null.
 */
using System;

namespace ObraNex.MAT.ViewModels
{
    [AttributeUsage(AttributeTargets.Property)]
    public class ParameterIndexAttribute : Attribute
    {
        public ParameterIndexAttribute(int index)
        {
            Index = index;
        }

        public ParameterIndexAttribute(string propertyName)
        {
            PropertyName = propertyName;
        }

        public int? Index { get; }

        public string PropertyName { get; }
    }
}
