using System;

namespace Velvero
{
    /// <summary>
    /// 데이터 Row 클래스
    /// </summary>
    public class xDataRow : xDynamicTObject<xDataObject>
    {
        /// <summary>
        /// 데이터 베이스 쿼리 String 을 만들 때 사용하는 상태 값
        /// </summary>
        public enum eState
        {
            /// <summary>
            /// Rows start as Select, and the table switches them to Insert or Delete to mark what a
            /// later query string should do.
            /// </summary>
            Select,
            Insert,
            Delete,
        }

        /// <summary>
        /// 데이터 Row 상태
        /// </summary>
        public eState State { get; set; } = eState.Select;

        /// <summary>
        /// 생성자
        /// </summary>
        public xDataRow()
        {
            // Modify 플래그를 리셋
            foreach (xDataObject Object in Values)
                Object.Modify = false;
        }
    }
}
