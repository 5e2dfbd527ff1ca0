/*
 * Kinds of database change (add, modify or delete), between None and Max.
 */
namespace SSL
{
    public enum eSaveDBType
    {
        None,
        Add,
        Modify,
        Delete,
        Max,
    }
}
