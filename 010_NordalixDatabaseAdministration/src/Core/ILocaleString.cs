namespace Nordalix.Database.Administration.Core
{
    /// <summary>
    /// A string with one text per language code, full or simple.
    /// </summary>
    public interface ILocaleString
    {
        int Id { get; }

        string Key { get; }

        bool ContainsString(string[] languages, string value);

        string GetString(string language);
    }
}
