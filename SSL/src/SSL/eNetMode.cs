namespace SSL
{
	//! 네트웍 모드
	public enum eNetMode
	{
		/// <summary>
		/// StandAlone is 0, so an unassigned eNetMode field or default(eNetMode) means standalone,
		/// not online.
		/// </summary>
		StandAlone = 0,		//! 아웃라인(단독모드)
		Network,			//! 온라인
	}
}
