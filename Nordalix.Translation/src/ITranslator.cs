namespace Nordalix.Translation
{
	/// <summary>
	/// Looks up the translated texts of an add-in by key ("Section.Id").
	/// </summary>
	public interface ITranslator
	{
		/// <summary>
		/// Loads the translation file of an add-in for a locale, e.g. ("WeltaNex", "en-us").
		/// </summary>
		void Load(string name, string locale);

		/// <summary>
		/// Returns the text for the key, or the key itself when the loaded file has no such key.
		/// </summary>
		string GetString(string key);
	}
}
