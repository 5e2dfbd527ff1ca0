/*
 * Stores one reflective method call or field access on a GameObject or one of its components,
 * together with its arguments, and runs it as one step of an xAction. Setup follows an order:
 * Target, ComponentName, ComponentNameIndex and MemberName are set, GetMemberInfos lists the
 * eligible public members, and Initialize sizes the typed arrays for the chosen member. GetParam
 * and SetParam translate between each argument position and the array for its type, and GetParams
 * assembles the full argument list. DoAction checks Condition, replaces linked arguments with
 * earlier steps' Return values, invokes the method or reads or writes the field, stores the result
 * in Return, and chains Finish. A static member cache keyed by type name is shared by every
 * instance.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

using UnityEngine;

namespace Velvero
{
    /// <summary>
    /// One scripted step: a target object, an optional component on it, one method or field, and
    /// the argument values stored in parallel arrays, one array per value type.
    /// </summary>
    [System.Serializable]
    public class xActionParam : xObject
    {
        //
        public class xMemberInfo
        {
            /// <summary>
            /// The reflected method or field this entry stands for.
            /// </summary>
            public MemberInfo Info;
            /// <summary>
            /// Display and lookup key. Methods look like "DeclaringType/Name/(Int32,Single)", or
            /// "DeclaringType/Name/(null)" when there are no parameters. Fields look like
            /// "DeclaringType/Name". MemberName must match one of these exactly.
            /// </summary>
            public string Name;
        }
        //
        public string Title = "";
        /// <summary>
        /// When false, OnAction does nothing, and Finish is not chained either.
        /// </summary>
        public bool Active = true;
        /// <summary>
        /// The GameObject whose own public members are used when no component is resolved. When it
        /// is null, GetMemberInfos returns null, GetParam returns null, and DoAction returns before
        /// its try, so Finish is not chained.
        /// </summary>
        public GameObject Target;
        /// <summary>
        /// Matched against the component type's short Name, not its full name.
        /// </summary>
        public string ComponentName;
        /// <summary>
        /// Picks among same-named components on Target. 0 is the first match.
        /// </summary>
        public int ComponentNameIndex;
        /// <summary>
        /// Must equal an xMemberInfo.Name. DoAction splits it on '/', and element [1] is the member
        /// name used for the reflection lookup.
        /// </summary>
        public string MemberName;
        /// <summary>
        /// Seconds waited by OnDealyAction. OnAction itself runs the step at once.
        /// </summary>
        public float Delay;
        /// <summary>
        /// -1 means run unconditionally. Otherwise this is an index into Action.Params, and the
        /// step runs only if that step's Return is a boxed bool true.
        /// </summary>
        public int Condition = -1;
        /// <summary>
        /// Chained after DoAction when it reaches its end, including after a caught exception. The
        /// early returns inside the try skip it.
        /// </summary>
        public xAction Finish;
        /// <summary>
        /// Only used for fields. True writes Params[0] into the field; false reads the field into
        /// Return.
        /// </summary>
        public bool IsFieldSet = true;
        //
        public bool[] Booleans;
        /// <summary>
        /// Backs sbyte, byte, short, ushort, int and xXorInt arguments. GetParam narrows the stored
        /// int through xConvert for the smaller types, and SetParam widens them back with
        /// xConvert.ToInt32, so a byte argument of 200 is held here as the int 200.
        /// </summary>
        public int[] Int32s;
        /// <summary>
        /// Backs float and xXorFloat arguments. GetParam builds a new xXorFloat from the stored
        /// float on every call, so no xXorFloat instance is kept between calls.
        /// </summary>
        public float[] Singles;
        /// <summary>
        /// Backs string, uint, long, ulong, double, DateTime, xXorLong, xXorString and object
        /// arguments as text. GetParam parses uint, long, ulong and double with a default of 0, and
        /// SetParam writes these types back through xConvert.ToString.
        /// </summary>
        public string[] Strings;
        /// <summary>
        /// Colors through Boundss each hold one Unity value type per argument position, and
        /// GetParam returns the element boxed, without conversion.
        /// </summary>
        public Color[] Colors;
        public Rect[] Rects;
        public Vector2[] Vector2s;
        public Vector3[] Vector3s;
        public Vector4[] Vector4s;
        public Bounds[] Boundss;
        /// <summary>
        /// Holds curve references. Initialize leaves every slot null, so GetParam returns null for
        /// a curve argument until a curve is stored.
        /// </summary>
        public AnimationCurve[] AnimationCurves;
        /// <summary>
        /// Its length is the parameter count. GetParams returns null when it is null or empty, even
        /// if other arrays hold values.
        /// </summary>
        public Object[] Objects;
        /// <summary>
        /// Result of the last DoAction: the method's return value, the value written to the field,
        /// or the value read from it. Later steps read it through Link and Condition.
        /// </summary>
        public object Return;
        /// <summary>
        /// Per parameter: -1 uses the stored value. Any other value is an index into Action.Params
        /// whose Return replaces the argument at run time.
        /// </summary>
        public int[] Link;
        //
        private static Dictionary<string, List<xMemberInfo>> MemberCache = new Dictionary<string, List<xMemberInfo>>();
        //
        public Component Component;
        //
        public xActionParam() { }
        /// <summary>
        /// Copies the settings and gives each value array its own storage. Array elements are
        /// copied as they are, so AnimationCurves and Objects still refer to the same instances.
        /// Return and Component are not copied; the copy resolves Component again on first lookup.
        /// </summary>
        public xActionParam(xActionParam AParam)
        {
            // A null source leaves every field at its default, which means Active is true and
            // Condition is -1.
            if (AParam == null)
                return;
            //
            Title = AParam.Title;
            // Target is assigned directly, so the copy acts on the same GameObject as the source.
            Active = AParam.Active;
            Target = AParam.Target;
            ComponentName = AParam.ComponentName;
            ComponentNameIndex = AParam.ComponentNameIndex;
            MemberName = AParam.MemberName;
            Delay = AParam.Delay;
            Condition = AParam.Condition;
            Finish = AParam.Finish;
            IsFieldSet = AParam.IsFieldSet;
            //
            if (AParam.Booleans != null && AParam.Booleans.Length != 0)
            {
                // Each array is copied only when it has elements, and a null or length-0 source
                // leaves this copy's array null. Example: a source built for a method without
                // parameters has length-0 Objects and Link, and the copy has both null. GetParams
                // and DoAction treat the null and length-0 cases the same way.
                Booleans = new bool[AParam.Booleans.Length];
                System.Array.Copy(AParam.Booleans, Booleans, Booleans.Length); // 배열을 복사
            }
            if (AParam.Int32s != null && AParam.Int32s.Length != 0)
            {
                Int32s = new int[AParam.Int32s.Length];
                System.Array.Copy(AParam.Int32s, Int32s, Int32s.Length); // 배열을 복사
            }
            if (AParam.Singles != null && AParam.Singles.Length != 0)
            {
                Singles = new float[AParam.Singles.Length];
                System.Array.Copy(AParam.Singles, Singles, Singles.Length); // 배열을 복사
            }
            if (AParam.Strings != null && AParam.Strings.Length != 0)
            {
                Strings = new string[AParam.Strings.Length];
                System.Array.Copy(AParam.Strings, Strings, Strings.Length); // 배열을 복사
            }
            if (AParam.Colors != null && AParam.Colors.Length != 0)
            {
                Colors = new Color[AParam.Colors.Length];
                System.Array.Copy(AParam.Colors, Colors, Colors.Length); // 배열을 복사
            }
            if (AParam.Rects != null && AParam.Rects.Length != 0)
            {
                Rects = new Rect[AParam.Rects.Length];
                System.Array.Copy(AParam.Rects, Rects, Rects.Length); // 배열을 복사
            }
            if (AParam.Vector2s != null && AParam.Vector2s.Length != 0)
            {
                Vector2s = new Vector2[AParam.Vector2s.Length];
                System.Array.Copy(AParam.Vector2s, Vector2s, Vector2s.Length); // 배열을 복사
            }
			if (AParam.Vector3s != null && AParam.Vector3s.Length != 0)
            {
                Vector3s = new Vector3[AParam.Vector3s.Length];
                System.Array.Copy(AParam.Vector3s, Vector3s, Vector3s.Length); // 배열을 복사
            }
            if (AParam.Vector4s != null && AParam.Vector4s.Length != 0)
            {
                Vector4s = new Vector4[AParam.Vector4s.Length];
                System.Array.Copy(AParam.Vector4s, Vector4s, Vector4s.Length); // 배열을 복사
            }
            if (AParam.Boundss != null && AParam.Boundss.Length != 0)
            {
                Boundss = new Bounds[AParam.Boundss.Length];
                System.Array.Copy(AParam.Boundss, Boundss, Boundss.Length); // 배열을 복사
            }
            if (AParam.AnimationCurves != null && AParam.AnimationCurves.Length != 0)
            {
                AnimationCurves = new AnimationCurve[AParam.AnimationCurves.Length];
                System.Array.Copy(AParam.AnimationCurves, AnimationCurves, AnimationCurves.Length); // 배열을 복사
            }
            if (AParam.Objects != null && AParam.Objects.Length != 0)
            {
                Objects = new Object[AParam.Objects.Length];
                System.Array.Copy(AParam.Objects, Objects, Objects.Length); // 배열을 복사
            }
            // Link values are positions in Action.Params. They pick out the same steps only when
            // the copy runs in an action whose Params are in the same order.
            if (AParam.Link != null && AParam.Link.Length != 0)
            {
                Link = new int[AParam.Link.Length];
                System.Array.Copy(AParam.Link, Link, Link.Length); // 배열을 복사
            }
        }
        //
        public object this[int Index]
        {
            // Reads go through GetParam, so a bad index, a missing array or an unresolved member
            // yields null rather than an exception.
            get { return GetParam(Index); }
            // Writes go through SetParam. It picks the array by the value's runtime type, ignores
            // null, and throws when the matching array is missing or Index is out of range.
            set { SetParam(Index, value); }
        }
        //
        public void Initialize()
        {
            // All stored arguments are discarded first, so calling Initialize again resets values
            // that were already edited. It must run after Target, ComponentName,
            // ComponentNameIndex and MemberName are set, because GetMemberInfo resolves the member
            // from them.
            Booleans        = null;
            Int32s          = null;
            Singles         = null;
            Strings         = null;
            Colors          = null;
            Rects           = null;
            Vector2s        = null;
            Vector3s        = null;
            Vector4s        = null;
            Boundss         = null;
            AnimationCurves = null;
            Objects         = null;
            Link            = null;
            //
            var MemberInfo = GetMemberInfo();
            // With no matching member, all arrays stay null, so GetParams returns null.
            if (MemberInfo == null)
                return;
            //
            if (MemberInfo.Info.MemberType == MemberTypes.Method)
            {
                ParameterInfo[] ParameterInfos = ((MethodInfo)MemberInfo.Info).GetParameters();
                if (ParameterInfos != null)
                {
                    // Allocated for every method, so even a method with no parameters gets
                    // length-0 arrays.
                    Objects = new Object[ParameterInfos.Length];
                    // Link gets one slot per parameter, and the loop below sets each slot to -1,
                    // so every argument starts out using its stored value.
                    Link    = new int[ParameterInfos.Length];
                    //
                    for (int i = 0; i < Link.Length; i++)
                        Link[i] = -1;
                    // Each typed array is sized to the whole parameter count, not to the number of
                    // parameters of that type, so position i can index it directly.
                    int Length = ParameterInfos.Length;
                    // Example: M(int, Color, int) gives an Int32s array of length 3, where
                    // positions 0 and 2 are used, and a Colors array of length 3, where position 1
                    // is used. The remaining slots of each array stay unused.
                    for (int i = 0; i < ParameterInfos.Length; i++)
                    {
                        System.Type ParameterType = ParameterInfos[i].ParameterType;
                        // Types are compared with exact equality. A nullable form such as int?
                        // therefore misses its branch and lands in the final Strings branch, and
                        // so does any Object subclass.
                        if (ParameterType == typeof(bool))
                        {
                            if (Booleans == null)
                                Booleans = new bool[Length];
                            Booleans[i] = false;
                        }
                        else if (ParameterType == typeof(sbyte))
                        {
                            // sbyte, byte, short, ushort and int all share Int32s. Example: a
                            // short at position 2 is stored in Int32s[2], and GetParam returns it
                            // through xConvert.ToInt16.
                            if (Int32s == null)
                                Int32s = new int[Length];
                            Int32s[i] = 0;
                        }
                        else if (ParameterType == typeof(byte))
                        {
                            if (Int32s == null)
                                Int32s = new int[Length];
                            Int32s[i] = 0;
                        }
                        else if (ParameterType == typeof(short))
                        {
                            if (Int32s == null)
                                Int32s = new int[Length];
                            Int32s[i] = 0;
                        }
                        else if (ParameterType == typeof(ushort))
                        {
                            if (Int32s == null)
                                Int32s = new int[Length];
                            Int32s[i] = 0;
                        }
                        else if (ParameterType == typeof(int))
                        {
                            if (Int32s == null)
                                Int32s = new int[Length];
                            Int32s[i] = 0;
                        }
                        else if (ParameterType == typeof(float))
                        {
                            if (Singles == null)
                                Singles = new float[Length];
                            Singles[i] = 0;
                        }
                        else if (ParameterType == typeof(Color))
                        {
                            if (Colors == null)
                                Colors = new Color[Length];
                            Colors[i] = new Color();
                        }
                        else if (ParameterType == typeof(Rect))
                        {
                            if (Rects == null)
                                Rects = new Rect[Length];
                            Rects[i] = new Rect();
                        }
                        else if (ParameterType == typeof(Vector2))
                        {
                            if (Vector2s == null)
                                Vector2s = new Vector2[Length];
                            Vector2s[i] = new Vector2();
                        }
						else if (ParameterType == typeof(Vector3))
                        {
                            if (Vector3s == null)
                                Vector3s = new Vector3[Length];
                            Vector3s[i] = new Vector3();
                        }
                        else if (ParameterType == typeof(Vector4))
                        {
                            if (Vector4s == null)
                                Vector4s = new Vector4[Length];
                            Vector4s[i] = new Vector4();
                        }
                        else if (ParameterType == typeof(Bounds))
                        {
                            if (Boundss == null)
                                Boundss = new Bounds[Length];
                            Boundss[i] = new Bounds();
                        }
                        else if (ParameterType == typeof(AnimationCurve))
                        {
                            if (AnimationCurves == null)
                                AnimationCurves = new AnimationCurve[Length];
                            AnimationCurves[i] = null;
                        }
                        else if (ParameterType == typeof(xXorInt))
                        {
                            // xXorInt is stored as a plain int, and GetParam wraps it in a new
                            // xXorInt on each read.
                            if (Int32s == null)
                                Int32s = new int[Length];
                            Int32s[i] = 0;
                        }
                        else if (ParameterType == typeof(xXorLong))
                        {
                            // xXorLong is kept as text in Strings. GetParam builds the xXorLong
                            // from that string, and the Link path in DoAction builds one from
                            // xConvert.ToInt64 instead.
                            if (Strings == null)
                                Strings = new string[Length];
                            Strings[i] = null;
                        }
                        else if (ParameterType == typeof(xXorFloat))
                        {
                            // xXorFloat shares Singles with float, and GetParam wraps the stored
                            // float in a new xXorFloat.
                            if (Singles == null)
                                Singles = new float[Length];
                            Singles[i] = 0;
                        }
                        else
                        {
                            // Every other accepted type lands here: string, uint, long, ulong,
                            // double, DateTime, xXorString, object and Object subclasses. Object
                            // subclass arguments are read from Objects by GetParam, but this
                            // branch still allocates Strings for them.
                            if (Strings == null)
                                Strings = new string[Length];
                            Strings[i] = null;
                        }
                    }
                    return;
                }
            }
            else if (MemberInfo.Info.MemberType == MemberTypes.Field)
            {
                // A field member is a single value, so the mapping below is applied to position 0
                // alone.
                FieldInfo FieldInfo = (FieldInfo)MemberInfo.Info;
                // A field always has exactly one value, at index 0.
                if (FieldInfo != null)
                {
                    // A field gets a one-slot Objects and Link, so after Initialize GetParams
                    // yields exactly one argument for it, wherever the typed value lives.
                    Objects = new Object[1];
                    Link    = new int[] { -1 };
                    //
                    int Length = 1;
                    System.Type FieldType = FieldInfo.FieldType;
                    int i = 0;
                    // This uses the same type-to-array mapping as the method branch, at position
                    // 0. Each matched branch ends the method at once.
                    if (FieldType == typeof(bool))
                    {
                        if (Booleans == null)
                            Booleans = new bool[Length];
                        Booleans[i] = false;
                        return;
                    }
                    else if (FieldType == typeof(sbyte))
                    {
                        if (Int32s == null)
                            Int32s = new int[Length];
                        Int32s[i] = 0;
                        return;
                    }
                    else if (FieldType == typeof(byte))
                    {
                        if (Int32s == null)
                            Int32s = new int[Length];
                        Int32s[i] = 0;
                        return;
                    }
                    else if (FieldType == typeof(short))
                    {
                        if (Int32s == null)
                            Int32s = new int[Length];
                        Int32s[i] = 0;
                        return;
                    }
                    else if (FieldType == typeof(ushort))
                    {
                        if (Int32s == null)
                            Int32s = new int[Length];
                        Int32s[i] = 0;
                        return;
                    }
                    else if (FieldType == typeof(int))
                    {
                        if (Int32s == null)
                            Int32s = new int[Length];
                        Int32s[i] = 0;
                        return;
                    }
                    else if (FieldType == typeof(float))
                    {
                        if (Singles == null)
                            Singles = new float[Length];
                        Singles[i] = 0;
                        return;
                    }
                    else if (FieldType == typeof(Color))
                    {
                        if (Colors == null)
                            Colors = new Color[Length];
                        Colors[i] = new Color();
                        return;
                    }
                    else if (FieldType == typeof(Rect))
                    {
                        if (Rects == null)
                            Rects = new Rect[Length];
                        Rects[i] = new Rect();
                        return;
                    }
                    else if (FieldType == typeof(Vector2))
                    {
                        if (Vector2s == null)
                            Vector2s = new Vector2[Length];
                        Vector2s[i] = new Vector2();
                        return;
                    }
                    else if (FieldType == typeof(Vector3))
                    {
                        if (Vector3s == null)
                            Vector3s = new Vector3[Length];
                        Vector3s[i] = new Vector3();
                        return;
                    }
                    else if (FieldType == typeof(Vector4))
                    {
                        if (Vector4s == null)
                            Vector4s = new Vector4[Length];
                        Vector4s[i] = new Vector4();
                        return;
                    }
                    else if (FieldType == typeof(Bounds))
                    {
                        if (Boundss == null)
                            Boundss = new Bounds[Length];
                        Boundss[i] = new Bounds();
                        return;
                    }
                    else if (FieldType == typeof(AnimationCurve))
                    {
                        if (AnimationCurves == null)
                            AnimationCurves = new AnimationCurve[Length];
                        AnimationCurves[i] = null;
                        return;
                    }
                    else if (FieldType == typeof(xXorInt))
                    {
                        if (Int32s == null)
                            Int32s = new int[Length];
                        Int32s[i] = 0;
                        return;
                    }
                    else if (FieldType == typeof(xXorLong))
                    {
                        if (Strings == null)
                            Strings = new string[Length];
                        Strings[i] = null;
                        return;
                    }
                    else if (FieldType == typeof(xXorFloat))
                    {
                        if (Singles == null)
                            Singles = new float[Length];
                        Singles[i] = 0;
                        return;
                    }
                    else
                    {
                        // Unlisted field types, including string, uint, long, ulong, double,
                        // DateTime, xXorString, object and Object subclasses, get a one-slot
                        // Strings array.
                        if (Strings == null)
                            Strings = new string[Length];
                        Strings[i] = null;
                    }
                }
            }
        }
        //
        public List<xMemberInfo> GetMemberInfos()
        {
            // Without a Target there is nothing to reflect over. GetMemberInfo passes this null
            // on, and Initialize and GetParam treat it as no member.
            if (Target == null)
                return null;
            //
            System.Type TargetType = Target.GetType();
            // A null ComponentName lists the GameObject type's own members. A name that matches no
            // component also falls back to the GameObject type, unless Component already holds a
            // component from an earlier call, in which case that component's type is used.
            if (ComponentName != null)
            {
                // The editor resolves the component again on every call so that edits show up at
                // once. At runtime the first resolved component is reused.
                if (Application.isEditor || Component == null)
                {
                    int Count = 0;
                    Component[] Components = Target.GetComponents<Component>();
                    if (Components != null)
                    {
                        foreach (var Item in Components)
                        {
                            // Null entries are skipped and are not counted toward
                            // ComponentNameIndex.
                            if (Item != null)
                            {
                                // Count numbers the same-named components in their order on Target,
                                // whatever other components lie between them.
                                if (Item.GetType().Name == ComponentName)
                                {
                                    // The loop does not stop at the match, and Component is not
                                    // cleared before it, so an index past the last match leaves
                                    // Component as it was. Example: with components Foo, Bar, Foo,
                                    // a ComponentName of Foo and an index of 1 select the third
                                    // component.
                                    if (Count == ComponentNameIndex)
                                        Component = Item;
                                    Count++;
                                }
                            }
                        }
                    }
                }
                //
                if (Component != null)
                    TargetType = Component.GetType();
            }
            //
            string ClassName = TargetType.Name;
            // A cached list is returned as the same instance, so callers must not modify it.
            if (MemberCache.ContainsKey(ClassName))
                return MemberCache[ClassName];
            //
            List<xMemberInfo> MemberInfos = new List<xMemberInfo>();
            // Only public members are listed, since GetMethods and GetFields are called without
            // binding flags. Inherited members are included and carry their DeclaringType's name.
            foreach (var Item in TargetType.GetMethods())
            {
                // Lifecycle and setup methods are left out, so a step cannot call them.
                if (Item.Name.Equals("Initialize"))
                    continue;
                // Matching is by name only, so every overload with these names is excluded as
                // well, for example a public Reset(int).
                if (Item.Name.Equals("Reset"))
                    continue;
                if (Item.Name.Equals("Awake"))
                    continue;
                if (Item.Name.Equals("Start"))
                    continue;
                if (Item.Name.Equals("Update"))
                    continue;
                if (Item.Name.Equals("FixedUpdate"))
                    continue;
                if (Item.Name.Equals("LateUpdate"))
                    continue;
                // Generic methods are rejected, because a call needs concrete parameter types.
                if (Item.IsGenericMethod)
                    continue;
                //
                StringBuilder SB = new StringBuilder();
                // DeclaringType gives the prefix, so an inherited method carries its base class
                // name. The list itself is still cached under the name of TargetType.
                SB.Append(Item.DeclaringType.Name);
                SB.Append('/');
                SB.Append(Item.Name);
                SB.Append("/(");
                //
                int Count = 0;
                bool Valid = true;
                foreach (var PI in Item.GetParameters())
                {
                    // A method is listed only if every parameter has a storable type. Example:
                    // M(int, Vector3) is kept, while M(int, List<int>) is dropped.
                    if (!IsActionParam(PI.ParameterType))
                    {
                        Valid = false;
                        break;
                    }
                    // Example: parameters (string, Vector3, bool) append String, Vector3 and
                    // Boolean with commas between them, which gives "/(String,Vector3,Boolean)".
                    if (Count > 0)
                        SB.Append(',');
                    //
                    SB.Append(PI.ParameterType.Name);
                    Count++;
                }
                //
                if (Valid)
                {
                    // Zero parameters appear as "(null)", which keeps the name format the same for
                    // every method.
                    if (Count == 0)
                        SB.Append("null");
                    // The suffix is closed only for accepted methods. A rejected method's partial
                    // text is thrown away with its StringBuilder.
                    SB.Append(')');
                    xMemberInfo MI = new xMemberInfo();
                    MI.Info = Item;
                    MI.Name = SB.ToString();
                    // Overloads with different parameter lists become separate entries, because
                    // their keys differ in the suffix.
                    MemberInfos.Add(MI);
                }
            }
            //
            foreach (var Item in TargetType.GetFields())
            {
                // GetFields without flags returns public fields, both instance and static,
                // including inherited ones. Each is kept when its type passes IsActionParam.
                StringBuilder SB = new StringBuilder();
                SB.Append(Item.DeclaringType.Name);
                SB.Append('/');
                SB.Append(Item.Name);
                // Fields are listed without a parameter suffix. DoAction only uses the part after
                // the first '/'.
                if (IsActionParam(Item.FieldType))
                {
                    // A field and a method with the same name still get different keys, since only
                    // method keys carry the "/(...)" suffix.
                    xMemberInfo MI = new xMemberInfo();
                    MI.Info = Item;
                    MI.Name = SB.ToString();
                    MemberInfos.Add(MI);
                }
            }
            //
            foreach (var Item in TargetType.GetProperties())
            {
            }
            //
            MemberInfos.Sort(delegate(xMemberInfo x, xMemberInfo y)
            {
                // Sorted by display name so the picker order stays the same between calls.
                return x.Name.CompareTo(y.Name);
            });
            //
            MemberCache[ClassName] = MemberInfos;
            // Because the list is stored under ClassName before it is returned, the next call for
            // any type with the same short name gets this list without reflecting again.
            return MemberInfos;
        }
        //
        public xMemberInfo GetMemberInfo()
        {
            // Calls GetMemberInfos again, so in the editor every lookup also resolves Component
            // again.
            List<xMemberInfo> MemberInfos = GetMemberInfos();
            if (MemberInfos == null)
                return null;
            foreach (var Item in MemberInfos)
            {
                // The match is exact and case-sensitive against the full key. A MemberName saved
                // with a different parameter list, or a null MemberName, matches nothing and
                // yields null.
                if (Item.Name == MemberName)
                    return Item;
            }
            return null;
        }
        //
        public object[] GetParams()
        {
            // Objects.Length is used as the argument count, since Initialize sizes it to the
            // parameter count for methods and to 1 for fields.
            if (Objects == null || Objects.Length == 0)
                return null;
            //
            object[] Params = new object[Objects.Length];
            // GetParam fills each position and repeats the member lookup for every index. A
            // position whose typed array is missing becomes null instead of failing the whole
            // list.
            for (int i = 0; i < Params.Length; i++)
                Params[i] = GetParam(i);
            return Params;
        }
        //
        public object GetParam(int Index)
        {
            // The try turns any failure into a null result, such as a typed array that is still
            // null because Initialize has not run, or a stored string that xConvert cannot handle.
            try
            {
                if (Target == null)
                    return null;
                //
                xMemberInfo MemberInfo = GetMemberInfo();
                if (MemberInfo == null)
                    return null;
                // FieldType holds the parameter type for methods as well. It decides which array
                // the chain below reads, and a type not listed there falls through to the final
                // null.
                System.Type FieldType = null;
                if (MemberInfo.Info.MemberType == MemberTypes.Method)
                {
                    ParameterInfo[] ParameterInfos = ((MethodInfo)MemberInfo.Info).GetParameters();
                    if (ParameterInfos == null)
                        return null;
                    // The index is checked against the member's parameters first, and then against
                    // Objects.
                    if (Index < 0 || Index >= ParameterInfos.Length)
                        return null;
                    // The declared type, not the stored value, picks the array. Example: a uint
                    // parameter at position 1 is parsed from Strings[1], with a default of 0.
                    FieldType = ParameterInfos[Index].ParameterType;
                }
                else if (MemberInfo.Info.MemberType == MemberTypes.Field)
                {
                    FieldType = ((FieldInfo)MemberInfo.Info).FieldType;
                    // A field has only index 0.
                    if (Index != 0)
                        return null;
                }
                //
                if (Objects == null)
                    return null;
                // Objects only bounds the index here. The value itself comes from the typed array
                // chosen below, except for Object subclasses, which are read from Objects.
                if (Index < 0 || Index >= Objects.Length)
                    return null;
                //
                if (FieldType == typeof(bool))
                    return Booleans[Index];
                else if (FieldType == typeof(sbyte))
                    return xConvert.ToSByte(Int32s[Index]);
                else if (FieldType == typeof(byte))
                    return xConvert.ToByte(Int32s[Index]);
                else if (FieldType == typeof(short))
                    return xConvert.ToInt16(Int32s[Index]);
                else if (FieldType == typeof(ushort))
                    return xConvert.ToUInt16(Int32s[Index]);
                else if (FieldType == typeof(int))
                    return Int32s[Index];
                else if (FieldType == typeof(uint))
                    return xConvert.ToUInt32(Strings[Index], 0);
                else if (FieldType == typeof(long))
                    return xConvert.ToInt64(Strings[Index], 0);
                else if (FieldType == typeof(ulong))
                    return xConvert.ToUInt64(Strings[Index], 0);
                else if (FieldType == typeof(float))
                    return Singles[Index];
                else if (FieldType == typeof(double))
                    return xConvert.ToDouble(Strings[Index], 0);
                else if (FieldType == typeof(string))
                    return Strings[Index];
                else if (FieldType == typeof(System.DateTime))
                    return xConvert.ToDateTime(Strings[Index]);
                else if (FieldType == typeof(Color))
                    return Colors[Index];
                else if (FieldType == typeof(Rect))
                    return Rects[Index];
                else if (FieldType == typeof(Vector2))
                    return Vector2s[Index];
                else if (FieldType == typeof(Vector3))
                    return Vector3s[Index];
                else if (FieldType == typeof(Vector4))
                    return Vector4s[Index];
                else if (FieldType == typeof(Bounds))
                    return Boundss[Index];
                else if (FieldType == typeof(AnimationCurve))
                    return AnimationCurves[Index];
                else if (FieldType == typeof(xXorInt))
                    return new xXorInt(Int32s[Index]);
                else if (FieldType == typeof(xXorLong))
                    return new xXorLong(Strings[Index]);
                else if (FieldType == typeof(xXorFloat))
                    return new xXorFloat(Singles[Index]);
                else if (FieldType == typeof(xXorString))
                    return new xXorString(Strings[Index]);
                else if (FieldType.IsSubclassOf(typeof(Object)))
                    return Objects[Index];
                else if (FieldType == typeof(object))
                    return Strings[Index];
            }
            catch { }
            //
            return null;
        }
        //
        public void SetParam(int Index, object Value)
        {
            // A null Value is ignored, so SetParam cannot clear a slot, and the old value stays.
            if (Value == null)
                return;
            // The array is chosen by Value's runtime type, not by the member's declared type.
            // Example: an int passed for a float parameter is written to Int32s, where GetParam,
            // which reads Singles for float, never looks. long, double, uint, DateTime and other
            // types reach the final branch and are stored as text in Strings.
            System.Type FieldType = Value.GetType();
            //
            if (FieldType == typeof(int))
                Int32s[Index] = xConvert.ToInt32(Value);
            else if (FieldType == typeof(float))
                Singles[Index] = xConvert.ToSingle(Value);
            else if (FieldType == typeof(string))
                Strings[Index] = xConvert.ToString(Value);
            else if (FieldType == typeof(bool))
                Booleans[Index] = xConvert.ToBoolean(Value);
            else if (FieldType == typeof(xXorInt))
                Int32s[Index] = (xXorInt)Value;
            else if (FieldType == typeof(xXorLong))
                Strings[Index] = xConvert.ToString(Value);
            else if (FieldType == typeof(xXorFloat))
                Singles[Index] = (xXorFloat)Value;
            else if (FieldType == typeof(xXorString))
                Strings[Index] = (xXorString)Value;
            else if (FieldType.IsSubclassOf(typeof(Object)))
                Objects[Index] = (Object)Value;
            else if (FieldType == typeof(Color))
                Colors[Index] = (Color)Value;
            else if (FieldType == typeof(Rect))
                Rects[Index] = (Rect)Value;
            else if (FieldType == typeof(Vector2))
                Vector2s[Index] = (Vector2)Value;
            else if (FieldType == typeof(Vector3))
                Vector3s[Index] = (Vector3)Value;
            else if (FieldType == typeof(Vector4))
                Vector4s[Index] = (Vector4)Value;
            else if (FieldType == typeof(Bounds))
                Boundss[Index] = (Bounds)Value;
            else if (FieldType == typeof(AnimationCurve))
                AnimationCurves[Index] = (AnimationCurve)Value;
            else if (FieldType == typeof(sbyte))
                Int32s[Index] = xConvert.ToInt32(Value);
            else if (FieldType == typeof(byte))
                Int32s[Index] = xConvert.ToInt32(Value);
            else if (FieldType == typeof(short))
                Int32s[Index] = xConvert.ToInt32(Value);
            else if (FieldType == typeof(ushort))
                Int32s[Index] = xConvert.ToInt32(Value);
            else
                Strings[Index] = xConvert.ToString(Value);
        }
        //
        public static bool IsActionParam(System.Type ParamType)
        {
            // A null type is rejected, so GetMemberInfos drops any member for which it would be
            // passed.
            if (ParamType == null)
                return false;
            // Types are matched exactly, apart from the Object subclass test further down, so
            // nullable types, arrays and enums all return false.
            if (ParamType == typeof(int))
                return true;
            if (ParamType == typeof(float))
                return true;
            if (ParamType == typeof(string))
                return true;
            if (ParamType == typeof(bool))
                return true;
            if (ParamType == typeof(xXorInt))
                return true;
            if (ParamType == typeof(xXorLong))
                return true;
            if (ParamType == typeof(xXorFloat))
                return true;
            if (ParamType == typeof(xXorString))
                return true;
            if (ParamType == typeof(long))
                return true;
            if (ParamType == typeof(double))
                return true;
            if (ParamType == typeof(System.DateTime))
                return true;
            if (ParamType == typeof(Color))
                return true;
            if (ParamType == typeof(Rect))
                return true;
            if (ParamType == typeof(Vector2))
                return true;
            if (ParamType == typeof(Vector3))
                return true;
            if (ParamType == typeof(Vector4))
                return true;
            if (ParamType == typeof(Bounds))
                return true;
            if (ParamType == typeof(AnimationCurve))
                return true;
            if (ParamType == typeof(sbyte))
                return true;
            if (ParamType == typeof(byte))
                return true;
            if (ParamType == typeof(short))
                return true;
            if (ParamType == typeof(ushort))
                return true;
            if (ParamType == typeof(uint))
                return true;
            if (ParamType == typeof(ulong))
                return true;
            // IsSubclassOf is false for the type itself. A parameter declared exactly as Object is
            // therefore rejected, while types derived from it pass.
            if (ParamType.IsSubclassOf(typeof(Object)))
                return true;
            // object is accepted, and GetParam serves it from Strings, so such a parameter
            // receives a string or null unless a Link replaces it.
            if (ParamType == typeof(object))
                return true;
            // Any type that reaches this point excludes its method or field from the member list.
            return false;
        }
        //
        public void OnAction(xAction Action)
        {
            // Action is passed through so that Condition and Link can read other steps' Return
            // values from Action.Params.
            if (!Active)
                return;
            //
            DoAction(Action);
        }
        //
        IEnumerator OnDealyAction(xAction Action)
        {
            // WaitForSeconds counts scaled game time, and the wait only takes effect when this
            // enumerator is run as a coroutine.
            yield return new WaitForSeconds(Delay);
            // DoAction is called directly, so Active is not checked, neither before nor after the
            // wait.
            DoAction(Action);
        }
        //
        void DoAction(xAction Action)
        {
            // A null Target returns before the try, so Return is left as it was and Finish is not
            // chained.
            if (Target == null)
                return;
            //
            try
            {
                // Example: a Condition of 2 runs this step only when Action.Params[2].Return is
                // the boolean true. If that step has not run yet, or returned 1, this step is
                // skipped.
                if (Condition != -1)
                {
                    // A Condition index past the end of Action.Params skips the step silently.
                    if (Action.Params == null || Action.Params.Count <= Condition)
                        return;
                    object ConditionValue = Action.Params[Condition].Return;
                    // A Return that is not a bool counts as false.
                    if (!(ConditionValue is bool) || !(bool)ConditionValue)
                        return;
                }
                //
                xMemberInfo MemberInfo = GetMemberInfo();
                // When no member can be resolved, the whole block is skipped. Return then keeps
                // its previous value, and Finish still runs after the try.
                if (MemberInfo != null && MemberName != null)
                {
                    // Cleared before running, so a failed lookup leaves Return null for later
                    // links.
                    Return = null;
                    //
                    string[] Names = MemberName.Split('/');
                    // Names[1] is the bare member name. For a key such as "Mover/Move/(Int32)" it
                    // is "Move".
                    if (Names.Length < 2)
                        return;
                    //
                    object[] Params = GetParams();
                    // Each linked position overwrites the value GetParams produced for it, and
                    // positions with -1 keep the stored value.
                    if (Link != null)
                    {
                        for (int i = 0; i < Link.Length; i++)
                        {
                            // Link[i] is used as an index into Action.Params without a range
                            // check. An index outside Params throws, and the catch logs the
                            // exception before Finish runs.
                            if (Link[i] != -1)
                            {
                                // The linked step must already have run, or its Return is still
                                // null and the stored value is used instead.
                                object LinkReturn = Action.Params[Link[i]].Return;
                                // A step that links to itself always sees null here, because its
                                // Return was cleared above, so it keeps its stored value.
                                if (LinkReturn != null)
                                {
                                    // The target type comes from the stored argument. When that is
                                    // null, the declared parameter or field type is used, and a
                                    // value of that type passes through unchanged.
                                    System.Type ParamType = Params[i] != null ? Params[i].GetType() : MemberInfo.Info.MemberType == MemberTypes.Method ? ((MethodInfo)MemberInfo.Info).GetParameters()[i].ParameterType : ((FieldInfo)MemberInfo.Info).FieldType;
                                    // Example: for an object parameter whose stored string is "a",
                                    // ParamType is string, so a linked int 7 becomes "7" through
                                    // xConvert.ToString. With no stored value, ParamType is object
                                    // and 7 is passed through as an int.
                                    System.Type ReturnType = LinkReturn.GetType();
                                    // Assignable values are used as they are, including derived
                                    // types for Object parameters. Only values that are not
                                    // assignable go through the conversion chain.
                                    if (ParamType.IsAssignableFrom(ReturnType))
                                        Params[i] = LinkReturn;
                                    else
                                    {
                                        // Otherwise the linked value is converted to the
                                        // argument's type. An unsupported type keeps the stored
                                        // value and logs the mismatch.
                                        if (ParamType == typeof(bool))
                                            Params[i] = xConvert.ToBoolean(LinkReturn);
                                        else if (ParamType == typeof(sbyte))
                                            Params[i] = xConvert.ToSByte(LinkReturn);
                                        else if (ParamType == typeof(byte))
                                            Params[i] = xConvert.ToByte(LinkReturn);
                                        else if (ParamType == typeof(short))
                                            Params[i] = xConvert.ToInt16(LinkReturn);
                                        else if (ParamType == typeof(ushort))
                                            Params[i] = xConvert.ToUInt16(LinkReturn);
                                        else if (ParamType == typeof(int))
                                            Params[i] = xConvert.ToInt32(LinkReturn);
                                        else if (ParamType == typeof(uint))
                                            Params[i] = xConvert.ToUInt32(LinkReturn);
                                        else if (ParamType == typeof(long))
                                            Params[i] = xConvert.ToInt64(LinkReturn);
                                        else if (ParamType == typeof(ulong))
                                            Params[i] = xConvert.ToUInt64(LinkReturn);
                                        else if (ParamType == typeof(float))
                                            Params[i] = xConvert.ToSingle(LinkReturn);
                                        else if (ParamType == typeof(double))
                                            Params[i] = xConvert.ToDouble(LinkReturn);
                                        else if (ParamType == typeof(string))
                                            Params[i] = xConvert.ToString(LinkReturn);
                                        else if (ParamType == typeof(System.DateTime))
                                            Params[i] = xConvert.ToDateTime(LinkReturn);
                                        else if (ParamType == typeof(xXorInt))
                                            Params[i] = new xXorInt(xConvert.ToInt32(LinkReturn));
                                        else if (ParamType == typeof(xXorLong))
                                            Params[i] = new xXorLong(xConvert.ToInt64(LinkReturn));
                                        else if (ParamType == typeof(xXorFloat))
                                            Params[i] = new xXorFloat(xConvert.ToSingle(LinkReturn));
                                        else if (ParamType == typeof(xXorString))
                                            Params[i] = new xXorString(xConvert.ToString(LinkReturn));
                                        else
                                            xDebug.Log(xDebug.eLogLevel.DebugNormal, xUnityTag.FontColor(string.Format("xActionParam.DoAction.Link({0}) != Return({1})", ParamType.Name, ReturnType.Name), xHTMLColor.Red));
                                    }
                                }
                            }
                        }
                    }
                    //
                    if (MemberInfo.Info.MemberType == MemberTypes.Method)
                    {
                        // The member is invoked through a MethodInfo looked up again on the
                        // resolved object's type, not through MemberInfo.Info.
                        ParameterInfo[] ParameterInfos = ((MethodInfo)MemberInfo.Info).GetParameters();
                        // The member is looked up again by name plus exact parameter types, so
                        // overloads resolve to the one that was picked.
                        System.Type[] ParameterTyles = new System.Type[ParameterInfos.Length];
                        for (int i = 0; i < ParameterInfos.Length; i++)
                            ParameterTyles[i] = ParameterInfos[i].ParameterType;
                        //
                        if (Component == null)
                        {
                            // Without a component, the method is looked up on Target's GameObject
                            // type.
                            MethodInfo Method = Target.GetType().GetMethod(Names[1], ParameterTyles);
                            // A null result means no public method with that name and these exact
                            // parameter types exists on the GameObject type. The failure is logged
                            // at Release level, and Return stays null.
                            if (Method == null)
                                xDebug.Log(xDebug.eLogLevel.Release, xUnityTag.FontColor(string.Format("ACTION FAILED : {0}/{1}/{2} ⇒ {3}/{4}( {{{5}}} ) ⇒ {6}", Action.name, Action.Title, Title, Target.name, Names[1], xSerialize<object>.ToString(Params), xSerialize<object>.ToString(Return)), xHTMLColor.Red));
                            else
                            {
                                // Return keeps the method's result, which is null for void
                                // methods, so later steps can Link to it.
                                Return = Method.Invoke(Target, Params);
                                // A successful call is logged at DebugNormal level with its
                                // arguments and result, so normal runs are quieter than failures.
                                xDebug.Log(xDebug.eLogLevel.DebugNormal, xUnityTag.FontColor(string.Format("ACTION : {0}/{1}/{2} ⇒ {3}/{4}( {{{5}}} ) ⇒ {6}", Action.name, Action.Title, Title, Target.name, Names[1], xSerialize<object>.ToString(Params), xSerialize<object>.ToString(Return)), xHTMLColor.Orange));
                            }
                        }
                        else
                        {
                            // Component was resolved by GetMemberInfos, possibly on an earlier
                            // call at runtime, and it is the object the method is invoked on.
                            System.Type ComponentType = Component.GetType();
                            MethodInfo Method = ComponentType.GetMethod(Names[1], ParameterTyles);
                            //
                            if (Method == null)
                                xDebug.Log(xDebug.eLogLevel.Release, xUnityTag.FontColor(string.Format("ACTION FAILED : {0}/{1}/{2} ⇒ {3}/{4}/{5}( {{{6}}} ) ⇒ {7}", Action.name, Action.Title, Title, Target.name, ComponentType.Name, Names[1], xSerialize<object>.ToString(Params), xSerialize<object>.ToString(Return)), xHTMLColor.Red));
                            else
                            {
                                // An exception thrown inside the method arrives wrapped in
                                // TargetInvocationException, so the catch logs the wrapper's
                                // message and not the inner one. For a static method, the
                                // Component argument is ignored.
                                Return = Method.Invoke(Component, Params);
                                xDebug.Log(xDebug.eLogLevel.DebugNormal, xUnityTag.FontColor(string.Format("ACTION : {0}/{1}/{2} ⇒ {3}/{4}/{5}( {{{6}}} ) ⇒ {7}", Action.name, Action.Title, Title, Target.name, ComponentType.Name, Names[1], xSerialize<object>.ToString(Params), xSerialize<object>.ToString(Return)), xHTMLColor.Orange));
                            }
                        }
                    }
                    else
                    {
                        // Only methods and fields can reach this point, since GetMemberInfos lists
                        // nothing else.
                        if (MemberInfo.Info.MemberType == MemberTypes.Field)
                        {
                            if (Component == null)
                            {
                                // The field is found by its public name alone, and its type is not
                                // checked again against the type recorded when the member list was
                                // built.
                                FieldInfo Field = Target.GetType().GetField(Names[1]);
                                //
                                if (Field == null)
                                    xDebug.Log(xDebug.eLogLevel.Release, xUnityTag.FontColor(string.Format("ACTION FAILED : {0}/{1}/{2} ⇒ {3}/{4}={5}", Action.name, Action.Title, Title, Target.name, Names[1], xSerialize<object>.ToString(Return)), xHTMLColor.Red));
                                else
                                {
                                    // Reading Params[0] needs Initialize to have run. Without it
                                    // Objects is empty, GetParams returns null, and indexing null
                                    // throws into the catch.
                                    if (IsFieldSet)
                                    {
                                        // Params[0] comes from GetParams, or from a link applied
                                        // to it.
                                        Field.SetValue(Target, Params[0]);
                                        // The written value becomes Return so later steps can link
                                        // to it.
                                        Return = Params[0];
                                    }
                                    else
                                        Return = Field.GetValue(Target);
                                    //
                                    xDebug.Log(xDebug.eLogLevel.DebugNormal, xUnityTag.FontColor(string.Format("ACTION : {0}/{1}/{2} ⇒ {3}/{4}={5}", Action.name, Action.Title, Title, Target.name, Names[1], xSerialize<object>.ToString(Return)), xHTMLColor.Orange));
                                }
                            }
                            else
                            {
                                // Same lookup as the method case: the resolved component's current
                                // type is searched for a public field named Names[1].
                                System.Type ComponentType = Component.GetType();
                                FieldInfo Field = ComponentType.GetField(Names[1]);
                                //
                                if (Field == null)
                                    xDebug.Log(xDebug.eLogLevel.Release, xUnityTag.FontColor(string.Format("ACTION : {0}/{1}/{2} ⇒ {3}/{4}/{5}={6}", Action.name, Action.Title, Title, Target.name, ComponentType.Name, Names[1], xSerialize<object>.ToString(Return)), xHTMLColor.Red));
                                else
                                {
                                    // The write or read works as in the GameObject case, but it is
                                    // applied to Component.
                                    if (IsFieldSet)
                                    {
                                        // SetValue does not convert the value. If Params[0] is not
                                        // assignable to the field's type, SetValue throws and the
                                        // catch logs it.
                                        Field.SetValue(Component, Params[0]);
                                        // The written value is kept as Return, the same value that
                                        // a read of the field right afterwards would be expected
                                        // to give.
                                        Return = Params[0];
                                    }
                                    else
                                        Return = Field.GetValue(Component);
                                    //
                                    xDebug.Log(xDebug.eLogLevel.DebugNormal, xUnityTag.FontColor(string.Format("ACTION : {0}/{1}/{2} ⇒ {3}/{4}/{5}={6}", Action.name, Action.Title, Title, Target.name, ComponentType.Name, Names[1], xSerialize<object>.ToString(Return)), xHTMLColor.Orange));
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                // Exceptions, including those thrown by the invoked method, are logged and not
                // rethrown, and Finish still runs.
                xDebug.Log(xDebug.eLogLevel.Release, xUnityTag.FontColor("Exception : " + e.Message, xHTMLColor.Red));
            }
            //
            if (Finish != null)
                Finish.OnAction(Finish.Type);
        }
    }
}
