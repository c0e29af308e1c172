using System.IO;

public static class CreateText
{
    /// <summary>
    /// Creates the folder if it does not exist yet.
    /// </summary>
    public static void CreateDirectory(string path)
    {
        Directory.CreateDirectory(path);
    }

    /// <summary>
    /// Overwrites the whole file.
    /// </summary>
    public static void WriteText(string path, string text)
    {
        File.WriteAllText(path, text);
    }
}
