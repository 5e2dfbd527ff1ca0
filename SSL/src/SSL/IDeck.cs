/*
 * Battle deck contract: main and support card lists, single assist and elemental cards, stat
 * queries, and changing an attribute by AttrType.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SSL {
namespace Battle {
public interface IDeck {
	List<BattleCard> GetMainDeck();
	List<BattleCard> GetSupportDeck();
	BattleCard GetAssistCard();
	BattleCard GetElementalCard();
	float GetEHA();
	float GetEAA();
	float GetPvpRate(float pvr);
	void AddAttrValue(AttrType attr, float value);
	int GetDamageReduce();
	float GetRes();
}}}
