/*
 * Pairs a text with a name, where equality and hashing depend on Text alone. Two instances with
 * the same text but different names are therefore equal.
 */
namespace ObraNex.MAT.ViewModels
{
    class TextAndName
    {
        public TextAndName(string text, string name)
        {
            Text = text;
            Name = name;
        }

        public string Text { get; }

        public string Name { get; }

        protected bool Equals(TextAndName other)
        {
            return Text == other.Text;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // An instance of a derived type never equals a base instance, even when both have the
            // same text.
            if (obj.GetType() != this.GetType()) return false;
            return Equals((TextAndName)obj);
        }

        public override int GetHashCode()
        {
            return Text.GetHashCode();
        }

        public static bool operator ==(TextAndName left, TextAndName right)
        {
            // Goes through the static object.Equals, so two nulls compare equal and a single null
            // compares unequal.
            return Equals(left, right);
        }

        public static bool operator !=(TextAndName left, TextAndName right)
        {
            return !Equals(left, right);
        }
    }
}
