/*
 * A scene component that keeps the last remote result (code, message, remote time) and exposes it
 * through the static I, which Awake sets. ResultMessage uses the stored Message when it is not
 * empty and otherwise looks the code up through xResultCode.I. TimeString returns an empty string
 * while Time still holds its default value.
 */
using System;
using UnityEngine;

namespace Velvero
{
    public class xRemoteResult : xMonoBehaviour
    {
        public static xRemoteResult I;
        /// <summary>
        /// 결과코드
        /// </summary>
        public int ResultCode;
        /// <summary>
        /// 메시지
        /// </summary>
        public string Message;

        public string ResultMessage
        {
            get
            {
                if (!string.IsNullOrEmpty(Message)) return Message;
                return xResultCode.I.GetMessage(ResultCode);
            }
        }

        /// <summary>
        /// 원격지의 시간 (yy/mm/dd hh:mm:ss.ms)
        /// </summary>
        public DateTime Time;

        /// <summary>
        /// 시간을 문자열로 반환한다.
        /// </summary>
        /// <returns>yy/mm/dd hh-mm-ss.ms</returns>
        public string TimeString
        {
            get
            {
                if (Time == default(DateTime)) return "";
                return xTime.TimeToString(Time);
            }
        }

        public string Event;
        public string Msg;

        protected override void Awake()
        {
            base.Awake();
            // The most recently awakened instance replaces any earlier one in I.
            I = this;
        }
    }
}
