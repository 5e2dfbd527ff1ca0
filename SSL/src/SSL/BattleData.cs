/*
 * Defines the battle vocabulary: side IDs with fixed values, attribute and buff kinds that each
 * end in a MAX count, and card ranks.
 */
using UnityEngine;

namespace SSL {
    namespace Battle {
        public enum PlayerID {
            /// <summary>
            /// The values are explicit, so they stay 100, 200 and 300 if the members are reordered.
            /// </summary>
            PLAYER = 100,
            MONSTER = 200,
            SOCIAL_RAID_BOSS = 300,
        }
        public enum AttrType {
            HP, ATK, DP, CP, CIA, RES, DR, EVA, SR, ResBlind, ResChaos, ResCharm, ResSlience, ResFrozen, HP_RATE, ATK_RATE, MAX
        }
        public enum BuffType {
            /// <summary>
            /// Flat and rate kinds alternate, so flat adds take even values (ADD_HP 0) and rate
            /// adds take odd ones (ADD_HP_RATE 1); MAX is 30.
            /// </summary>
            ADD_HP, ADD_HP_RATE, ADD_ATK, ADD_ATK_RATE, ADD_DP, ADD_DP_RATE, ADD_CP, ADD_CP_RATE, ADD_CIA, ADD_CIA_RATE, ADD_RES, ADD_RES_RATE, ADD_DR, ADD_DR_RATE, ADD_EVA, ADD_EVA_RATE, ADD_SR, ADD_SR_RATE, ADD_PVR, ADD_PVR_RATE, ADD_RES_BLIND, ADD_RES_BLIND_RATE, ADD_RES_CHAOS, ADD_RES_CHAOS_RATE, ADD_RES_CHARM, ADD_RES_CHARM_RATE, ADD_RES_SILENCE, ADD_RES_SILENCE_RATE, ADD_RES_FROZEN, ADD_RES_FROZEN_RATE, MAX
        }

        public enum CardRank {
            /// <summary>
            /// Implicit values run from E = 0 to S = 5, so a higher rank compares greater as an
            /// integer.
            /// </summary>
            E, D, C, B, A, S
        }
    }
}
