/*
 * Represents one remote function call. It builds a request XML string from input parameters and
 * item lists, adding login fields when the auth type needs them, and encodes it according to the
 * effective secret level and the available keys. It sends the call through the network manager or
 * directly through the controller's connection. It parses the reply, decodes it by its header, and
 * copies the result code, the response time and attribute values into configured component fields
 * by reflection. It then runs the receive callback and switches the success or failure action.
 * Awake must resolve Controller first, because most properties read the service, connection and
 * keys through it.
 */
using UnityEngine;
using System.Text;
using System.Xml;
using System;
using System.Reflection;
using System.Collections.Generic;

namespace Velvero
{
	#region |xRemoteMethod class|

	/// <summary>
	/// Component configured in the Inspector for one remote function; Controller supplies the
	/// service, connection, keys and inherited secret level.
	/// </summary>
	public sealed class xRemoteMethod : xMonoBehaviour
	{
		#region |Nested Types|

		/// <summary>
		/// GetRequestXML reads these values: REQ_AUTH adds PKID, NEED_AUTH adds PKID and AuthKey,
		/// and NONE_AUTH adds neither.
		/// </summary>
		[System.Serializable]
		public class AUTH_TYPE
		{
			public const int NONE_AUTH = 0;	// AUTH 불필요
			public const int REQ_AUTH = 1;	// AUTH 요청
			public const int NEED_AUTH = 2;	// AUTH 필요

		} // class AUTH_TYPE

		/// <summary>
		/// Says where response attributes are written: the component named Component on Object,
		/// then the optional field Name, an optional table key, and an optional SubName to go one
		/// level deeper. AutoKey makes SetOutItems use each item's position as the key, and
		/// ClearList empties a table before the first item only.
		/// </summary>
		[System.Serializable]
		public class OutObjectInfo
		{
			#region |Fields|

			[Tooltip("게임 오브젝트")]
			public GameObject Object;
			[Tooltip("컴포넌트명")]
			public string Component;
			[Tooltip("필드명")]
			public string Name;
			[Tooltip("매핑 타겟이 해시테이블 형식일때 해시테이블 키이름")]
			public string KeyName;
            [Tooltip("매핑 타겟이 해시테이블 형식일때 해시테이블 키값")]
			public string KeyValue;
            [Tooltip("매핑 타겟될 필드의 필드명")]
			public string SubName;
			[Tooltip("매핑 타겟이 필드이고 해시테이블 형식일때 해시테이블 키이름")]
			public string SubKeyName;
			[Tooltip("오토키설정")]
			public bool AutoKey;
			[Tooltip("리스트 청소 유무")]
			public bool ClearList;

			#endregion

		} // class OutObjectInfo

		#endregion |Nested Types|

		#region |Fields|

		[Tooltip("원격지 함수 설명")]
		[xMultiLineText] public string Desc;

		/// <summary>
		/// The default is NEED_AUTH, so a newly added component sends both PKID and AuthKey unless
		/// this is changed.
		/// </summary>
		[xConstIntEnum(typeof(AUTH_TYPE), true)] public int _AuthType = AUTH_TYPE.NEED_AUTH;	// 입력파트에 PKID,AuthKey 유무체크

		/// <summary>
		/// The value SECRET_PARENT makes the SecretLevel property return the controller's level
		/// instead.
		/// </summary>
		[xConstIntEnum(typeof(xSecretLevel),true)] public int _SecretLevel;	// 난독화 레벨
		public xRemoteController Controller;
		[Tooltip("함수명")] public string _Name;
		/// <summary>
		/// The same tag name is written for every InItems element and searched for when reading
		/// item elements from the response.
		/// </summary>
		[Tooltip("아이템 리스트명.\n( 주의 : 아이템리스트는 1개만 사용되고 입출력이 동일한다.)")] public string _ItemsName = "";
		/// <summary>
		/// When set, ServiceURL is built from this host instead of the controller's ConnectURL.
		/// </summary>
		[xReadOnly] public string _HostName;

		/// <summary>
		/// Each entry becomes an attribute of the request's root element; keys with a dot are
		/// grouped into one JSON-valued attribute.
		/// </summary>
		[Tooltip("입력 파라메터들")] public xStringKeyPairList InParams = new xStringKeyPairList();
		/// <summary>
		/// Each list becomes one child element named ItemsName inside the request root.
		/// </summary>
		[Tooltip("입력 아이템들")] public List<xStringKeyPairList> InItems = new List<xStringKeyPairList>();
		/// <summary>
		/// Awake creates this table only in the editor; SetOutParams clears and refills it there on
		/// every parsed response.
		/// </summary>
		[Tooltip("출력 파라메터들 ( 디버깅용 : 에디터모드에서만 사용된다. )")] public xStringTable OutParams;
		/// <summary>
		/// Filled from the attributes of the response root element.
		/// </summary>
		[Tooltip("출력 오브젝트들 ( 런타임용)")] public List<OutObjectInfo> OutObjects = new List<OutObjectInfo>();
		/// <summary>
		/// Each entry is filled once per item element in the response.
		/// </summary>
		[Tooltip("출력 아이템들 ( 런타임용)")] public List<OutObjectInfo> OutObjectItems = new List<OutObjectInfo>();
		/// <summary>
		/// Awake creates this list only in the editor; SetOutItems replaces it there with one table
		/// per item element.
		/// </summary>
		[Tooltip("출력 아이템들. ( 디버깅용 : 에디터모드에서만 사용된다. )")] public List<xStringTable> OutItems;

