namespace Velvero {
    /// <summary>
    /// Marker interface of the xTable family
    /// </summary>
    public interface xITable {
    }
}
