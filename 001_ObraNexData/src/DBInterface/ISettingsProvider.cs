using System.ComponentModel;

namespace ObraNex.Data.DBInterface
{
	/// <summary>
	/// Abstraction of a key-value store, that allows adding user settings that are persisted over the application run.
	/// </summary>
	public interface ISettingsProvider
	{
		/// <summary>
		/// Get a value for a given key
		/// </summary>
		string GetSettingsValue([Localizable(false)]string key);

		/// <summary>
		/// Set a value for a given key
		/// </summary>
		void SetSettingsValue([Localizable(false)]string key, [Localizable(false)]string value);
	}
}
