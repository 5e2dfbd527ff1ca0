/*
 * Base class offering reflection helpers for reading and writing fields by name and copying field
 * values between objects and dictionaries. It also renders an object's fields as JSON text, looks
 * up const names and values, and prints timestamped console and log lines. Named access through
 * the indexer, GetValue and SetValue first tries the plain field name and then falls back to
 * xFieldNameAttribute. SetValue also tries a set_ method and converts the value with
 * xConvert.ChangeType. The Mapping overloads that write into an object go through SetValue one
 * name at a time, while the JSON constructors hand this to xJsonData.Mapping. Many lookups swallow
 * exceptions and report failure as null, false or an empty string.
 */
using System;
using System.Text;
using Velvero.Linq;

namespace Velvero
{
    public class xObject
    {
        #region ENGINE VERSION

        public static string ENGINE_VERSION
        {
            get { return xDefines.ENGINE_VERSION; }
        }

        #endregion

        #region VERSION

        /// <summary>
        /// Returns the same xDefines.ENGINE_VERSION value as ENGINE_VERSION, so the two properties
        /// cannot differ.
        /// </summary>
        public static string VERSION
        {
            get { return xDefines.ENGINE_VERSION; }
        }

        #endregion

        #region CONSTRUCTOR

        //--------------------------------------------------------------
        // 생성자
        //--------------------------------------------------------------
        public xObject()
        {
        }

        //--------------------------------------------------------------
        // 생성자
        //--------------------------------------------------------------
        public xObject(string JsonString)
        {
            // Runs in the base constructor. A derived class's field initializers have already run,
            // but its constructor body runs afterward and can overwrite mapped values.
            xJsonData.Mapping(this, JsonString);
        }

        //--------------------------------------------------------------
        // 생성자
        //--------------------------------------------------------------
        public xObject(xJsonData JsonData)
        {
            // Same order as the string constructor: mapping happens before any derived constructor
            // body runs.
            xJsonData.Mapping(this, JsonData);
        }

        #endregion

        #region CONVERSION

        //--------------------------------------------------------------
        // 맴버를 문자열로 반환
        //--------------------------------------------------------------
        public static string MemberString(object Target)
        {
            // Fields are keyed by xFieldNameAttribute.GetName and properties by their own name,
            // both with case kept, unlike ToString(object), which lowercases. A later member with
            // the same key replaces an earlier one.
            if (Target == null)
                return "";

            var JsonData = new System.Collections.Generic.Dictionary<string, xJsonData>();

            // GetMembers also returns methods, constructors and events, but only fields and
            // properties are used below.
            var Members = Target.GetType().GetMembers(System.Reflection.BindingFlags.IgnoreCase |
                                                      System.Reflection.BindingFlags.Instance |
                                                      System.Reflection.BindingFlags.Static |
                                                      System.Reflection.BindingFlags.Public |
                                                      System.Reflection.BindingFlags.NonPublic |
                                                      System.Reflection.BindingFlags.FlattenHierarchy);
            if (Members.Length == 0)
                return "";

            foreach (var Member in Members)
            {
                // The try covers each member separately, so a failing member is skipped and the
                // rest are still collected.
                try
                {
                    if (Member.MemberType == System.Reflection.MemberTypes.Field)
                    {
                        var FieldInfo = (System.Reflection.FieldInfo)Member;

                        var FieldValue = FieldInfo.GetValue(Target);
                        // Null field values are left out of the JSON.
                        if (FieldValue == null)
                            continue;

                        JsonData[xFieldNameAttribute.GetName(FieldInfo)] = FieldValue.ToString();
                    }
                    else if (Member.MemberType == System.Reflection.MemberTypes.Property)
                    {
                        // The getter is found by the get_ prefix with IgnoreCase. If several
                        // methods share that name, GetMethod throws and the catch skips the
                        // property.
                        var Method = Target.GetType().GetMethod("get_" + Member.Name, System.Reflection.BindingFlags.IgnoreCase |
                                                                                      System.Reflection.BindingFlags.Instance |
                                                                                      System.Reflection.BindingFlags.Static |
                                                                                      System.Reflection.BindingFlags.Public |
                                                                                      System.Reflection.BindingFlags.NonPublic |
                                                                                      System.Reflection.BindingFlags.FlattenHierarchy);
                        if (Method == null)
                            continue;

                        // Indexer getters take parameters and are skipped here.
                        if (Method.GetParameters().Length != 0)
                            continue;

                        var Value = Method.Invoke(Target, null);
                        // A null property value makes ToString throw, so the catch drops that
                        // property instead of writing it.
                        JsonData[Member.Name] = Value.ToString();
                    }
                }
                catch { }
            }

            return xJson.Encode(JsonData);
        }

