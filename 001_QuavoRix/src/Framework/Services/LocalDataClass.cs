using System;

/// <summary>
/// A record saved to its own file with LocalData; subclasses name the file.
/// </summary>
[Serializable]
public abstract class LocalDataClass
{
    public abstract string fileName { get; set; }

    /// <summary>Writes the record; an existing file is replaced only when overwrite is true.</summary>
    public void SaveFile(bool overwrite) {
        if (!overwrite && LocalData.Exists(fileName)) return;
        LocalData.Save(fileName, this);
    }

    public void DeleteFile() {
        LocalData.Delete(fileName);
    }
}
