/*
 * Pairs an immutable parameter name with a format string; ToString returns only the name, so
 * converting to a string drops the format.
 */
namespace ObraNex.Data.DBInterface
{
    public class TestActionParameterDescription
    {
        public TestActionParameterDescription(string name, string formatString)
        {
            Name = name;
            FormatString = formatString;
        }

        public string Name { get; }

        public string FormatString { get; }

        public override string ToString()
        {
            return Name;
        }
    }
}
