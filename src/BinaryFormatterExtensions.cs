using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Saves a formatter's bytes as a Base64 string, so that they fit a PlayerPrefs string, and reads them back.
/// </summary>
public static class BinaryFormatterExtensions
{
    public static string SerializeToString(this BinaryFormatter formatter, object graph)
    {
        using (MemoryStream stream = new MemoryStream())
        {
            formatter.Serialize(stream, graph);
            return Convert.ToBase64String(stream.ToArray());
        }
    }

    public static T DeserializeFromString<T>(this BinaryFormatter formatter, string data)
    {
        using (MemoryStream stream = new MemoryStream(Convert.FromBase64String(data)))
        {
            return (T)formatter.Deserialize(stream);
        }
    }
}
