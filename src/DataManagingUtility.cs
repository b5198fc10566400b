using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

/// <summary>
/// File names are relative to the save folder and begin with "/". One BinaryFormatter stream keeps the references
/// that the saved objects share.
/// </summary>
public static class DataManagingUtility<T>
{
    public static void SaveDataWithBinaryFormatter(T data, string fileName)
    {
        using (FileStream stream = File.Create(Application.persistentDataPath + fileName))
        {
            new BinaryFormatter().Serialize(stream, data);
        }
    }

    public static T LoadDataWithBinaryFormatter(string fileName)
    {
        using (FileStream stream = File.OpenRead(Application.persistentDataPath + fileName))
        {
            return (T) new BinaryFormatter().Deserialize(stream);
        }
    }

    public static void ClearData(string fileName)
    {
        File.Delete(Application.persistentDataPath + fileName);
    }
}