        //--------------------------------------------------------------
        // 문자열로 반환
        //--------------------------------------------------------------
        public override string ToString()
        {
            // Delegates to the static form, so any derived class gets its field JSON as its string
            // form.
            return ToString(this);
        }

        //--------------------------------------------------------------
        // 문자열로 반환
        //--------------------------------------------------------------
        public static string ToString(object Target)
        {
            if (Target == null)
                return "";

            // Only fields are read here, not properties. FlattenHierarchy adds public and
            // protected statics of base types, but private fields declared in base types are not
            // returned.
            var Fields = Target.GetType().GetFields(System.Reflection.BindingFlags.IgnoreCase |
                                                    System.Reflection.BindingFlags.Instance |
                                                    System.Reflection.BindingFlags.Static |
                                                    System.Reflection.BindingFlags.Public |
                                                    System.Reflection.BindingFlags.NonPublic |
                                                    System.Reflection.BindingFlags.FlattenHierarchy);

            if (Fields.Length == 0)
                return "";

            var JsonData = new System.Collections.Generic.Dictionary<string, xJsonData>();

            foreach (var Field in Fields)
            {
                var Value = Field.GetValue(Target);
                if (Value != null)
                    JsonData[xFieldNameAttribute.GetName(Field).ToLower()] = Value.ToString();
            }

            return xJson.Encode(JsonData);
        }
        #endregion

        #region PRIVATE FUNCTION

        /// <summary>
        /// Joins the values with '|' and no trailing separator, and returns an empty string for no
        /// values. A null element adds nothing, so ValueToString(1, "a", null) gives "1|a|".
        /// Passing an object[] directly joins its elements rather than treating the array as one
        /// value.
        /// </summary>
        public static string ValueToString(params object[] Values)
        {
            int Count = 0;
            StringBuilder Builder = new StringBuilder();
            foreach (var value in Values)
            {
                if (Count > 0)
                    Builder.Append('|');

                Builder.Append(value);

                Count++;
            }
            return Builder.ToString();
        }

        //--------------------------------------------------------------
        // 보증확인 (에러일 경우 예외발생)
        //--------------------------------------------------------------
        protected virtual void Assert(object Value, string Message)
        {
            // Prints the message through Error, in red with the caller position, and then throws,
            // so the message is both shown and raised.
            if (Value == null)
            {
                Error(Message);
                throw new Exception(Message);
            }
        }

        //--------------------------------------------------------------
        // 보증확인 (에러일 경우 예외발생)
        //--------------------------------------------------------------
        protected virtual void Assert(bool IsTrue, string Message)
        {
            if (IsTrue == false)
            {
                // Writes the same red line format that Error uses. ValueToString receives only the
                // single message, so no '|' separators appear in it.
                xConsole.WriteColor(string.Format("{0}|{1} > {2}", xTime.GmtNowToString(), xDebug.CallFunctionPos(2), ValueToString(Message)), ConsoleColor.Red, ConsoleColor.Black);
                throw new Exception(Message);
            }
        }

        //--------------------------------------------------------------
        // 로그 출력
        //--------------------------------------------------------------
        protected virtual void Log(params object[] Values)
        {
            // Goes to xDebug.Log at the Release level instead of the console, with the GMT
            // timestamp in front.
            xDebug.Log(xDebug.eLogLevel.Release, string.Format("{0} > {1}", xTime.GmtNowToString(), ValueToString(Values)));
        }

        //--------------------------------------------------------------
        // 출력
        //--------------------------------------------------------------
        protected virtual void Print(params object[] Values)
        {
            // Prints in white with only the timestamp, while Warning and Error also include
            // xDebug.CallFunctionPos(2).
            xConsole.WriteColor(string.Format("{0} > {1}", xTime.GmtNowToString(), ValueToString(Values)), ConsoleColor.White, ConsoleColor.Black);
        }

