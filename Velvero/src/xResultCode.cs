/*
 * A singleton component that turns result codes into display text. Start loads the code table
 * through xUnityTableManager unless one is already set. GetMessage then finds a row by id or by
 * key column values and joins the code's name, its value and the localized message. When any step
 * fails, it falls back to an unknown-code text.
 */
using System.Collections;
using System.Collections.Generic;

namespace Velvero
{
	/// <summary>
	/// 인게임 결과코드
	/// </summary>
	public class xResultCode : xMonoBehaviour
	{
		// 리턴값
		public const int ERROR_SUCCESS                   = 0;  // 성공
		public const int ERROR_UNKNOWN                   = 5;  // 알수없는 에러
		public const int ERROR_REQUESTING                = 10; // 요청중..
		public const int ERROR_FAILED_CONECTION          = 11; // 네트워크 연결 실패
		public const int ERROR_PROTOCOL_CONTENT_EMPTY    = 12; // 수신된 프로토콜 컨텐츠가 비어있음
		public const int ERROR_PROTOCOL_CONTENT_INVALID  = 13; // 수신된 프로토콜 컨텐츠가 형식에 맞지 않음
		public const int ERROR_TIMEOUT                   = 14; // 타임아웃
		
		/// <summary>
		/// Set by the first instance to wake; later instances leave it unchanged.
		/// </summary>
		public static xResultCode I;

		public xResultCode()
        {
        }

		[UnityEngine.Tooltip("코드 테이블명")]
		public string CodeTableName;
		
		[UnityEngine.Tooltip("코드 테이블 파일명")]
		public string CodeTableFile;
		
		[UnityEngine.Tooltip("코드테이블에서 검색용 결과코드 컬럼명")]
		public string ResultCodeName;
		
		[UnityEngine.Tooltip("코드 테이블에서 메시지 컬럼명)")]
		public string MessageName;
		
		[UnityEngine.Tooltip("코드테이블에서 검색용 키리스트)")]
		public string[] Keys;
		
		[xReadOnly]
		[UnityEngine.Tooltip("코드 테이블)")]
		public xUnityTable CodeTable;
		
		// =============================================================
		
		public string this[int Code]
		{
			get
			{
				return GetCodeName(Code);
			}
		}
		
		public string GetCodeName(int Code)
		{
			return ConstName(Code);
		}
		
		public Dictionary<string, xXorString> GetResultInfo(xXorString[] ColumnValues)
		{
			// Unlike GetMessage this has no catch, so a null CodeTable throws to the caller; it
			// passes ERROR_SUCCESS to GetKey where GetMessage passes ERROR_UNKNOWN.
			return CodeTable.Table[CodeTable.GetKey(Keys, ColumnValues, ERROR_SUCCESS)];
		}
		
		public string GetMessage(xXorString[] ColumnValues)
		{
			return GetMessage(CodeTable.GetKey(Keys, ColumnValues, ERROR_UNKNOWN));
		}
		
		public string GetMessage(string MessageID)
		{
			return GetMessage(xConvert.ToInt32(MessageID));
		}
		
		public string GetMessage(int MessageID)
		{
			try
			{
				Dictionary<string, xXorString> xaCodeInfo = CodeTable.Table[MessageID];
				// The result code comes from the ResultCodeName column and the message id from the
				// MessageName column, which xLocalization turns into text.
				return GetCodeName((int)xaCodeInfo[ResultCodeName]) + "(" + xaCodeInfo[ResultCodeName] + ") " + xLocalization.Get(xaCodeInfo[MessageName]);
			}
			catch
			{
			}
			// This is also reached before Start has loaded CodeTable, since the null table throws
			// into the catch above.
			return GetCodeName(ERROR_UNKNOWN) + "(MessageID=" + MessageID + ")";
		}

		protected override void Awake()
        {
			if(I == null)
			{
				I = this;
			}
            base.Awake();
        }

		protected virtual IEnumerator Start()
        {
			// An already set CodeTable is kept and not reloaded.
			if(CodeTable == null)
			{
				yield return StartCoroutine(LoadCodeTable());
			}
        }

		private IEnumerator LoadCodeTable()
        {
			// The table is fetched only after the load coroutine ends, so CodeTable stays null
			// until then.
			yield return StartCoroutine(xUnityTableManager.I.LoadTable(CodeTableName, CodeTableFile));
			// 참조주기
			CodeTable = (xUnityTable)xUnityTableManager.I.GetTable(CodeTableName);
        }
	}
}
