using System.Collections;
using System.Globalization;
using System.IO;
using System.Reflection;

/// <summary>
/// One "key=value" a line onto the public fields of T.
/// </summary>
public class ReadKeyValue
{
    public static T Read<T>(string text) where T : new()
    {
        T result = new T();
        foreach (string line in text.Split('\n'))
        {
            int split = line.IndexOf('=');
            if (split > 0)
            {
                SetField(result, line.Substring(0, split), line.Substring(split + 1));
            }
        }
        return result;
    }

    public static void SetField(object target, string name, string value)
    {
        FieldInfo field = target.GetType().GetField(name.Trim());
        if (field != null)
        {
            field.SetValue(target, System.Convert.ChangeType(value.Trim(), field.FieldType, CultureInfo.InvariantCulture));
        }
    }
}

/// <summary>
/// A tab-separated table: the first line names the fields of the row type, and rows are keyed by their first column.
/// T is a Dictionary&lt;string, row&gt;; empty or missing text gives an empty table.
/// </summary>
public class ReadTable
{
    public static T Read<T>(string text) where T : new()
    {
        T table = new T();
        IDictionary rows = (IDictionary)table;
        System.Type row_type = typeof(T).GetGenericArguments()[1];
        if (string.IsNullOrEmpty(text))
        {
            return table;
        }

        string[] lines = text.Replace("\r", string.Empty).Split('\n');
        string[] names = lines[0].Split('\t');
        for (int i = 1; i < lines.Length; i++)
        {
            if (lines[i].Trim().Length == 0)
            {
                continue;
            }
            string[] values = lines[i].Split('\t');
            object row = System.Activator.CreateInstance(row_type);
            for (int j = 0; j < names.Length && j < values.Length; j++)
            {
                ReadKeyValue.SetField(row, names[j], values[j]);
            }
            rows[values[0]] = row;
        }
        return table;
    }
}

public class FileTable
{
    /// <summary>
    /// The file's text, or null when there is none.
    /// </summary>
    public static string ReadFile(string path)
    {
        return File.Exists(path) ? File.ReadAllText(path) : null;
    }

    public static void WriteFile(string path, byte[] bytes)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, bytes);
    }
}
