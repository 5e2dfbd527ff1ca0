/*
 * Builds a configuration object of type T from one of three sources: a name-value collection, the
 * add elements inside a named section of an XML file, or key=value command-line arguments. Each
 * overload creates T through its parameterless constructor. For every key it then finds a public
 * instance field with that name, ignoring case, and stores the string converted by
 * xType.StringToObject, which also receives the field's current value. A default(T) result means
 * either no key matched any field or some step threw.
 */
using System;
using System.Collections.Specialized;
using System.Reflection;
using System.Xml;

namespace Velvero
{
    public class xConfig
    {
        /// <summary>
        /// read configuration from name-value collection
        /// </summary>
        public static T ReadAppConfig<T>(NameValueCollection NameValues)
        {
            try
            {
                var IsApply = false;
                // Activator.CreateInstance needs a public parameterless constructor; without one
                // it throws, and the catch below returns default(T).
                var Result  = (T)Activator.CreateInstance(typeof(T));
                var Type    = Result.GetType();                                
                foreach (string Key in NameValues.Keys)
                {
                    FieldInfo info;
                    if ((info = Type.GetField( Key, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public | BindingFlags.FlattenHierarchy)) != null)
                    {
                        // A key with no matching field is skipped, but an exception from
                        // conversion or SetValue aborts the whole read to default(T) and discards
                        // fields already set.
                        info.SetValue(Result, xType.StringToObject(info.GetValue(Result), NameValues[ Key]));
                        IsApply = true;
                    }
                }
                if (!IsApply) return default(T);
                return Result;

            }
            catch
            {
                return default(T);
            }
        }

        /// <summary>
        /// read configuration from .config
        /// </summary>
        public static T ReadAppConfig<T>(string SessionName, string FileName)
        {
            try
            {
                var IsApply = false;
                var Result = (T)Activator.CreateInstance(typeof(T));
                var Type = Result.GetType();

                using (var reader = new XmlTextReader(FileName))
                {
                    // Clearing the resolver stops the reader from fetching external DTDs or
                    // entities that the file names.
                    reader.XmlResolver = null;
                    Boolean mReadYn = false;
                    while (reader.Read())
                    {
                        switch (reader.NodeType)
                        {
                        case XmlNodeType.Element:
                            // add elements count only after the start tag named SessionName has
                            // been seen; those before it are ignored.
                            if (mReadYn)
                            {
                                if (reader.Name == "add")
                                {
                                    FieldInfo info;
                                    // An add element without a key attribute passes null to
                                    // GetField, which throws, so the method returns default(T).
                                    if ((info = Type.GetField(reader["key"], BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public | BindingFlags.FlattenHierarchy)) != null)
                                    {
                                        info.SetValue(Result, xType.StringToObject(info.GetValue(Result), reader["value"]));
                                        IsApply = true;
                                    }
                                }
                            }
                            else
                            {
                                if (reader.Name == SessionName)
                                    mReadYn = true;
                            }
                            break;
                        case XmlNodeType.EndElement:
                            // Reading stops at the section's end tag, so add elements in later
                            // sections are not applied.
                            if (reader.Name == SessionName)
                                goto EXIT;
                            break;
                        }
                    }
                    EXIT:
                    reader.Close();
                }

                if (!IsApply) return default(T);
                return Result;
            }
            catch
            {
                return default(T);
            }
        }

        /// <summary>
        /// read configuration from args
        /// </summary>
        public static T ReadAppConfig<T>(string[] Args, char Spliter = '=')
        {

            try
            {
                var IsApply = false;
                var Config  = (T)Activator.CreateInstance(typeof(T));
                var Type    = Config.GetType();

                foreach (var arg in Args)
                {
                    // Only arguments that split into exactly two parts are used: "Port=8080" sets
                    // field Port from "8080", while "a=b=c" or "flag" is ignored.
                    var sets = arg.Split(Spliter);
                    if (sets.Length == 2)
                    {
                        FieldInfo info;
                        if ((info = Type.GetField(sets[0], BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public | BindingFlags.FlattenHierarchy)) != null)
                        {
                            info.SetValue(Config, xType.StringToObject(info.GetValue(Config), sets[1]));
                            IsApply = true;
                        }
                    }
                }

                if (!IsApply) return default(T);
                return Config;
            }
            catch
            {
                return default(T);
            }
        }
    }
}
