/*
 * Declares a delegate taking an object and an int, returning nothing.
 */
namespace ObraNex.Measure.Exceptions
{
    public delegate void MyDelegate(object s, int i);
}
