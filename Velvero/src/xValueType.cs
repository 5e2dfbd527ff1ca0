/*
 * Two-member enum, absolute and relative, with values 0 and 1.
 */
namespace Velvero
{
    public enum xValueType
    {
        absolute,
        relative
    }
}
