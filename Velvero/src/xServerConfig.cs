namespace Velvero
{
	/// <summary>
	/// 인게임 서버 설정
	/// </summary>
	public class xServerConfig
	{
		// IPv6|UDP|TCP
		public static string ProtocolType = "UDP";

		// 블럭킹 모드
		public static bool Blocking = true;

		// 서버 리슨 포트
		public static int ServerPort = 0;

		// 서버 ID, 로그인 서버 식별 아이템 번호 생성에 사용한다.
		public static byte ServerID = 1;

		// 최대 동시 접속자수
		public static ushort MaxConnection = 3000;

		// DB 요청 스레드 수
		public static byte RequestThreads = 1;
		
		// TCP SOCKET POLICY SERVER 사용 여부
		public static bool UsePolicyServer = false;

		// Socket 사용시 Deadlock Trace를 통한 서버 다운방지를 하지않는다.
		public static bool UseTraceDeadLock = false;

		// 다운로드 폴더
		public static string RootDir = "";

		// 전문 암호화는 16/24/32 문자열로만 생성해야 한다.
		public static string CryptogramIV = "1234567890abcdef";
		/// <summary>
		/// The key is 32 characters and the IV 16, within the 16/24/32 rule above. All settings
		/// here are static and writable, shared by the whole process.
		/// </summary>
		public static string CryptogramKey = "1234567890abcdef1234567890abcdef";

		// 요청후 결과가 없는 요청 생명 시간
		public static double NetworkConnection_LiftTime = 10;
		
		// 로그인 후 비활성화된 세션 유지시간
		public static double Session_LifeTime = 5 * 60;

		public static double DBConnection_PoolSize = 2;
	}   
}
