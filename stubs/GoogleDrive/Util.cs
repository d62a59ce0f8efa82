// Stand-in: the Google.Apis.Util helpers that ZalviriaBARCloud calls (enum string values). Not Google code.
using System;
using System.Reflection;

namespace Google.Apis.Util
{
    /// <summary>The text an enum member stands for, such as a scope URL.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class StringValueAttribute : Attribute
    {
        public StringValueAttribute(string text)
        {
            Text = text;
        }

        public string Text { get; private set; }
    }

    public static class Utilities
    {
        /// <summary>The member's StringValue text, or its name when it has none.</summary>
        public static string GetStringValue(Enum value)
        {
            FieldInfo field = value.GetType().GetField(value.ToString());
            StringValueAttribute attribute = field == null ? null
                : (StringValueAttribute)Attribute.GetCustomAttribute(field, typeof(StringValueAttribute));
            return attribute != null ? attribute.Text : value.ToString();
        }
    }
}
