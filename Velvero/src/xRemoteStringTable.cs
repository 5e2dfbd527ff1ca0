/*
 * Specializes xTable with long, string and xXorString type arguments and adds no members.
 */
namespace Velvero
{
    public class xRemoteStringTable : xTable<long, string, xXorString>
    { }
}
