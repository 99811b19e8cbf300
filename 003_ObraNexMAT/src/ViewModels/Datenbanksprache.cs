/*
 * Immutable pair of a display name and a non-localizable code, both fixed at construction.
 */
using System.ComponentModel;

namespace ObraNex.MAT.ViewModels
{
    class Datenbanksprache
    {
        public Datenbanksprache(string name, [Localizable(false)] string code)
        {
            Name = name;
            Code = code;
        }
        public string Name { get; }
        public string Code { get; }
    }
}
