/*
 * Web view pages, with END (3) after Notice, FAQ and CS.
 */
namespace SSL
{
    public enum eWebviewType
    {
        Notice, FAQ, CS, END
    }
}
