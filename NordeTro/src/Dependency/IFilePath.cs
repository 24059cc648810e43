namespace NordeTro.Dependency
{
    /// <summary>
    /// Where the platform keeps the app's files, and the device's settings the app reports.
    /// </summary>
    public interface IFilePath
    {
        /// <summary>Full path of a file in the app's local data folder.</summary>
        string GetLocalFilePath(string filename);

        /// <summary>The device's country, as a two-letter code.</summary>
        string GetLenguages();
    }
}
