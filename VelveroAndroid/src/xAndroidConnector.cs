/*
 * Bridges Unity scripts and the Android activity. Call passes a method name and string parameters
 * to the activity's OnUnity method and returns its string result, and Request also registers a
 * one-shot callback under that method name. Replies arrive in OnResponse as one packet joined by
 * the spliter character; the first field selects a waiting callback, and unmatched packets go to
 * the overridable OnAndroid. In the editor, calls are echoed straight back into OnResponse.
 */
namespace Velvero.Android {

	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Text;
	using UnityEngine;

	// xAndroidConnector
	//======================

	public class xAndroidConnector : xMonoBehaviour {

		// message delimiter
		public const char spliter = '¡';

		//----------------------
		// variable
		//......................

		public Dictionary<string, RecvCallback> callbacks = new Dictionary<string, RecvCallback>();

		/// <summary>
		/// Receives the packet fields that follow the method name.
		/// </summary>
		public delegate void RecvCallback(params string[] Params);

		/// <summary>
		/// Fetched from UnityPlayer on the first device call, then reused until OnDestroy disposes
		/// it.
		/// </summary>
		AndroidJavaObject mainActivity = null;

		#region Control Function (resume, quit, pause, finish)

		// component setup
		protected void Reset() {

			// game object name
			base.name = "AndroidConnector";
		}

		// prevent duplication
		protected override void Awake() {

			// get duplicated
			base.Awake();
		}

		protected virtual void OnDestroy() {
			if (mainActivity != null) {
				mainActivity.Dispose();
				mainActivity = null;
			}
		}
		#endregion

		#region Communication

		// Send a message to android platform
		public string Call(string methodName, params string[] Params) {
			return CallAndroid(methodName, Params);
		}

		// Send a message to android and wait response
		public void Request(string methodName, RecvCallback callback, params string[] Params) {
			StartCoroutine(RequestCoroutine(methodName, callback, Params));
		}

		IEnumerator RequestCoroutine(string methodName, RecvCallback callback, params string[] Params) {

			if(callback != null) {
				// Keyed by method name alone, so a second Request for the same method before its
				// reply replaces the earlier callback.
				callbacks[methodName] = callback;
			}

			CallAndroid(methodName, Params);

			// The body has no earlier yield, so StartCoroutine runs registration and the call
			// before Request returns.
			yield break;
		}

		string CallAndroid(string methodName, string[] Params) {

			// print packet (debug)
			StringBuilder sb = new StringBuilder();

			sb.Append("MethodName=");
			sb.Append(methodName);
			sb.Append(",Params=");

			for(int i=0; i<Params.Length;i++) {
				if(i>0)
					sb.Append(',');
				sb.Append(Params[i]);
			}

			// In the editor, Call("Buy","a","b") builds "Buy¡a¡b", and OnResponse splits it back
			// into "Buy" and ["a","b"]; this path returns null.
			if(Application.isEditor) {

				// self loop as a dummy
				StringBuilder response = new StringBuilder();
				response.Append(methodName);

				foreach(string param in Params) {
					response.Append(spliter);
					response.Append(param);
				}

				OnResponse(response.ToString());

			} else {

				// make packet
				// send

				try {

					if(mainActivity == null) {
						using (AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
							mainActivity = player.GetStatic<AndroidJavaObject>("currentActivity");
						}
					}

					// Any exception here is caught and the method/params text is logged, and the
					// caller gets null.
					return mainActivity.Call<string>("OnUnity", methodName, Params);

				} catch {
					xDebug.LogError(sb.ToString());
				}
			}

			return null;
		}

		// Receive messages from android platform
		public void OnResponse(string Packet) {

			xDebug.Log("Packet=" + Packet);

			// check packet
			if(Packet == null) {
				return;
			}

			// check packet
			string[] messages = Packet.Split(spliter);

			if(messages.Length < 1) {
				return;
			}

			// method name
			string methodName = messages[0];

			// params
			string[] Params = new string[messages.Length - 1];

			for(int i=1;i<messages.Length;i++) {
				Params[i - 1] = messages[i];
			}

			// check
			if(callbacks.ContainsKey(methodName)) {
				callbacks[methodName](Params);
				// Removal after the call makes each callback fire only once.
				callbacks.Remove(methodName);
			} else {
				// call on android
				OnAndroid(methodName, Params);
			}
		}

		#endregion

		#region Debug Console

		public void Log(string Message) {
			xDebug.Log(xUnityTag.FontColor(Message, xHTMLColor.Brown));
		}

		public void Warning(string Message) {
			xDebug.LogWarning(xUnityTag.FontColor(Message, xHTMLColor.Brown));
		}

		public void Error(string Message) {
			xDebug.LogError(xUnityTag.FontColor(Message, xHTMLColor.Brown));
		}

		#endregion

		//----------------------
		// virtual function
		//......................

		protected virtual void OnAndroid(string MethodName, params string[] Params) {
			// Default handling only logs; subclasses override this to act on unsolicited messages.
			xDebug.Log("Method=" + MethodName + ",Params=" + string.Join(",", Params));
		}
	}
}
