/*
 * Holds one warning message, fixed at construction.
 */
namespace ObraNex.MAT.ViewModels
{
	internal class Warnung
	{
		public Warnung(string message)
		{
			Message = message;
		}

		public string Message { get; }
	}
}
