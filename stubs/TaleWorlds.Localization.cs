// Stand-in for the game's TaleWorlds.Localization: text variables and the rendering of a line.
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace TaleWorlds.Localization
{
    public static class MBTextManager
    {
        private static readonly Dictionary<string, string> variables = new Dictionary<string, string>();

        public static void SetTextVariable(string variableName, string content)
        {
            variables[variableName] = content;
        }

        public static void SetTextVariable(string variableName, TextObject content)
        {
            variables[variableName] = content.Value;
        }

        /// <summary>
        /// Drops the {=id} markers and puts each set {NAME} variable in, rendered the same way.
        /// </summary>
        internal static string Render(string text)
        {
            text = Regex.Replace(text, @"\{=[^}]*\}", "");
            return Regex.Replace(text, @"\{([A-Za-z0-9_.]+)\}", match => variables.TryGetValue(match.Groups[1].Value, out string value) ? Render(value) : match.Value);
        }
    }

    public class TextObject
    {
        public TextObject(string value)
        {
            Value = value;
        }

        internal string Value { get; }

        public override string ToString()
        {
            return MBTextManager.Render(Value);
        }
    }
}