        //--------------------------------------------------------------
        // 경고<노란색>
        //--------------------------------------------------------------
        protected virtual void Warning(params object[] Values)
        {
            xConsole.WriteColor(string.Format("{0}|{1} > {2}", xTime.GmtNowToString(), xDebug.CallFunctionPos(2), ValueToString(Values)), ConsoleColor.DarkYellow, ConsoleColor.Black);
        }

        //--------------------------------------------------------------
        // 오류<빨간색>
        //--------------------------------------------------------------
        protected virtual void Error(params object[] Values)
        {
            xConsole.WriteColor(string.Format("{0}|{1} > {2}", xTime.GmtNowToString(), xDebug.CallFunctionPos(2), ValueToString(Values)), ConsoleColor.Red, ConsoleColor.Black);
        }

        #endregion

        #region UTILITY
        public static string UUID()
        {
            System.Text.StringBuilder Builder;
            // Guid.ToString() gives 36 characters in 8-4-4-4-12 groups joined by four hyphens.
            // Dropping the hyphens leaves 32 hex digits.
            Builder = new System.Text.StringBuilder(Guid.NewGuid().ToString());
            // The buffer is sized to the full text, and only its first Count characters are used.
            char[] str = new char[Builder.Length];
            int Count = 0;
            for (int i = 0; i < Builder.Length; i++)
            {
                char Value = Builder[i];
                if (Value == '-')
                    continue;

                str[Count] = Value;
                Count++;
            }

            return new string(str, 0, Count);
        }
        /// <summary>
        /// Looks for a public method whose parameter types exactly match the runtime types of
        /// Params, so Invoke(obj, "Add", 1, 2) finds Add(int, int) but not Add(long, long). Any
        /// null element makes p.GetType() throw. When Params is explicitly null, the lookup uses
        /// the name only, which throws AmbiguousMatchException if the name is overloaded.
        /// </summary>
        public static object Invoke(object Class, string MethodName, params object[] Params)
        {
            var methodInfo = default(System.Reflection.MethodInfo);
            var param_types = default(Type[]);
            int n = 0;
            if (Params != null)
            {
                param_types = new Type[Params.Length];
                foreach (var p in Params)
                {
                    param_types[n++] = p.GetType();
                }

                methodInfo = Class.GetType().GetMethod(MethodName, param_types);
            }
            else
            {
                methodInfo = Class.GetType().GetMethod(MethodName);
            }

            // The exception text names the method and the argument type names, for example "Can't
            // found Method : Add( Int32,Int32 )".
            if (methodInfo == null)
            {
                StringBuilder ss = new StringBuilder();
                ss.Append("Can't found Method : ");
                ss.Append(MethodName);
                ss.Append("( ");
                n = 0;
                if (Params != null)
                {
                    foreach (var p in Params)
                    {
                        if (n > 0)
                            ss.Append(",");

                        ss.Append(p.GetType().Name);
                        n++;
                    }
                }
                ss.Append(" )");

                throw new Exception(ss.ToString());
            }

            return methodInfo.Invoke(Class, Params);
        }

        /// <summary>
        /// If a given derived class does not define a MemberInfo, the parent class will be checked.
        /// </summary>
        public static System.Reflection.PropertyInfo GetProperty(Type type, string name)
        {
            // Type.GetProperty with NonPublic does not return private members declared in base
            // classes, so this method climbs BaseType itself, matching the name without regard to
            // case. The climb never steps into MonoBehaviour or Object as the next type to search.
            var property = type.GetProperty(name, System.Reflection.BindingFlags.Public |
                                                  System.Reflection.BindingFlags.Instance |
                                                  System.Reflection.BindingFlags.NonPublic |
                                                  System.Reflection.BindingFlags.IgnoreCase);

            if (property == null && type.BaseType != typeof(UnityEngine.MonoBehaviour) && type.BaseType != typeof(System.Object))
                return GetProperty(type.BaseType, name);

            return property;
        }

