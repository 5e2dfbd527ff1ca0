/*
 * Lets a battle participant report which actor attacks first.
 */
namespace SSL {
namespace Battle {
public interface IChangeableAttackOrder {
	BattleActor GetFirstActor();
}
}
}
