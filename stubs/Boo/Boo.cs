// Stand-in for the Boo and UnityScript runtime helpers the compiled UnityScript calls.
using System;
using System.Globalization;

namespace Boo.Lang.Runtime
{
    public class RuntimeServices
    {
        // Same instance when it already fits, a converted primitive or string, else InvalidCastException.
        public static object Coerce(object value, Type toType)
        {
            if (value == null || toType.IsInstanceOfType(value)) return value;
            if (value is IConvertible && (toType.IsPrimitive || toType == typeof(string) || toType == typeof(decimal)))
                return Convert.ChangeType(value, toType, CultureInfo.InvariantCulture);
            throw new InvalidCastException("cannot coerce " + value.GetType() + " to " + toType);
        }

        public static string op_Addition(object lhs, string rhs) { return Text(lhs) + rhs; }
        public static string op_Addition(string lhs, object rhs) { return lhs + Text(rhs); }
        public static string op_Addition(string lhs, string rhs) { return lhs + rhs; }

        static string Text(object o) { return Convert.ToString(o, CultureInfo.InvariantCulture) ?? string.Empty; }
    }
}

namespace UnityScript.Lang
{
    public class UnityBuiltins
    {
        public static int parseInt(float value) { return (int)value; }

        // The leading integer of the text (after blanks, with its sign); 0 when there is none.
        public static int parseInt(string value)
        {
            if (value == null) return 0;
            string s = value.TrimStart();
            int end = (s.Length > 0 && (s[0] == '-' || s[0] == '+')) ? 1 : 0;
            while (end < s.Length && char.IsAsciiDigit(s[end])) end++;
            int n;
            return int.TryParse(s.Substring(0, end), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out n) ? n : 0;
        }
    }
}
