/*
 * Keeps an object table's rows in local storage for each account. LoadCache reads the JSON stored
 * under the account and this type's name and rebuilds each row; from then on Update writes the
 * whole table back whenever the inherited Updated flag is set. ClearCache blanks the stored entry.
 */
using System;
using System.Collections.Generic;

namespace Velvero
{
	public class xRemoteObjectTable : xUnityObjectTable
	{
		// =============================================================================
		// 시큐어키, 저장된 캐쉬를 사용하는 Object 만 지원한다.
		// =============================================================================
		
		public xXorString SecretKey = "보안키";
		
		/// <summary>
		/// Only a default until LoadCache stores the account; SaveCache and ClearCache use it as
		/// the storage key.
		/// </summary>
		protected xXorString AccountIdx = "AccountIdx";
		
		[xReadOnly] public bool UseCache;
		
		// =============================================================================
		protected override void Update()
		{
			if(UseCache)
			{
				if(Updated)
				{
					// Cleared before saving, so a failed save is not retried until the table
					// changes again.
					Updated = false;
					SaveCache();
				}
			}
		}
		
		public bool LoadCache(string AccountIdx)
		{
			UseCache = true;
			Updated = false;
			
			this.AccountIdx = AccountIdx;
			try
			{
				// A stored value that is not a JSON object makes this cast throw, and the catch
				// below returns false.
				Dictionary<string, xJsonData> xaJsonObjects = (Dictionary<string, xJsonData>)xJson.Decode(xLocalData.Load(AccountIdx, GetType().Name));
				if(xaJsonObjects == null)
				{
					return false;
				}
				
				foreach(KeyValuePair<string, xJsonData> kx in xaJsonObjects)
				{
					// Only object-valued entries become rows, and the key is read as the long row
					// id, so "42" becomes row 42.
					if(kx.Value.Value is Dictionary<string, xJsonData>)
					{
						object xaObject = Allocate();
						foreach(KeyValuePair<string, xJsonData> kx2 in (Dictionary<string, xJsonData>)kx.Value.Value)
						{
							xObject.SetValue(xaObject, kx2.Key, kx2.Value.Value);
						}
						this[xConvert.ToInt64(kx.Key)] = xaObject;
					}
				}
				return true;
			}
			catch
			{
			}
			
			return false;
		}
		
		// 현재 Object를 JSON 문자열로 변환해서 저장한다.
		private bool SaveCache()
		{
			try
			{
				Dictionary<string, xJsonData> Json = new Dictionary<string, xJsonData>();
				foreach(KeyValuePair<long, object> kx in this)
				{
					Json[kx.Key.ToString()] = (xJsonData)(xObject)kx.Value;
				}
				string JsonString = xJson.Encode(Json, false);
				return xLocalData.Save(AccountIdx, GetType().Name, JsonString);
			}
			catch
			{
			}
			
			return false;
		}
		
		public void ClearCache()
		{
			// 단순 존재여부만 표시하므로 값을 Remove 하지 않고 초기화 시킨다.
			try
			{
				xLocalData.Save(AccountIdx, GetType().Name, "");
			}
			catch
			{
			}
		}
	}   
}
