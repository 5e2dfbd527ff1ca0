/*
 * A serializable attribute holder whose fields xJsonData.Mapping fills from a JSON string or
 * xJsonData; implicit conversions let a JSON string be assigned directly and turn an instance back
 * into a string through ToString.
 */
using System;

namespace Velvero
{
    /// <summary>
    /// 속성
    /// </summary>
	[Serializable]
    public class xRemoteAttributes : xObject
    {
        public xRemoteAttributes()
        {
        }

        public xRemoteAttributes(string JsonString)
        {
            xJsonData.Mapping(this, JsonString);
        }
		
		public xRemoteAttributes(xJsonData JsonData)
		{
			xJsonData.Mapping(this, JsonData);
		}

        public static implicit operator xRemoteAttributes(string JsonString)
        {
            return new xRemoteAttributes(JsonString);
        }

        public static implicit operator string(xRemoteAttributes Attrib)
        {
            return Attrib.ToString();
        }
    }
}
