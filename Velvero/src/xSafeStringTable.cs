namespace Velvero {
    /// <summary>
    /// 스레드 안전 버전 StringTable
    /// </summary>
    public class xSafeStringTable : xSafeDictionary<string, string> {
    }
}
