using System.Collections;

using System.Net;
using System.Net.Sockets;

/// <summary>
/// 요청이 완료되는 시점을 체크해서 완료된 시점에 이벤트를 호출한다
/// </summary>
namespace Velvero
{
    public class xJsonRequest : xHttpRequest
    {
        public xJsonData RecvData;

		// 이벤트 핸들러
		protected event xJsonRecv JsonRecv;

        /// <param name="Params">여러개인 경우 ? 대신 &가 들어가야 한다.</param>
        /// <returns>HTTP RECV 버퍼 문자열, 네크워크 오류나 타임아웃시 빈 문자열이다.</returns>
        public xJsonData Request(string Address, string Method, xJsonData Params)
		{
			// Params are sent as one JSON string, not as name=value pairs.
			return xJson.Decode(base.Request(Address, Method, xJson.Encode(Params, false)));
		}
		
        /// <summary>
        /// One field serves all calls, so a second request replaces the callback of one still
        /// pending.
        /// </summary>
        public void RequestAsync(string Address, string Method, xJsonData Params, xJsonRecv JsonRecv)
        {
            // EventHandler에 요청완료 이벤트 코드 작성
            this.JsonRecv = JsonRecv;
			base.RequestAsync(Address, Method, xJson.Encode(Params, false), null);
		}
        
        /// <param name="Method">GET / POST</param>
        /// <param name="Params">여러개인 경우 ? 대신 &가 들어가야 한다.</param>
        /// <returns>HTTP RECV 버퍼 문자열, 네크워크 오류나 타임아웃시 빈 문자열이다.</returns>
        protected IEnumerator RequestYield(string Address, string Method, xJsonData Params, xJsonRecv JsonRecv)
        {
            // EventHandler에 요청완료 이벤트 코드 작성
            this.JsonRecv = JsonRecv;
            yield return base.RequestYield(Address, Method, xJson.Encode(Params, false), null);
            // A failed request leaves RecvData null with an empty RecvString.
            while(RecvData == null && RecvString != "")
            {
                yield return 0;
            }
        }

        /// <summary>
        /// Args.Result throws when the request failed, so Error and Cancelled are checked before it
        /// is read. RecvString is set before RecvData, which ends the wait in RequestYield.
        /// </summary>
        protected override void ResponseAsync(object Sender, UploadStringCompletedEventArgs Args)
        {
            // A failed or cancelled request gives an empty reply, so JsonRecv gets null.
            RecvString = Args.Error != null || Args.Cancelled ? "" : Args.Result;
            RecvData = xJson.Decode(RecvString);
            if(JsonRecv != null)
            {
                JsonRecv(RecvData);
            }
        }

        /// <summary>
        /// Download completions get the same handling.
        /// </summary>
        protected override void ResponseAsync(object Sender, DownloadStringCompletedEventArgs Args)
        {
            RecvString = Args.Error != null || Args.Cancelled ? "" : Args.Result;
            RecvData = xJson.Decode(RecvString);
            if(JsonRecv != null)
            {
                JsonRecv(RecvData);
            }
        }
    }
}
