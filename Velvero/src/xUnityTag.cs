namespace Velvero
{
	/// <summary>
	/// 일반 웹페이지에서 글자모양을 수정하는 html 기본 태그를 유니티3d에서 실행 할 수 있도록 구현한 부분
	/// GUI IME에서는 bold 태그를 지원하지 않기때문에 GUI 컨트롤에 Style.richText = true; 를 한뒤 <B> 태그 대신 xDesign.BOLD 태그를 사용해야 한다.
	/// </summary>
	public struct xUnityTag
	{
		/// <summary>
		/// Text goes through string.Format, so null gives empty tags. Unity shows these tags only
		/// where rich text is on.
		/// </summary>
		public static string FontBold(object Text)
		{
			return string.Format("<b>{0}</b>", Text);
		}
		public static string FontItalic(object Text)
		{
			return string.Format("<i>{0}</i>", Text);
		}
		public static string FontSize(object Text, int Size)
		{
			return string.Format("<size={1}>{0}</size>", Text, Size);
		}
		public static string FontColor(object Text, string Color)
		{
			return string.Format("<color={1}>{0}</color>", Text, Color);
		}
	}
}
