/*
 * Names a field or property on a component, either by GameObject reference or by object name, and
 * reads or writes it through reflection. Both accessors search by ObjectName when the reference is
 * null and keep what they find. Exceptions are logged in red, and the getter then returns null.
 */
using System;
using System.Reflection;
using UnityEngine;

namespace Velvero
{
    [Serializable]
    public class xUnityValueInfo
    {
        public GameObject GameObject; 
        public string ObjectName;
        public string CompoName;
        public string FieldName;

        public object Value
        {
            get
            {
                try
                {
                    if (GameObject == null)
                        GameObject = GameObject.Find(ObjectName);
                    
                    // GetComponent(string) gives null when the component is absent, so
                    // compo.GetType() throws and the catch logs it.
                    Component compo = GameObject.GetComponent(CompoName);
                    Type compoType = compo.GetType();

                    // Public instance fields are tried first, with a case-insensitive name match.
                    FieldInfo FInfo = compoType.GetField(FieldName, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public | BindingFlags.FlattenHierarchy);
                    if (FInfo != null)
                        return FInfo.GetValue(compo);

                    // Otherwise a public method named get_ plus FieldName is tried, with exact
                    // case, which reaches property getters. If neither exists the result is null
                    // and nothing is logged.
                    MethodInfo MInfo = compoType.GetMethod("get_" + FieldName);
                    if (MInfo != null)
                        return MInfo.Invoke(compo, null);
                }
                catch (Exception e)
                {
                    string objName = GameObject != null ? GameObject.name : ObjectName;
                    xDebug.Log(xDebug.eLogLevel.Release, xUnityTag.FontColor("Exception : GetValue = " + objName + "." + CompoName + "." + FieldName + " : " + e.Message, xHTMLColor.Red));
                }
                return null;
            }

            set
            {
                try
                {
                    if (GameObject == null)
                        GameObject = GameObject.Find(ObjectName);

                    Component compo = GameObject.GetComponent(CompoName);
                    // Unlike the getter, a missing component returns quietly here without a log.
                    if (compo == null)
                        return;

                    xObject.SetValue(compo, FieldName, value);
                }
                catch (Exception e)
                {
                    string objName = GameObject != null ? GameObject.name : ObjectName;
                    xDebug.Log(xDebug.eLogLevel.Release, xUnityTag.FontColor("Exception : SetValue = " + objName + "." + CompoName + "." + FieldName + " : " + e.Message, xHTMLColor.Red));
                }
            }
        }
    }
}
