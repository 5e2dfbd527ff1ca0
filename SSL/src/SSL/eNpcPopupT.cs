/*
 * NPC popup identifiers, with None at 0 and Max (10) after the nine NPC entries.
 */
namespace SSL
{
    public enum eNpcPopupT
    {
        None,
        NpcPopup_Jena,
        NpcPopup_Kami,
        NpcPopup_Khali,
        NpcPopup_Madam,
        NpcPopup_Marie,
        NpcPopup_Mei,
        NpcPopup_Miyu,
        NpcPopup_Seulgi,
        NpcPopup_Tina,
        Max,
    }
}
