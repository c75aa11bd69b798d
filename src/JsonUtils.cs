using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Utilities class for handling JSON parsing
/// </summary>
public static class JsonUtils
{
    /// <summary>
    /// Serializes a JSON string from a dictionary.
    /// </summary>
    /// <param name="parameters">Parameters to serialize to JSON string.</param>
    /// <returns>JSON String.</returns>
    public static string ToJsonString(IDictionary<string, object> parameters)
    {
        var output = new StringBuilder();
        // Enumerated by hand so the separator goes only between entries.
        var isDataDictionary = parameters.GetEnumerator();
        output.Append("{ ");
        // An empty dictionary gives "{  }".
        if (isDataDictionary.MoveNext())
        {
            while (true)
            {
                output.Append("\"");
                // Quotes and backslashes in keys and values are escaped.
                output.Append(Escape(isDataDictionary.Current.Key));
                output.Append("\": ");
                // Only exact Dictionary<string, object> values nest; other dictionary types and
                // lists fall to the quoted branch.
                if (isDataDictionary.Current.Value != null && isDataDictionary.Current.Value.GetType() == typeof(Dictionary<string, object>))
                {
                    output.Append(ToJsonString(isDataDictionary.Current.Value as Dictionary<string, object>));
                }
                else
                {
                    // Every other value is quoted via its string form, so numbers and booleans
                    // become strings and null becomes "".
                    output.Append("\"");
                    output.Append(Escape(Convert.ToString(isDataDictionary.Current.Value)));
                    output.Append("\"");
                }

                if (isDataDictionary.MoveNext())
                {
                    output.Append(", ");
                }
                else
                {
                    break;
                }
            }
        }

        output.Append(" }");

        return output.ToString();
    }

    static string Escape(string text)
    {
        return text.Replace("\\", "\\\\").Replace("\"", "\\\"");
    }
}
