/*
 * Contract for a skill run against a caster, an optional target and the turn count.
 */
using UnityEngine;

namespace SSL.Battle {
public interface IBattleSkill {
	int Excute( int turnCount, BattleActor caster, BattleActor target=null );
}
}
