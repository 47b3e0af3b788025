using System.IO;

public static class Util
{
    /// <summary>
    /// Deletes a folder with everything in it; a missing folder is left alone.
    /// </summary>
    public static void DirectoryDelete(string path)
    {
        if (Directory.Exists(path))
            Directory.Delete(path, true);
    }
}
