/*
 * Clones objects by serializing them to JSON and reading them back, using either System.Text.Json
 * or Newtonsoft.Json. Only what the chosen serializer writes and can read back survives the copy.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using DartFormulaAI;

public static class DeepCopyHelper
{
    public static T DeepCopy<T>(T source)
    {
        if (source == null)
            throw new ArgumentNullException(nameof(source), "Source object cannot be null.");

        return JsonSerializer.Deserialize<T>(JsonSerializer.Serialize(source));
    }

    public static T Deep2Copy<T>(T source)
    {
        if (source == null)
            throw new ArgumentNullException(nameof(source), "Source object cannot be null.");

        return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(Newtonsoft.Json.JsonConvert.SerializeObject(source, Newtonsoft.Json.Formatting.None));
    }

    /// <summary>
    /// Unlike the two generic methods, this one has no null check on source.
    /// </summary>
    public static Dictionary<string, RleSequenceBuilder> DeepCopy3(Dictionary<string, RleSequenceBuilder> source)
    {
        return JsonSerializer.Deserialize<Dictionary<string, RleSequenceBuilder>>(JsonSerializer.Serialize(source));
    }
}