        /// <summary>
        /// If a given derived class does not define a FieldInfo, the parent class will be checked.
        /// </summary>
        public static System.Reflection.FieldInfo GetField(Type type, string name)
        {
            // Same climb as GetProperty above, applied to fields.
            var field = type.GetField(name, System.Reflection.BindingFlags.Public |
                                            System.Reflection.BindingFlags.Instance |
                                            System.Reflection.BindingFlags.NonPublic |
                                            System.Reflection.BindingFlags.IgnoreCase);

            if (field == null && type.BaseType != typeof(UnityEngine.MonoBehaviour) && type.BaseType != typeof(System.Object))
                return GetField(type.BaseType, name);

            return field;
        }


        public static System.Reflection.PropertyInfo GetProperty(string name, Type type, Type lastBaseType, System.Reflection.BindingFlags flags)
        {
            // A null lastBaseType makes the walk go up to, but not into, System.Object.
            // lastBaseType itself is never searched, and if it is not an ancestor, the walk ends
            // when BaseType becomes null.
            if (lastBaseType == null)
                lastBaseType = typeof(System.Object);

            while (type != null && type != lastBaseType)
            {
                foreach (var info in type.GetProperties(flags))
                {
                    // Names are compared with OrdinalIgnoreCase, and the first match at the most
                    // derived level wins.
                    if (info.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
                        return info;
                }

                type = type.BaseType;
            }
            return null;
        }

        public static System.Reflection.FieldInfo GetField(string name, Type type, Type lastBaseType, System.Reflection.BindingFlags flags)
        {
            // Same bounds as the property walk above. The more derived level is searched first, so
            // its same-named field is returned before a base one.
            if (lastBaseType == null)
                lastBaseType = typeof(System.Object);

            while (type != null && type != lastBaseType)
            {
                foreach (var info in type.GetFields(flags))
                {
                    if (info.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
                        return info;
                }

                type = type.BaseType;
            }
            return null;
        }

        public static System.Collections.Generic.List<System.Reflection.PropertyInfo> GetPropertys(Type type, Type lastBaseType, System.Reflection.BindingFlags flags)
        {
            var propertys = new System.Collections.Generic.List<System.Reflection.PropertyInfo>();
            if (lastBaseType == null)
                lastBaseType = typeof(System.Object);

            // Each level's GetProperties result is added in full. Unless flags include
            // DeclaredOnly, a public inherited property is therefore added once for each level
            // that inherits it.
            while (type != null && type != lastBaseType)
            {
                var declared = type.GetProperties(flags);
                for (int i = 0; i < declared.Length; i++)
                    propertys.Add(declared[i]);

                type = type.BaseType;
            }
            return propertys;
        }

        public static System.Collections.Generic.List<System.Reflection.FieldInfo> GetFields(Type type, Type lastBaseType, System.Reflection.BindingFlags flags)
        {
            var fields = new System.Collections.Generic.List<System.Reflection.FieldInfo>();
            if (lastBaseType == null)
                lastBaseType = typeof(System.Object);

            while (type != null && type != lastBaseType)
            {
                // Same accumulation as GetPropertys, applied to fields, with the same repetition
                // of inherited public members when DeclaredOnly is absent.
                var declared = type.GetFields(flags);
                for (int i = 0; i < declared.Length; i++)
                    fields.Add(declared[i]);

                type = type.BaseType;
            }
            return fields;
        }
        #endregion

        #region PROPERTY

        //--------------------------------------------------------------
        //      필드에 대한 도우미
        //--------------------------------------------------------------
        public virtual object this[string Name]
        {
            // Routes through the virtual GetValue and SetValue, so overriding those changes the
            // indexer too. The setter discards SetValue's result.
            get { return GetValue(Name); }
            set { SetValue(Name, value); }
        }

        #endregion

        #region INTERFACE

        //--------------------------------------------------------------
        // 맴버 값 가져오기
        //--------------------------------------------------------------
        public virtual object GetValue(string Name)
        {
            return GetValue(this, Name);
        }

        //--------------------------------------------------------------
        // 맴버 값 설정
        //--------------------------------------------------------------
        public virtual object SetValue(string Name, object Value)
        {
            // Returns the boxed bool from the static SetValue, which is true only when a field or
            // setter was written.
            return SetValue(this, Name, Value);
        }

        //--------------------------------------------------------------
        // 맴버 값 문자열로 가져오기
        //--------------------------------------------------------------
        public virtual string GetValueString(string Name)
        {
            return GetValueString(this, Name);
        }

        //--------------------------------------------------------------
        // 맴버 존재여부 확인
        //--------------------------------------------------------------
        public virtual bool IsValue(string Name)
        {
            // Checks fields only, by name ignoring case. Properties and xFieldNameAttribute names
            // are not considered, so this can return false where GetValue still finds a value.
            return IsValue(this, Name);
        }
        #endregion

        #region SET/GET

        //--------------------------------------------------------------
        // 맴버 존재여부 확인
        //--------------------------------------------------------------
        public static bool IsValue(object Target, string Name)
        {
            try
            {
                // A null Target throws inside the try and is reported as false.
                return Target.GetType().GetField(Name, System.Reflection.BindingFlags.IgnoreCase | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.FlattenHierarchy) != null;
            }
            catch { return false; }
        }

        //--------------------------------------------------------------
        // 맴버 값 문자열로 가져오기
        //--------------------------------------------------------------
        public static string GetValueString(object Target, string Name)
        {
            return xConvert.ToString(GetValue(Target, Name));
        }

        //--------------------------------------------------------------
        // 맴버 값 가져오기
        //--------------------------------------------------------------
        public static object GetValue(object Target, string Name)
        {
            try
            {
                if (Target != null)
                {
                    var type = Target.GetType();
                    // Tries the field named Name, ignoring case, and then
                    // xFieldNameAttribute.GetField for an attribute-given name. Properties are
                    // never read. Any failure, including a null name, returns null.
                    var fieldInfo = type.GetField(Name, System.Reflection.BindingFlags.IgnoreCase | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.FlattenHierarchy);
                    if (fieldInfo != null)
                        return fieldInfo.GetValue(Target);

                    fieldInfo = xFieldNameAttribute.GetField(type, Name);
                    if (fieldInfo != null)
                        return fieldInfo.GetValue(Target);
                }
            }
            catch { }
            return null;
        }

        //--------------------------------------------------------------
        // 맴버 값 설정
        //--------------------------------------------------------------
        public static bool SetValue(object Target, string Name, object Value)
        {
            try
            {
                // A null Value is refused, so this cannot clear a field to null. An empty name or
                // a null target also returns false.
                if (Value == null || Target == null || string.IsNullOrEmpty(Name))
                    return false;

                var type = Target.GetType();

                var methodInfo = default(System.Reflection.MethodInfo);
                // Resolution order is: field by name, then a set_ method by name, then
                // xFieldNameAttribute.GetField. The attribute lookup runs only when both earlier
                // lookups fail. IgnoreCase lets "hp" reach a field HP or a method set_HP.
                var fieldInfo = type.GetField(Name, System.Reflection.BindingFlags.IgnoreCase | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.FlattenHierarchy);
                if (fieldInfo == null)
                {
                    methodInfo = type.GetMethod("set_" + Name, System.Reflection.BindingFlags.IgnoreCase | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.FlattenHierarchy);
                    if (methodInfo == null)
                    {
                        fieldInfo = xFieldNameAttribute.GetField(type, Name);
                    }
                }

                if (fieldInfo != null)
                {
                    // JSON input is mapped onto the field's current value, so nested objects are
                    // filled in place rather than replaced. A null field has no value to map onto,
                    // so ChangeType below builds it from the JSON.
                    if (Value is xJsonData && fieldInfo.GetValue(Target) != null)
                        Value = ((xJsonData)Value).Mapping(fieldInfo.GetValue(Target));

                    // A field marked with xLocalizationAttribute gets its text from
                    // xLocalization.Get instead of the given value. The attribute's Code is the
                    // key when it is non-null; otherwise the value's ToString is the key.
                    var atts = (xLocalizationAttribute[])fieldInfo.GetCustomAttributes(typeof(xLocalizationAttribute), true);
                    if (atts != null && atts.Length > 0)
                        Value = xLocalization.Get(atts[0].Code ?? Value.ToString());

                    // xConvert.ChangeType converts the value to FieldType. If conversion throws,
                    // the catch below returns false.
                    fieldInfo.SetValue(Target, xConvert.ChangeType(Value, fieldInfo.FieldType));

                    return true;
                }
                else if (methodInfo != null)
                {
                    var parameters = methodInfo.GetParameters();
                    var param_values = new object[parameters.Length];

                    // Every parameter receives Value converted to its own type. A normal property
                    // setter has one parameter, but an indexer setter would receive the same value
                    // for the index too.
                    for (int i = 0; i < param_values.Length; i++)
                    {
                        param_values[i] = xConvert.ChangeType(Value, parameters[i].ParameterType);
                    }

                    // The setter found above is called, public or not.
                    methodInfo.Invoke(Target, param_values);
                    return true;
                }
            }
            catch { }

            // Reached on any exception, including AmbiguousMatchException from overloaded set_
            // methods, and when nothing matched the name.
            return false;
        }
        #endregion

        #region UTILITY


        //--------------------------------------------------------------
        // 인스턴스 실행
        //--------------------------------------------------------------
        public static object CreateInstance1(System.Type ObjectType, object Param)
        {
            // Only classes are built. A null type, a null Param, a struct or an interface gives
            // null.
            if (ObjectType == null || Param == null || ObjectType.IsClass == false)
                return null;

            try
            {
                var Constructor = ObjectType.GetConstructors(System.Reflection.BindingFlags.IgnoreCase | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.FlattenHierarchy);
                if (Constructor != null)
                {
                    // Constructors with exactly one parameter are tried in four passes, in falling
                    // preference. The passes are: Param's exact runtime type, then string from
                    // Param.ToString(), then int from xConvert.ToInt32 of that text, and finally
                    // any single parameter through xConvert.ChangeType. With a long Param 5 and
                    // constructors (int) and (string), pass one finds nothing and pass two calls
                    // the string constructor with "5".
                    foreach (System.Reflection.ConstructorInfo info in Constructor)
                    {
                        System.Reflection.ParameterInfo[] PInfo = info.GetParameters();
                        // Only exact type equality counts here. A constructor taking a base class
                        // or interface of Param's type is skipped in this pass, though the last
                        // pass may still pick it.
                        if (PInfo.Length == 1 && PInfo[0].ParameterType == Param.GetType())
                            return info.Invoke(new object[] { Param });
                    }

                    foreach (System.Reflection.ConstructorInfo info in Constructor)
                    {
                        System.Reflection.ParameterInfo[] PInfo = info.GetParameters();
                        if (PInfo.Length == 1 && PInfo[0].ParameterType == typeof(string))
                            return info.Invoke(new object[] { Param.ToString() });
                    }

                    foreach (System.Reflection.ConstructorInfo info in Constructor)
                    {
                        System.Reflection.ParameterInfo[] PInfo = info.GetParameters();
                        if (PInfo.Length == 1 && PInfo[0].ParameterType == typeof(int))
                            return info.Invoke(new object[] { xConvert.ToInt32(Param.ToString()) });
                    }

                    foreach (System.Reflection.ConstructorInfo info in Constructor)
                    {
                        System.Reflection.ParameterInfo[] PInfo = info.GetParameters();
                        // Uses the first one-parameter constructor in GetConstructors order,
                        // whatever its parameter type. A failed conversion or a throwing
                        // constructor ends in the catch, which returns null.
                        if (PInfo.Length == 1)
                            return info.Invoke(new object[] { xConvert.ChangeType(Param, PInfo[0].ParameterType) });
                    }
                }
            }
            catch { }

            return null;
        }

        //--------------------------------------------------------------
        // 클래스간 변수 매핑
        //--------------------------------------------------------------
        public static void Mapping(object From, object To)
        {
            // Fields are copied by name through SetValue, so null values, names that To lacks and
            // failed conversions are skipped quietly. From must not be null, because GetType is
            // called outside any try.
            foreach (var Field in From.GetType().GetFields(System.Reflection.BindingFlags.IgnoreCase |
                                                           System.Reflection.BindingFlags.Instance |
                                                           System.Reflection.BindingFlags.Static |
                                                           System.Reflection.BindingFlags.Public |
                                                           System.Reflection.BindingFlags.NonPublic |
                                                           System.Reflection.BindingFlags.FlattenHierarchy))
            {
                SetValue(To, Field.Name, Field.GetValue(From));
            }
        }

        //--------------------------------------------------------------
        // 클래스간 변수 매핑
        //--------------------------------------------------------------
        public static void Mapping(System.Collections.IDictionary From, object To)
        {
            // Reads the IDictionaryEnumerator's Key and Value directly. Each key becomes a member
            // name through ToString, and each pair goes through SetValue on its own.
            var itr = From.GetEnumerator();
            while (itr.MoveNext())
                SetValue(To, itr.Key.ToString(), itr.Value);
        }

        //--------------------------------------------------------------
        // 클래스간 변수 매핑
        //--------------------------------------------------------------
        public static void Mapping(object From, System.Collections.Generic.Dictionary<string, string> To)
        {
            // Writes one entry per field under the raw field name, overwriting any existing key.
            // xFieldNameAttribute names are not used here, unlike in ToString(object).
            foreach (var Field in From.GetType().GetFields(System.Reflection.BindingFlags.IgnoreCase |
                                                           System.Reflection.BindingFlags.Instance |
                                                           System.Reflection.BindingFlags.Static |
                                                           System.Reflection.BindingFlags.Public |
                                                           System.Reflection.BindingFlags.NonPublic |
                                                           System.Reflection.BindingFlags.FlattenHierarchy))
            {
                // A null field value is copied as null text.
                To[Field.Name] = Field.GetValue(From)?.ToString();
            }
        }

        //--------------------------------------------------------------
        // 클래스간 변수 매핑
        //--------------------------------------------------------------
        public static void Mapping(object From, System.Collections.Generic.Dictionary<string, xXorString> To)
        {
            foreach (var Field in From.GetType().GetFields(System.Reflection.BindingFlags.IgnoreCase |
                                                           System.Reflection.BindingFlags.Instance |
                                                           System.Reflection.BindingFlags.Static |
                                                           System.Reflection.BindingFlags.Public |
                                                           System.Reflection.BindingFlags.NonPublic |
                                                           System.Reflection.BindingFlags.FlattenHierarchy))
            {
                // Same copy as the string dictionary overload, with the field's text, or null,
                // stored as the dictionary's xXorString value.
                To[Field.Name] = Field.GetValue(From)?.ToString();
            }
        }

        //--------------------------------------------------------------
        // 상수값에 해당하는 상수명 반환
        //--------------------------------------------------------------
        public static string ConstName(Type ObjectType, object ConstValue)
        {
            try
            {
                // A null value returns an empty string before any lookup.
                if (ConstValue == null)
                    return "";

                var Constants = GetConstants(ObjectType, false);
                // Matching uses Equals on the raw constant, so the runtime type must match too:
                // int 3 matches a const int 3, but long 3 does not. When nothing matches,
                // FirstOrDefault yields a default pair and its null Key is returned. The ToString
                // fallback below runs only after an exception, such as GetConstants returning
                // null.
                return Constants.Where(i => i.Value.Equals(ConstValue)).FirstOrDefault().Key;
            }
            catch { }

            return ConstValue.ToString();
        }

        //--------------------------------------------------------------
        // 상수값에 해당하는 상수명 반환
        //--------------------------------------------------------------
        public static string ConstName<T>(object ConstValue)
        {
            return ConstName(typeof(T), ConstValue);
        }

        //--------------------------------------------------------------
        // 상수값에 해당하는 상수명 반환
        //--------------------------------------------------------------
        public string ConstString(object ConstValue)
        {
            // Looks up constants on this object's runtime type, so a derived class's constants are
            // included.
            return ConstName(this.GetType(), ConstValue);
        }

        //--------------------------------------------------------------
        // 상수명에 해당하는 상수값 반환
        //--------------------------------------------------------------
        public static object ConstValue(Type ObjectType, string ConstName)
        {
            // NonPublic is not in the flags, so only public fields are found. If the found field
            // is not a const, GetRawConstantValue throws, and nothing here catches it.
            var FieldInfo = ObjectType.GetField(ConstName,
                                   System.Reflection.BindingFlags.IgnoreCase |
                                   System.Reflection.BindingFlags.Instance |
                                   System.Reflection.BindingFlags.Static |
                                   System.Reflection.BindingFlags.Public |
                                   System.Reflection.BindingFlags.FlattenHierarchy);
            if (FieldInfo == null)
            {
                return null;
            }

            return FieldInfo.GetRawConstantValue();
        }

        //--------------------------------------------------------------
        // 상수명에 해당하는 상수값 반환
        //--------------------------------------------------------------
        public static object ConstValue<T>(string ConstName)
        {
            return ConstValue(typeof(T), ConstName);
        }

        //--------------------------------------------------------------
        // 상수명에 해당하는 상수값 반환
        //--------------------------------------------------------------
        public object ConstValue(string ConstName)
        {
            return ConstValue(this.GetType(), ConstName);
        }

        //--------------------------------------------------------------
        // 상수값 가져오기
        //--------------------------------------------------------------
        public static System.Collections.Generic.Dictionary<string, object> GetConstants(Type ObjectType, bool IsOrderByName)
        {
            try
            {
                if (ObjectType != null)
                {
                    // A null type or any exception in the lookup gives null rather than an empty
                    // dictionary.
                    var Fields = ObjectType.GetFields(System.Reflection.BindingFlags.IgnoreCase |
                                                      System.Reflection.BindingFlags.Instance |
                                                      System.Reflection.BindingFlags.Static |
                                                      System.Reflection.BindingFlags.Public |
                                                      System.Reflection.BindingFlags.FlattenHierarchy);
                    if (Fields != null)
                    {
                        // IsLiteral keeps only const fields. With IsOrderByName they are added in
                        // name order; otherwise they are added in the order GetFields returns
                        // them.
                        if (IsOrderByName)
                            return Fields.Where(FInfo => FInfo.IsLiteral).OrderBy(FInfo => FInfo.Name).ToDictionary(v => v.Name, v => v.GetRawConstantValue());
                        else
                            return Fields.Where(FInfo => FInfo.IsLiteral).ToDictionary(v => v.Name, v => v.GetRawConstantValue());
                    }
                }
            }
            catch { }
            return null;
        }
        #endregion

        #region BUILT-IN TYPE

        /// <summary>
        /// Recognizes exactly 14 types: the listed numeric primitives, bool, char, decimal and
        /// string. Nullable forms, enums and every other type return false.
        /// </summary>
        public static bool IsBuiltInType(System.Type type)
        {
            if (type == typeof(int)) return true;
            if (type == typeof(float)) return true;
            if (type == typeof(string)) return true;
            if (type == typeof(bool)) return true;

            if (type == typeof(byte)) return true;
            if (type == typeof(sbyte)) return true;
            if (type == typeof(char)) return true;
            if (type == typeof(decimal)) return true;
            if (type == typeof(double)) return true;
            if (type == typeof(uint)) return true;
            if (type == typeof(long)) return true;
            if (type == typeof(ulong)) return true;
            if (type == typeof(short)) return true;
            if (type == typeof(ushort)) return true;

            return false;
        }

        /// <summary>
        /// Despite its name, this is not Type.IsValueType: string and the xXor wrapper types count,
        /// while any struct not listed returns false. It adds 13 xXor types to the built-in list,
        /// and none of them is an xXor form of bool or char.
        /// </summary>
        public static bool IsValueType(System.Type type)
        {
            if (xObject.IsBuiltInType(type)) return true;

            if (type == typeof(xXorInt)) return true;
            if (type == typeof(xXorFloat)) return true;
            if (type == typeof(xXorString)) return true;

            if (type == typeof(xXorByte)) return true;
            if (type == typeof(xXorSByte)) return true;
            if (type == typeof(xXorDecimal)) return true;
            if (type == typeof(xXorDouble)) return true;
            if (type == typeof(xXorUInt)) return true;
            if (type == typeof(xXorLong)) return true;
            if (type == typeof(xXorULong)) return true;
            if (type == typeof(xXorShort)) return true;
            if (type == typeof(xXorUShort)) return true;
            if (type == typeof(xXorObject)) return true;

            return false;
        }
        #endregion
    }
}
