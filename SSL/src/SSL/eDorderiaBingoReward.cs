/*
 * Bingo reward IDs grouped in explicit value bands 1–3, 100–102 and 200–201; Max (202) is one past
 * the last.
 */
namespace SSL
{
    public enum eDorderiaBingoReward
    {
        None = 0,
        BingoReward_BR_1 = 1,
        BingoReward_BR_2 = 2,
        BingoReward_BR_3 = 3,
        BingoReward_BC_1 = 100,
        BingoReward_BC_2 = 101,
        BingoReward_BC_3 = 102,
        BingoReward_BB = 200,
        BingoReward_BA = 201,
        Max = 202,
    }
}
