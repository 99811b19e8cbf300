/*
 * Single-method contract for view models that a caller can close.
 */
namespace ObraNex.MAT.ViewModels
{
    internal interface IClosable
    {
        void Close();
    }
}
