/*
 * Holds a file's full path, its file name, and an optional relative path. The name comes from
 * Path.GetFileName, so "C:\data\a.txt" gives "a.txt". The relative path defaults to an empty
 * string. SetFilePath recomputes the name, but SetFileName does not change the path.
 */
using System.IO;

internal sealed class FileEntry
{
    #region Private members

    private string m_filePath;

    private string m_relativeFilePath;

    private string m_fileName;

    #endregion

    #region Public methods

    /// <summary>
    /// Leaves all three fields null.
    /// </summary>
    internal FileEntry()
    {
    }

    internal FileEntry(string Afile)
    {
        m_filePath = Afile;

        m_fileName = Path.GetFileName(m_filePath);

        m_relativeFilePath = string.Empty;
    }

    internal FileEntry(string Afile, string ArelativeFilePath)
        : this(Afile)
    {
        m_relativeFilePath = ArelativeFilePath;
    }

    public string GetFileName()
    {
        return m_fileName;
    }

    public void SetFileName(string val)
    {
        m_fileName = val;
    }

    public string GetRelativeFilePath()
    {
        return m_relativeFilePath;
    }

    public void SetRelativeFilePath(string val)
    {
        m_relativeFilePath = val;
    }

    public string GetFilePath()
    {
        return m_filePath;
    }

    public void SetFilePath(string val)
    {
        m_filePath = val;

        // A path ending in a separator yields an empty name.
        m_fileName = Path.GetFileName(val);
    }

    #endregion

}