		#endregion

		#region |Property|

		/// <summary>
		/// A method-level SECRET_PARENT defers to the controller's level.
		/// </summary>
		public int SecretLevel
		{ get { return (_SecretLevel == xSecretLevel.SECRET_PARENT) ? Controller.SecretLevel : _SecretLevel; }
		  // Storing SECRET_PARENT again through the setter brings back the deferral to the
		  // controller.
		  set { _SecretLevel = value; } }

		public int AuthType { get { return _AuthType; } set { _AuthType = value; } }

		public string Name { get { return _Name; } set { _Name = value; } }

		public string ItemsName { get { return _ItemsName; } set { _ItemsName = value; } }

		public string HostName { get { return _HostName; } set { _HostName = value; } }

		/// <summary>
		/// With controller namespace "a" and controller name "B" this gives "a/B".
		/// </summary>
		public string Namespace { get { return string.Concat(Controller.Namespace, '/', ControllerName); } }

		public string ControllerName { get { return Controller.Name; } }

		public string ServiceNamepace { get { return Controller.Service.Namespace; } }

		public string ServiceURL
		{ get { return string.IsNullOrEmpty(HostName) ? Controller.Service.ConnectURL : string.Format("http://{0}/{1}/services/", HostName, Controller.Service.Name); } }

		public string RequestURL { get { return string.Concat(ServiceURL,ControllerName,"?wsdl"); } }

		public xSecretManager SecretManager { get { return Controller.Service.Connection.SecretManager; } }
		public string AuthKey { get { return Controller.Service.Connection.AuthKey; } }

		/// <summary>
		/// Set by Request(Action, object) and called first in OnRecv(), whatever the result code
		/// is.
		/// </summary>
		public Action<xRemoteMethod> OnRecvAction { get; set; }
		public object OnRecvActionParam { get; set; }

		/// <summary>
		/// OnRecv() enables one of these two and disables the other, depending on ResultCode.
		/// </summary>
		public xAction SuccessAction { get; set; }
		public xAction FailedAction { get; set; }

		/// <summary>
		/// GetRequestXML writes this as the first request attribute when AuthType is REQ_AUTH or
		/// NEED_AUTH.
		/// </summary>
		public int PKID { get; set; }
		/// <summary>
		/// OnRecv(string) sets this to the connection-failure code before parsing, so it changes
		/// only when parsing gets far enough to overwrite it.
		/// </summary>
		public int ResultCode { get; set; }
		public string RecvTime { get; set; }

		#endregion |Property|

		#region |Methods|

		public string GetInParam(string Name)
		{
			return InParams[Name];
		}

		public string GetInItem(int Index, string Name)
		{
			return InItems[Index][Name];
		}

		/// <summary>
		/// GetRequestXML uses positional insertion so the login fields come first among the root
		/// attributes.
		/// </summary>
		public void InsertInParam(int Index, string Name, string Value)
		{
			InParams.InsertValue(Index, Name, Value);
		}

		/// <summary>
		/// An empty name or a null value is ignored without error; other values are stored through
		/// ToString, with Append passed on to SetValue.
		/// </summary>
		public void SetInParam(string Name, object Value, bool Append)
		{
			if( string.IsNullOrEmpty(Name) ) return;
			if( Value == null ) return;

			InParams.SetValue(Name, Value.ToString(), Append);
		}

		public void SetInParam(string Name, string Value, bool Append)
		{
			if (string.IsNullOrEmpty(Name)) return;
			if (Value == null) return;

			InParams.SetValue(Name, Value, Append);
		}

