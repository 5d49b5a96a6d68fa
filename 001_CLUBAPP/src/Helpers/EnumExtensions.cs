using System.Reflection;
using CLUBAPP.Enums;

namespace CLUBAPP.Helpers
{
    public static class EnumExtensions
    {
        public static KeyNameAttribute GetEnumAttribute(this Enum value)
        {
            return value.GetType().GetField(value.ToString()).GetCustomAttribute<KeyNameAttribute>();
        }

        /// <summary>
        /// The attribute of the member of T whose KeyValue is keyValue; throws when none has it.
        /// </summary>
        public static KeyNameAttribute GetEnumByType<T>(this string keyValue) where T : Enum
        {
            return Enum.GetValues(typeof(T)).Cast<Enum>().Select(GetEnumAttribute).First(a => a.KeyValue == keyValue);
        }
    }
}
