/*
 * Bingo task categories: None is 0, five kinds follow, and Max is 6.
 */
namespace SSL
{
    public enum eDorderiaBingoType
    {
        None,
        BingoType_Enchant,
        BingoType_Evolution,
        BingoType_Arena,
        BingoType_RankUp,
        BingoType_Outpost,
        Max,
    }
}