		/// <summary>
		/// Reads one instance field, public or non-public, by reflection and stores it under the
		/// field's own name; a missing object, component or field, or a null value, leaves InParams
		/// unchanged.
		/// </summary>
		public void SetInParam(GameObject Object, string CompoName, string FieldName, bool Append)
		{
			if (Object == null) return;

			Component Component = Object.GetComponent(CompoName);
			if (Component == null) return;

			FieldInfo Field = Component.GetType().GetField(FieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (Field == null) return;

			object Value = Field.GetValue(Component);
			if (Value == null) return;

			SetInParam(FieldName, Value.ToString(), Append);
		}

		/// <summary>
		/// Copies every non-null instance field of the component, including non-public ones, each
		/// under its own field name.
		/// </summary>
		public void SetInParam(GameObject Object, string CompoName, bool Append)
		{
			if (Object == null) return;

			Component Component = Object.GetComponent(CompoName);
			if (Component == null) return;

			FieldInfo[] Fields = Component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (Fields == null) return;

			foreach (FieldInfo Field in Fields)
			{
				object Value = Field.GetValue(Component);
				if (Value == null) continue;

				SetInParam(Field.Name, Value.ToString(), Append);
			}
		}

		/// <summary>
		/// The key is stored as "Param.Attr", which ParamsToXMLAttributes turns into a property of
		/// a JSON attribute named Param.
		/// </summary>
		public void SetInParamAttribute(string ParamName, string AttrName, object Value, bool Append)
		{
			SetInParam(ParamName + "." + AttrName, Value, Append);
		}

		public void SetInParamAttribute(string ParamName, string AttrName, string Value, bool Append)
		{
			SetInParam(ParamName + "." + AttrName, Value, Append);
		}

		/// <summary>
		/// AttrName serves both as the field looked up on the component and as the JSON property
		/// name.
		/// </summary>
		public void SetInParamAttribute(string ParamName, string AttrName, GameObject ValueObject, string ValueCompo, bool Append)
		{
			if (ValueObject == null) return;

			Component Component = ValueObject.GetComponent(ValueCompo);
			if (Component == null) return;

			FieldInfo Field = Component.GetType().GetField(AttrName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (Field == null) return;

			object Value = Field.GetValue(Component);
			if (Value == null) return;

			SetInParamAttribute(ParamName, AttrName, Value.ToString(), Append);
		}

		/// <summary>
		/// Every non-null instance field of the component becomes one property of the ParamName
		/// group.
		/// </summary>
		public void SetInParamAttribute(string ParamName, GameObject ValueObject, string ValueCompo, bool Append)
		{
			if (ValueObject == null) return;

			Component Component = ValueObject.GetComponent(ValueCompo);
			if (Component == null) return;

			FieldInfo[] Attrs = Component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (Attrs == null) return;

			foreach (FieldInfo Attr in Attrs)
			{
				object Value = Attr.GetValue(Component);
				if (Value == null) continue;

				SetInParamAttribute(ParamName, Attr.Name, Value.ToString(), Append);
			}
		}

		/// <summary>
		/// Returns the index actually written; when the input is ignored, the given Index comes
		/// back unchanged.
		/// </summary>
		public int SetInItem(int Index, string Name, object Value)
		{
			if (string.IsNullOrEmpty(Name)) return Index;
			if (Value == null) return Index;

			return SetInItem(Index, Name, Value.ToString());
		}

		/// <summary>
		/// An out-of-range Index appends a new item. For example, with InItems empty,
		/// SetInItem(-1,"A","1") returns 0, and SetInItem(0,"B","2") then adds B to that same item.
		/// </summary>
		public int SetInItem(int Index, string Name, string Value)
		{
			if (string.IsNullOrEmpty(Name)) return Index;
			if (Value == null) return Index;

			if (Index < 0 || Index >= InItems.Count)
			{
				InItems.Add(new xStringKeyPairList());
				Index = InItems.Count - 1;
			}

			InItems[Index][Name] = Value;

			return Index;
		}

		/// <summary>
		/// The field name becomes the key in the item; any missing step returns Index unchanged.
		/// </summary>
		public int SetInItem(int Index, GameObject Object, string CompoName, string FieldName)
		{
			if (Object == null) return Index;

			Component Component = Object.GetComponent(CompoName);
			if (Component == null) return Index;

			FieldInfo Field = Component.GetType().GetField(FieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (Field == null) return Index;

			object Value = Field.GetValue(Component);
			if (Value == null) return Index;

			return SetInItem(Index, FieldName, Value.ToString());
		}

		/// <summary>
		/// Stores "Key.Attr", which becomes a JSON property of attribute Key on this item's
		/// element.
		/// </summary>
		public int SetInItemAttribute(int Index, string Key, string Attr, object Value)
		{
			return SetInItem(Index, Key + "." + Attr, Value);
		}

		public int SetInItemAttribute(int Index, string Key, string Attr, string Value)
		{
			return SetInItem(Index, Key + "." + Attr, Value);
		}

		/// <summary>
		/// FieldName is both the reflected field and the JSON property name inside group Key.
		/// </summary>
		public int SetInItemAttribute(int Index, string Key, GameObject Object, string CompoName, string FieldName)
		{
			if (Object == null) return Index;

			Component Component = Object.GetComponent(CompoName);
			if (Component == null) return Index;

			FieldInfo Field = Component.GetType().GetField(FieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (Field == null) return Index;

			object Value = Field.GetValue(Component);
			if (Value == null) return Index;

			return SetInItemAttribute(Index, Key, FieldName, Value.ToString());
		}

		/// <summary>
		/// If Controller is unassigned, the first xRemoteController under this object's root is
		/// used; with none found, the error is logged and the application quits before the editor
		/// tables are created.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();

			if (Controller == null)
			{
                Controller = this.transform.root.GetComponentInChildren<xRemoteController>();

                if (Controller == null)
                {
                    Error(xUnityTag.FontColor("RemoteController==null", xHTMLColor.Red));
                    Application.Quit();
                    return;
                }
            }

			if (Application.isEditor)
			{
				OutParams = new xStringTable();
				OutItems = new List<xStringTable>();
			}
		}

		/// <summary>
		/// Adds a new component to Container and copies the configuration into it. The input lists
		/// are rebuilt key by key, so later edits to one copy do not change the other, while
		/// GameObject references in the output entries are shared. Callbacks, PKID and result state
		/// are not copied. When Container is active, AddComponent runs the new component's Awake
		/// before Controller is copied, so that Awake searches under Container's root.
		/// </summary>
		public xRemoteMethod CreateInstance(GameObject Container)
		{
			xRemoteMethod instance = Container.AddComponent<xRemoteMethod>();

			instance._AuthType = this._AuthType;
			instance._HostName = this._HostName;
			instance._ItemsName = this._ItemsName;
			instance._Name = this._Name;
			instance._SecretLevel = this._SecretLevel;
			instance.Controller = this.Controller;
			instance.Desc = this.Desc;

			instance.InParams = new xStringKeyPairList();
			foreach( xStringKeyPair StringKeyPair in InParams )
				instance.InParams.SetValue(StringKeyPair.Key, StringKeyPair.Value, true);

			foreach( xStringKeyPairList StringKeyPairList in InItems )
			{
				xStringKeyPairList _list = new xStringKeyPairList();
				foreach( xStringKeyPair _item in StringKeyPairList )
					_list.SetValue(_item.Key, _item.Value, true);

				instance.InItems.Add(_list);
			}

			foreach( OutObjectInfo OutInfo in OutObjects )
			{
				OutObjectInfo _info = new OutObjectInfo();
				_info.Object = OutInfo.Object;
				_info.Component = OutInfo.Component;
				_info.Name = OutInfo.Name;
				_info.KeyName = OutInfo.KeyName;
				_info.KeyValue = OutInfo.KeyValue;
				_info.SubName = OutInfo.SubName;
				_info.SubKeyName = OutInfo.SubKeyName;

				instance.OutObjects.Add(_info);
			}

			foreach( OutObjectInfo OutInfo in OutObjectItems )
			{
				OutObjectInfo _info = new OutObjectInfo();
				_info.Object = OutInfo.Object;
				_info.Component = OutInfo.Component;
				_info.Name = OutInfo.Name;
				_info.KeyName = OutInfo.KeyName;
				_info.KeyValue = OutInfo.KeyValue;
				_info.SubName = OutInfo.SubName;
				_info.SubKeyName = OutInfo.SubKeyName;

				instance.OutObjectItems.Add(_info);
			}
			
			return instance;
		}

		/// <summary>
		/// Stores the callback and its parameter before handing this method to the network manager
		/// singleton.
		/// </summary>
		public void Request(Action<xRemoteMethod> OnRecvAction, object Param = null)
		{
			this.OnRecvAction = OnRecvAction;
			this.OnRecvActionParam = Param;
			xNetworkManager.I.Request(this);
		}

		/// <summary>
		/// Stores the two actions that OnRecv() will switch, then queues the request the same way.
		/// </summary>
		public void Request(xAction SuccessAction, xAction FailedAction)
		{
			this.SuccessAction = SuccessAction;
			this.FailedAction = FailedAction;
			xNetworkManager.I.Request(this);
		}

		public WWW WebRequest()
		{
			// 외부에서 직접 호출해서 요청보낼 경우
			return Controller.Service.Connection.Request(this);
		}

		// params to xmlattributes
		private StringBuilder ParamsToXMLAttributes(StringBuilder sb, xStringKeyPairList Node)
		{
			// Writes each non-empty entry as an attribute. A plain key becomes an uppercase name
			// with a URL-escaped value. A dotted key is grouped by its first segment, with the
			// lowercased second segment as a JSON property, and each group is written after the
			// plain attributes as one uppercase attribute holding the escaped JSON object. For
			// example, "ID"="7", "pos.X"="1" and "pos.y"="2" give ID plus a POS attribute with
			// properties x and y. Segments after the second are dropped, and a repeated property
			// keeps the later value.
			if( Node != null )
			{
				string Value;
				string[] Index;
				string Key;
				string SubKey;

				Dictionary<string, Dictionary<string, xJsonData>> Subs = new Dictionary<string, Dictionary<string, xJsonData>>();
				foreach( xStringKeyPair Item in Node.Items )
				{
					Value = Item.Value;
					if( string.IsNullOrEmpty(Value) )
						continue;

					// "a.b.c" splits into three parts, but only "a" and "b" are used below.
					Index = Item.Key.Split('.');
					if( Index.Length < 2 )
						sb.Append(" ").Append((Key = Item.Key.ToUpper())).Append("='").Append(xSecretManager.EscapeURL(Value)).Append("'");
					else
					{
						Key = Index[0];
						SubKey = Index[1].ToLower();

						Dictionary<string, xJsonData> Sub = null;
						if (!Subs.TryGetValue(Key, out Sub))
							Subs[Key] = Sub = new Dictionary<string, xJsonData>();

						Sub[SubKey] = (xJsonData)Value;
					}
				}

				// 1개 이상의 속성으로 xml을 작성한다.
				if( Subs.Count > 0 )
				{
					foreach( KeyValuePair<string, Dictionary<string, xJsonData>> Sub in Subs )
						sb.Append(" ").Append(Sub.Key.ToUpper()).Append("='").Append(xSecretManager.EscapeURL(xJson.Encode((xJsonData)Sub.Value, false))).Append("'");
				}
			}

			return sb;
		}

		/// <summary>
		/// Returns the encoded request body: the root element named after the function with its
		/// attributes and item children, then wrapped according to the chosen response secret type.
		/// </summary>
		public string GetRequestXML()
		{
			StringBuilder xml = new StringBuilder();

			// The login fields go in at positions 0 and 1, so PKID and AuthKey become the first
			// attributes of the request element. A later call updates them in place.
			switch( AuthType )
			{
				case AUTH_TYPE.REQ_AUTH:
					InsertInParam(0, "PKID", xConvert.ToString(PKID, null));
					break;
				case AUTH_TYPE.NEED_AUTH:
					InsertInParam(0, "PKID", xConvert.ToString(PKID, null));
					InsertInParam(1, "AuthKey", Controller.Service.AuthKey);
					break;
			}

			// 인풋 파라메터를 <.../> 에 추가
			xml.Append("<").Append(Name);
			// Root attributes must be written before the closing ">" of the opening tag, so this
			// call sits between the two appends.
			xml = ParamsToXMLAttributes(xml, InParams);
			xml.Append(">");

			// 인풋 아이템 작성
			xml = InItemsToXML(xml);

			// 인풋 아이템을 </..> 에 추가
			xml.Append("</").Append(Name).Append(">");

			if( Application.isEditor )
				Log("[REQUEST.XML]" + ToDocumentXML(xSecretManager.UnescapeURL(xml.ToString()), xHTMLColor.Cyan));
			else
				Log("[REQUEST.XML : " + xUnityTag.FontColor(xSecretManager.UnescapeURL(xml.ToString()), xHTMLColor.Cyan) + "]");

			xSecretManager SecretManager = Controller.Service.Connection.SecretManager;

			// Only whether a secret key exists is logged; its value is masked.
			Log(xDebug.eLogLevel.DebugLow, "[REQUEST.SecretKey : " + (string.IsNullOrEmpty(SecretManager.SecretKey) ? "" : "****") + "]");

			// REQUEST 에 대한 RESPONSE 의 암호화 타입 설정
			int iRecvSecretType = xSecretResponseType.NORMAL;
			// SECRET_AES and SECRET_RSA fall back to BASE64 when the key they need is empty, so a missing
			// key still yields a readable request.
			if( SecretLevel == xSecretLevel.SECRET_AES )
			{
				if( string.IsNullOrEmpty(SecretManager.SecretKey) )
					iRecvSecretType = xSecretResponseType.BASE64;	// 요청/응답 : AES/BASE64
				else
					iRecvSecretType = xSecretResponseType.AES;		// 요청/응답 : AES/AES
			}
			else if( SecretLevel == xSecretLevel.SECRET_RSA )
			{
				if( string.IsNullOrEmpty(SecretManager.PublicKey) )
					iRecvSecretType = xSecretResponseType.BASE64;	// 요청/응답 : AES/BASE64
				else
					iRecvSecretType = xSecretResponseType.RSA;		// 요청/응답 : AES/RSA
			}
			else if( SecretLevel == xSecretLevel.SECRET_BASE64 )
				iRecvSecretType = xSecretResponseType.BASE64;		// 요청/응답 : NORMAL/BASE64
			else iRecvSecretType = xSecretResponseType.NORMAL;		// 요청/응답 : NORMAL/NORMAL

			// An encoded form returns its header followed by the cipher text: RSA inserts the
			// service's AppIdx after the header and AES inserts the service's AuthKey. NORMAL
			// falls through to the XML-escaped plain text with no header.
			switch( iRecvSecretType )
			{
				case xSecretResponseType.BASE64:
					{
						string _Encrypt = xSecretManager.EncryptBase64(xml.ToString());
						// At DebugLow and lower levels, the cipher text and its decrypted round
						// trip are both logged.
						if( xDebug.LogLevel <= xDebug.eLogLevel.DebugLow )
						{
							Log(xDebug.eLogLevel.DebugLow, "[REQUEST.Encrypt : " + _Encrypt + "]");
							Log(xDebug.eLogLevel.DebugLow, "[REQUEST.Decrypt : " + xSecretManager.DecryptBase64(_Encrypt) + "]");
						}
						return xSecretHeader.SECRET_HAEDER_BASE64 + _Encrypt;
					}
				case xSecretResponseType.RSA:
					{
						string _Encrypt = SecretManager.EncryptRSA(xml.ToString());
						if( xDebug.LogLevel <= xDebug.eLogLevel.DebugLow )
						{
							Log(xDebug.eLogLevel.DebugLow, "[REQUEST.Encrypt : " + _Encrypt + "]");
							// The round trip is logged only when a private key exists, since
							// decrypting needs it.
							if( !string.IsNullOrEmpty(SecretManager.PrivateKey) )
								Log(xDebug.eLogLevel.DebugLow, "[REQUEST.Decrypt : " + SecretManager.DecryptRSA(_Encrypt) + "]");
						}
						return xSecretHeader.SECRET_HAEDER_RSA + Controller.Service.AppIdx + _Encrypt;
					}
				case xSecretResponseType.AES:
					{
						string _Encrypt = SecretManager.EncryptAES(xml.ToString());
						if( xDebug.LogLevel <= xDebug.eLogLevel.DebugLow )
						{
							Log(xDebug.eLogLevel.DebugLow, "[REQUEST.Encrypt : " + _Encrypt + "]");
							Log(xDebug.eLogLevel.DebugLow, "[REQUEST.Decrypt : " + SecretManager.DecryptAES(_Encrypt) + "]");
						}
						return xSecretHeader.SECRET_HAEDER_AES + Controller.Service.AuthKey + _Encrypt;
					}

			} // switch( iRecvSecretType )

			return xSecretManager.EscapeXML(xml.ToString());
		}

		/// <summary>
		/// Writes each item list as an empty element named ItemsName that carries only attributes;
		/// nothing is written when InItems is empty.
		/// </summary>
		private StringBuilder InItemsToXML(StringBuilder sb)
		{
			if( InItems.Count > 0 )
			{
				foreach( xStringKeyPairList _list in InItems )
				{
					sb.Append("<").Append(ItemsName);
					sb = ParamsToXMLAttributes(sb, _list);
					sb.Append(">");

					sb.Append("</").Append(ItemsName).Append(">");
				}
			}

			return sb;
		}

		// parse response xml.
		public void OnRecv(string Text)
		{
			// Parses a raw reply. The reply must hold the response element named by the SOAP
			// manager; its inner text is decoded by header, logged, and passed to SetOutParams.
			Log(xDebug.eLogLevel.DebugLow, "[RESPONSE.TEXT : " + Text + "]");

			ResultCode = xResultCode.ERROR_FAILED_CONECTION;

			try
			{
				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;
				doc.LoadXml(Text);

				// Only the first matching element is used; if none exists, ResultCode keeps the
				// connection-failure code.
				XmlNodeList nodes = doc.GetElementsByTagName(xSoapManager.I.Namespace.Response);
				if( nodes != null && nodes.Count > 0 )
				{
					string XmlText = nodes[0].InnerXml;
					if( string.IsNullOrEmpty(XmlText) )
					{
						ResultCode = xResultCode.ERROR_PROTOCOL_CONTENT_EMPTY;
					}
					else
					{
						// The prefix taken has the length of the AES header. A match to the AES
						// header is decrypted with AES, a match to the BASE64 header is decoded
						// from Base64, and text with the RSA header is passed on unchanged.
						// Anything else is XML-unescaped.
						string decHeader = XmlText.Substring(0, xSecretHeader.SECRET_HAEDER_AES.Length);

						if( xSecretHeader.SECRET_HAEDER_AES.Equals(decHeader) )
							XmlText = SecretManager.DecryptAES(XmlText.Substring(xSecretHeader.SECRET_HAEDER_AES.Length, XmlText.Length - xSecretHeader.SECRET_HAEDER_AES.Length));
						else if( !xSecretHeader.SECRET_HAEDER_RSA.Equals(decHeader) )
						{
							if( xSecretHeader.SECRET_HAEDER_BASE64.Equals(decHeader) )
								XmlText = xSecretManager.DecryptBase64(XmlText.Substring(xSecretHeader.SECRET_HAEDER_AES.Length, XmlText.Length - xSecretHeader.SECRET_HAEDER_AES.Length));
							else
								XmlText = xSecretManager.UnescapeXML(XmlText);
						}

						if( Application.isEditor )
							Log("[RESPONSE.XML]" + ToDocumentXML(xSecretManager.UnescapeURL(XmlText), xHTMLColor.Lime));
						else
							Log("[RESPONSE.XML : " + xUnityTag.FontColor(xSecretManager.UnescapeURL(XmlText), xHTMLColor.Lime) + "]");

						// A response whose XML lacks the expected root element is marked invalid
						// here.
						if(!SetOutParams(XmlText))
							ResultCode = xResultCode.ERROR_PROTOCOL_CONTENT_INVALID;
					}
				}

			} 
			catch {}

			// Runs after every parse attempt, including one that threw inside the try, so the
			// callbacks fire exactly once for each received text.
			OnRecv();
		}

		/// <summary>
		/// Formats logs only. It puts each item element, the root opening tag and the root closing
		/// tag on their own lines, then colors each line.
		/// </summary>
		private string ToDocumentXML(string XmlString, string Color)
		{
			XmlString = XmlString.Replace("<" + ItemsName + " ", "\n<" + ItemsName + " ");
			XmlString = XmlString.Replace("<" + Name + " ", "\n<" + Name + " ");
			XmlString = XmlString.Replace("</" + Name + ">", "\n</" + Name + ">");

			StringBuilder sb = new StringBuilder();
			string[] lines = XmlString.Split('\n');
			foreach( string line in lines )
				sb.Append(xUnityTag.FontColor(line, Color) + '\n');

			return sb.ToString();
		}

		/// <summary>
		/// Loads the decoded XML and selects the document element, which must be named after the
		/// function. Its attributes supply ResultCode and RecvTime by case-insensitive match with
		/// the SOAP manager's names; if no ResultCode attribute exists, the connection-failure code
		/// set by OnRecv(string) remains. Output objects are then filled from the root and items
		/// from the whole document.
		/// </summary>
		private bool SetOutParams(string XmlString)
		{
			XmlDocument XmlDoc = new XmlDocument();
			XmlDoc.XmlResolver = null;
			XmlDoc.LoadXml(XmlString);

			// 함수명(Name)으로 시작하는 노드를 리턴
			XmlNode XmlNodeResult = XmlDoc.SelectSingleNode(Name);
			if( XmlNodeResult == null )
			{
				Log(xUnityTag.FontColor("XmlDoc.SelectSingleNode(" + Name + ")=>null", xHTMLColor.Red));
				return false;
			}

			if( Application.isEditor )
				OutParams.Clear();

			// 노드의 속성 추출
			foreach( XmlAttribute _attr in XmlNodeResult.Attributes )
			{
				string value = xSecretManager.UnescapeURL(_attr.Value);

				if( Application.isEditor )
					OutParams[_attr.Name] = value;

				// 속성명이 ResultCode 와 일치하면
				if( _attr.Name.Equals(xSoapManager.I.Namespace.ResultCode, StringComparison.OrdinalIgnoreCase) )
					ResultCode = xConvert.ToInt32(value, 0);

				// 속성명이 RecvTime 와 일치하면
				if( _attr.Name.Equals(xSoapManager.I.Namespace.ResponseTime, StringComparison.OrdinalIgnoreCase) )
					RecvTime = value;
			}

			// 모든 OuObjects 에 값 채우기
			foreach( OutObjectInfo OutInfo in OutObjects )
				SetOutObject(OutInfo, XmlNodeResult);

			// 모든 OutObjectItems 에 값 채우기
			SetOutItems(XmlDoc);

			return true;
		}

		// 아이템 정보를 아이템 리스트에 채운다.
		private void SetOutItems(XmlDocument Doc)
		{
			// With a null ItemsName, no editor item tables are rebuilt and no item targets are
			// filled.
			if (ItemsName == null) return;

			XmlNodeList ItemXmlList = Doc.GetElementsByTagName(ItemsName);
			if (ItemXmlList == null)
			{
				Log(xUnityTag.FontColor("Doc.GetElementsByTagName(" + ItemsName + ")=>null", xHTMLColor.Red));
				return;
			}

			if (Application.isEditor)
			{
				xStringTable TestHash = null;
				OutItems = new List<xStringTable>();

				foreach (XmlNode _xml in ItemXmlList)
				{
					TestHash = new xStringTable();

					foreach (XmlAttribute attr in _xml.Attributes)
					{
						string value = attr.Value;	// URL_Decode => Xml 단계에서 보안처리를 할때 이 코드가 필요하다.
						TestHash[attr.Name] = xSecretManager.UnescapeURL(value);
					}

					OutItems.Add(TestHash);
				}
			}

			// 아이템 리스트에 값을 채운다.
			foreach (OutObjectInfo info in OutObjectItems)
			{
				bool bClearList = info.ClearList;

				if (info.AutoKey)
				{
					int n = 0;
					foreach (XmlNode node in ItemXmlList)
					{
						info.KeyValue = (n++).ToString();
						SetOutObject(info, node);
						info.ClearList = false;
					}
				}
				else
				{
					foreach (XmlNode node in ItemXmlList)
					{
						SetOutObject(info, node);
						info.ClearList = false;
					}
				}

				info.ClearList = bClearList;
			}
		}

		/// <summary>
		/// Looks up the component by its type name and passes the mapping fields on; a missing
		/// object or component skips the entry.
		/// </summary>
		private void SetOutObject(OutObjectInfo OutInfo, XmlNode Node)
		{
			if (OutInfo.Object == null) return;

			Component Component = OutInfo.Object.GetComponent(OutInfo.Component);
			if (Component == null) return;

			SetOutObject(Component, OutInfo.Name, OutInfo.KeyName, OutInfo.KeyValue, OutInfo.SubName, OutInfo.SubKeyName, OutInfo.ClearList, Node);
		}

		// OutObject (Name, KeyName, KeyValue, Value, Node)
		private void SetOutObject(object Target, string Name, string KeyName, string KeyValue, string SubName, string SubKeyName, bool ClearList, XmlNode Node)
		{
			// Writes one XML node's attributes into Target. SubName sends it one level deeper. An
			// empty Name writes into Target itself, either as a keyed table entry or field by
			// field. A named field goes into a table held by the field, gets a single value, or is
			// recursed into.
			if (Target == null) return;

			Type Type = Target.GetType();

			// 오브젝트가 서브필드 값을 가지는 경우
			if( !string.IsNullOrEmpty(SubName) )
			{
				// Recurses into the member named Name, filling its member SubName with SubKeyName as
				// the new KeyName. The outer KeyName and KeyValue are ignored.
				SetOutObject(xObject.GetValue(Target, Name), SubName, SubKeyName, null, null, null, ClearList, Node);
				return;
			}

			// KeyName 이 존재하면서 KeyValue 가 존재하지 않을 경우 Node 속성중에 KeyName에 해당하는 속성의 값을 찾아서 KeyValue로 한다. (핵쉬테이블인 경우에 해당)
			if( string.IsNullOrEmpty(KeyValue) && !string.IsNullOrEmpty(KeyName) )
			{
				foreach( XmlAttribute _attr in Node.Attributes )
				{
					if( KeyName.Equals(_attr.Name, StringComparison.OrdinalIgnoreCase) )
					{
						KeyValue = _attr.Value;
						break;
					}
				}
			}

			// A key, whether configured or taken from a node attribute, switches to table mode
			// below.
			bool bKeyValue = !string.IsNullOrEmpty(KeyValue);
			// Name 이 입력되지 않은 경우
			if( string.IsNullOrEmpty(Name) )
			{
				// With a key, only xRemoteStringTable and xRemoteObjectTable targets are written;
				// any other type receives nothing here.
				if( bKeyValue )
				{
					if( Type.IsSubclassOf(typeof(xRemoteStringTable)) )
					{
						xRemoteStringTable StringTable = (xRemoteStringTable)Target;
						if( ClearList ) StringTable.Clear();

						// A KeyValue of "12" becomes row 12, and every attribute is stored under
						// (12, attribute name) as an xXorString.
						long iKeyValue = xConvert.ToInt64(KeyValue, 0);
						foreach( XmlAttribute _attr in Node.Attributes )
							StringTable[iKeyValue, _attr.Name] = (xXorString)xSecretManager.UnescapeURL(_attr.Value);
					}
					else if( Type.IsSubclassOf(typeof(xRemoteObjectTable)) )
					{
						xRemoteObjectTable ObjectTable = (xRemoteObjectTable)Target;
						if( ClearList ) ObjectTable.Clear();

						long iKeyValue = xConvert.ToInt64(KeyValue, 0);
						// The existing row object is reused; one is allocated only when the row is
						// empty, so repeated responses update the same object.
						object Object = ObjectTable[iKeyValue];
						if( Object == null )
							Object = ObjectTable[iKeyValue] = ObjectTable.Allocate();

						foreach( XmlAttribute _attr in Node.Attributes )
							xObject.SetValue(Object, _attr.Name, xSecretManager.UnescapeURL(_attr.Value));
					}
				}
				else
				{
					// With no key, each attribute is set on Target under the attribute's own name.
					foreach( XmlAttribute _attr in Node.Attributes )
						xObject.SetValue(Target, _attr.Name, xSecretManager.UnescapeURL(_attr.Value));
				}
			}
			else
			{
				// Name is looked up as a field first; when it is not a field, it is set through
				// xObject by name instead.
				FieldInfo TargetInfo = Type.GetField(Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if( TargetInfo == null )
				{
					// In this case the key text itself becomes the member's value; without a key,
					// the attribute whose name matches Name is used.
					if( bKeyValue )
						xObject.SetValue(Target, Name, xSecretManager.UnescapeURL(KeyValue));
					else
					{
						foreach( XmlAttribute _attr in Node.Attributes )
						{
							if( Name.Equals(_attr.Name, StringComparison.OrdinalIgnoreCase) )
							{
								xObject.SetValue(Target, Name, xSecretManager.UnescapeURL(_attr.Value));
								break;
							}
						}
					}
				}
				else
				{
					object _Target = TargetInfo.GetValue(Target);
					// A null field value cannot be filled, so the node is skipped.
					if( _Target == null ) return;
					Type _Type = _Target.GetType();

					if( bKeyValue )
					{
						if( _Type.IsSubclassOf(typeof(xRemoteStringTable)) )
						{
							xRemoteStringTable RemoteStringTable = (xRemoteStringTable)_Target;
							if( ClearList ) RemoteStringTable.Clear();

							long iKeyValue = xConvert.ToInt64(KeyValue, 0);
							foreach( XmlAttribute _attr in Node.Attributes )
								RemoteStringTable[iKeyValue, _attr.Name] = (xXorString)xSecretManager.UnescapeURL(_attr.Value);
						}
						else if( _Type.IsSubclassOf(typeof(xRemoteObjectTable)) )
						{
							xRemoteObjectTable RemoteObjectTable = (xRemoteObjectTable)_Target;
							if( ClearList ) RemoteObjectTable.Clear();

							long iKeyValue = xConvert.ToInt64(KeyValue, 0);
							object Object = RemoteObjectTable[iKeyValue];
							if( Object == null )
								Object = RemoteObjectTable[iKeyValue] = RemoteObjectTable.Allocate();

							foreach( XmlAttribute _attr in Node.Attributes )
								xObject.SetValue(Object, _attr.Name, xSecretManager.UnescapeURL(_attr.Value));
						}
						else
						{
							// For a non-table field with a key, a value type gets the key text and
							// a reference type is filled from all node attributes.
							if (xObject.IsValueType(_Type))
								xObject.SetValue(Target, Name, xSecretManager.UnescapeURL(KeyValue));
							else
								SetOutObject(xObject.GetValue(Target, Name), null, null, null, null, null, ClearList, Node);
						}
					}
					else
					{
						// Without a key, a value-type field takes the matching attribute, and a
						// reference-type field is filled attribute by attribute.
						if (xObject.IsValueType(_Type))
						{
							foreach (XmlAttribute _attr in Node.Attributes)
							{
								if (Name.Equals(_attr.Name, StringComparison.OrdinalIgnoreCase))
								{
									xObject.SetValue(Target, Name, xSecretManager.UnescapeURL(_attr.Value));
									break;
								}
							}
						}
						else
							SetOutObject(xObject.GetValue(Target, Name), null, null, null, null, null, ClearList, Node);
					}
				}
			}
		}

		/// <summary>
		/// The receive callback runs first. Then ERROR_SUCCESS enables SuccessAction and activates
		/// its GameObject while disabling FailedAction; any other code does the reverse. Returns
		/// true only for success.
		/// </summary>
		public bool OnRecv()
		{
			// 이벤트 이벤트 객체가 존재하면 이벤트를 콜한다.
			if (OnRecvAction != null)
				OnRecvAction(this);

			if( ResultCode == xResultCode.ERROR_SUCCESS )
			{
				if( SuccessAction != null )
				{
					SuccessAction.enabled = true;
					SuccessAction.gameObject.SetActive(true);
				}

				if( FailedAction != null )
					FailedAction.enabled = false;
			}
			else
			{
				if( SuccessAction != null )
					SuccessAction.enabled = false;

				if( FailedAction != null )
				{
					FailedAction.enabled = true;
					FailedAction.gameObject.SetActive(true);
				}

				return false;
			}

			return true;
		}

		/// <summary>
		/// Any exception from the lookup, such as a missing key or a null table, yields "[NULL]".
		/// </summary>
		private string GetOutParam(string Key)
		{
			try
			{ return OutParams[Key]; }
			catch { return "[NULL]"; }
		}

		/// <summary>
		/// Counts the editor-only item tables; 0 when they were never created.
		/// </summary>
		private int OutItemCount
		{ get {
			if( OutItems == null )
				return 0;
			return OutItems.Count;
		} }

		/// <summary>
		/// Returns null only when the list is absent; an index out of range throws from the list
		/// indexer.
		/// </summary>
		private xStringTable GetOutItem(int Index)
		{
			if (OutItems != null)
				return OutItems[Index];
			return null;
		}

		/// <summary>
		/// For example, with ResultCode 12, RecvTime "t" and three items, this gives
		/// "[xRemoteMethod] ERROR:12, TIME:t, COUNT:3".
		/// </summary>
		public override string ToString()
		{
			return string.Format("[{0}] ERROR:{1}, TIME:{2}, COUNT:{3}", this.GetType().Name, ResultCode, RecvTime, OutItemCount);
		}

		#endregion |Methods|

	} // class xRemoteMethod

	#endregion

} // namespace Velvero
