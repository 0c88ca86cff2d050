/*
 * Maps between enum members and the text in their Description attributes using reflection.
 * GetErrorMessage turns an ErrorCodes value into its display text. GetEnumValueFromDescription
 * turns a command token back into a Components or Operation value.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Reflection;
using HotelBackendTool.BLL;

namespace HotelBackendTool
{
    class ErrorMessage
    {

        /// <summary>
        /// This function returns the error message for given error codes
        /// </summary>
        /// <param name="errorData"></param>
        /// <returns></returns>
        internal static string GetErrorMessage(ErrorCodes errorData)
        {
            return GetEnumDescription(errorData);
        }

        /// <summary>
        /// To return enum with attribute details
        /// </summary>
        /// <param name="enumVal"></param>
        /// <returns></returns>
        private static string GetEnumDescription(Enum enumVal)
        {
            Type type = enumVal.GetType();
            // Enum.GetName returns null for a value with no named member, and then the value's own
            // ToString is returned. A named member without a Description also falls back to its
            // name.
            string name = Enum.GetName(type, enumVal);
            if (name != null)
            {
                FieldInfo field = type.GetField(name);
                if (field != null)
                {
                    var attribute = Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute)) as DescriptionAttribute;
                    if (attribute != null)
                        return attribute.Description;
                }
            }
            return enumVal.ToString();
        }

        /// <summary>
        /// Convert description into enum type
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="description"></param>
        /// <returns></returns>
        internal static T GetEnumValueFromDescription<T>(string description)
        {
            var type = typeof(T);
            if (!type.IsEnum) throw new ArgumentException("Type is not Enum");

            FieldInfo[] fields = type.GetFields();
            // Descriptions are compared with ==, so the match is exact and case-sensitive.
            var query =
                from f in fields
                let attributes = f.GetCustomAttributes(
                    typeof(DescriptionAttribute), false)
                from a in attributes
                where ((DescriptionAttribute)a).Description == description
                select new { Field = f, Att = a };
            // SingleOrDefault throws if two members share a description, and that exception is not
            // caught here.
            var selected = query.SingleOrDefault();
            T strEnumName = default(T);
            if (selected != null && selected.Field != null && selected.Field.GetRawConstantValue() != null)
                strEnumName = (T)selected.Field.GetRawConstantValue();
            // No match gives default(T), which for Components and Operation is None (0). For
            // example, "ipg" gives Components.IPG (3), while "IPG" or "ipg " gives None.
            return selected == null ? default(T) : strEnumName;
        }
    }
}
