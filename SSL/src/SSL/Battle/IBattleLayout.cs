/*
 * Declares what a battle view must provide: the BattleData it runs on, and callbacks that show the
 * intro, actions, effects, messages and the result.
 */
namespace SSL.Battle {
    using UnityEngine;
    public interface IBattleLayout {
        BattleData GetBattleData();
        void ShowBattleIntro(GameObject sender);
        void UpdateBattleManager();
        void ShowBattleEnd(bool isPlayerWin, string msg);
        void ShowMomentum(BattleActor actor, float mmtWaitTime);
        /// <summary>
        /// Default argument values are taken from the caller's static type, so a call made through
        /// IBattleLayout passes damage 0 whatever default an implementation declares.
        /// </summary>
        void ShowBattleView(BattleActor actor, int damage=0);
        void ShowAdventage(int aaa, int lva);
        void ShowBuff(BattleActor actor);
        void ShowDebuff(BattleActor actor);
        void ShowSupportAttack(SupportAttackInfo.supportAttackType type, int dmg);
        void ShowGossip(string msg);
        void ResetPlayerState(BattleActor actor);
    }
}
