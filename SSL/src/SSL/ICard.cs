/*
 * Read-only view of a card's battle figures: base stats, rank, rank and season factors, holy ID,
 * and added flat and rate bonuses for attack and HP.
 */
using UnityEngine;

namespace SSL {
    namespace Battle {
        public interface ICard {
            int GetN_CAtk();
            int GetHp();
            int GetAtk();
            int GetRank();

            float GetRankStat();
            float GetSeasonStat();

            HolyID GetHoly();

            float GetAddedAtk();
            float GetAddedAtkRate();
            float GetAddedHp();
            float GetAddedHpRate();
        }
    }
}
