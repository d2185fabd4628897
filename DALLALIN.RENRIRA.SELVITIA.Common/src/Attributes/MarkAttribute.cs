/*
 * Reads the Description and Sign text that a MarkAttribute attaches to enum members, giving an
 * empty string when a member has no such attribute. Both lookups reflect over the enum field named
 * by the value's ToString and cache the whole attribute under one shared key, so an entry stored
 * by GetDescription also serves GetSign, and the reverse.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;

namespace DALLALIN.RENRIRA.SELVITIA.Common.Attributes
{
    public class MarkAttribute : Attribute
    {//Attribute 基类定义

        public MarkAttribute()
        {
        }

        public MarkAttribute(string description)
        {
            Description = description;
        }

        //描述
        public string Description
        {
            get;
            set;
        }

        public string Sign
        {
            get;
            set;
        }

        public static string GetDescription(Enum e)
        {
            return GetDescription(e.GetType(), e);
        }

        public static string GetSign(Enum e)
        {
            return GetSign(e.GetType(), e);
        }

        /// <summary>
        /// Shared by both lookups and all threads, keyed by type name plus member name; entries are
        /// only added with TryAdd, so a stored attribute is never replaced.
        /// </summary>
        static ConcurrentDictionary<String, MarkAttribute> enumDescriptions = new ConcurrentDictionary<string, MarkAttribute>();

        public static string GetDescription(Type enumType, Enum enumValue)
        {
            Type objType = enumType;
            // For an enum Ns.Color with value Red the key is "Ns.Color.Red".
            string key = objType.ToString() + "." + enumValue.ToString();
            if (enumDescriptions.ContainsKey(key))
            {
                return enumDescriptions[key].Description;
            }

            string strValue = string.Empty;
            if (enumDescriptions.ContainsKey(key))
            {
                strValue = enumDescriptions[key].Description;
            }
            else
            {
                //通过反射读取
                FieldInfo fieldInfo = objType.GetField(enumValue.ToString());
                // GetField finds nothing when ToString does not yield a single member name, such
                // as an undefined value printing as a number or combined flags printing as "A, B",
                // so the result stays empty.
                if (fieldInfo != null)
                {
                    MarkAttribute markAttribute = Attribute.GetCustomAttribute(fieldInfo, typeof(MarkAttribute))
                            as MarkAttribute;
                    if (markAttribute != null)
                    {
                        strValue = markAttribute.Description;
                        // Only found attributes are cached, so a member without one is reflected
                        // over again on every call.
                        enumDescriptions.TryAdd(key, markAttribute);
                    }
                }
            }
            return strValue;
        }
        public static string GetSign(Type enumType, Enum enumValue)
        {
            Type objType = enumType;
            string key = objType.ToString() + "." + enumValue.ToString();
            if (enumDescriptions.ContainsKey(key))
            {
                return enumDescriptions[key].Sign;
            }

            FieldInfo fieldInfo = objType.GetField(enumValue.ToString());
            string strValue = string.Empty;
            if (fieldInfo != null)
            {
                MarkAttribute markAttribute = Attribute.GetCustomAttribute(fieldInfo, typeof(MarkAttribute))
                        as MarkAttribute;
                if (markAttribute != null)
                {
                    strValue = markAttribute.Sign;
                    enumDescriptions.TryAdd(key, markAttribute);
                }
                return strValue;
            }
            return strValue;


        }

        public override string ToString()
        {
            // Null when Description was never assigned.
            return Description;
        }
    }
}
