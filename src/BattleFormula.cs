using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The battle's numbers. A chain of coins strikes with the deck's attack of its kind (totalZAN ..
/// totalGEKI) or heals with its totalHeal: a chain of three counts once and every further coin a
/// quarter more, a plus coin counting twice; each chain after the first in a turn adds a tenth.
/// An enemy's defence takes half its value off a strike. Enhancements held by an enemy
/// (EnemyStatusData.enhancements, ratio in percent) change what it takes from strikes of their
/// attr (1 zan .. 4 geki), or, with attr 0, its own attack. Nothing hits for less than 1.
/// </summary>
public class BattleFormula
{
	public const float DROP_RATE = 0.25f;
	public const float COMBO_RATE = 0.1f;
	public const int AUTO_HEAL_COMBOS = 5;

	private static DeckData Deck()
	{
		RootManager root = GameObject.Find("RootManager").GetComponent<RootManager>();
		return root.data.deckList.GetCurrentDeckData();
	}

	private static float ChainRate(int index, ComboAction combo)
	{
		int drops = combo.dropCount + combo.isPlusNum;
		float rate = 1f + DROP_RATE * (drops - 3);
		if (index > 0) rate *= 1f + COMBO_RATE * index;
		return rate;
	}

	private static int AttackOf(DeckData deck, int attr)
	{
		switch ((ActionType)attr) {
		case ActionType.ZAN: return deck.totalZAN;
		case ActionType.TOTSU: return deck.totalTOTSU;
		case ActionType.SAI: return deck.totalSAI;
		case ActionType.GEKI: return deck.totalGEKI;
		}
		return deck.totalZAN + deck.totalTOTSU + deck.totalSAI + deck.totalGEKI;
	}

	/// <summary>
	/// The enemy's enhancements of that attr multiplied together (100 = unchanged).
	/// </summary>
	private static float EnemyRatio(EnemyStatusData status, int attr)
	{
		float rate = 1f;
		if (status == null) return rate;
		for (int i = 0; i < status.enhancements.Count; i++) {
			EnhancementData e = status.enhancements[i];
			if (e.attr == attr && e.ratio > 0) rate *= e.ratio / 100f;
		}
		return rate;
	}

	private static int Strike(float attack, QuestEnemyData enemy, EnemyStatusData status, int attr)
	{
		int value = (int)(attack * EnemyRatio(status, attr)) - enemy.currentDef / 2;
		return value < 1 ? 1 : value;
	}

	/// <summary>
	/// The strike of combos[index] on that enemy.
	/// </summary>
	public static int CalcAttack(int index, List<ComboAction> combos, QuestEnemyData enemy, EnemyStatusData status)
	{
		if (index < 0 || index >= combos.Count) return 1;
		ComboAction combo = combos[index];
		int attr = (int)combo.comboActionType;
		return Strike(AttackOf(Deck(), attr) * ChainRate(index, combo), enemy, status, attr);
	}

	/// <summary>
	/// The heal of combos[index] (a chain of mei coins).
	/// </summary>
	public static int CalcHeal(int index, List<ComboAction> combos)
	{
		if (index < 0 || index >= combos.Count) return 0;
		return (int)(Deck().totalHeal * ChainRate(index, combos[index]));
	}

	/// <summary>
	/// The heal at the end of a turn of AUTO_HEAL_COMBOS chains or more: a tenth of the deck's heal
	/// for each chain; a shorter turn heals nothing.
	/// </summary>
	public static int AutoHeal(List<ComboAction> combos)
	{
		if (combos.Count < AUTO_HEAL_COMBOS) return 0;
		return Deck().totalHeal * combos.Count / 10;
	}

	/// <summary>
	/// What an enemy's attack takes off the party.
	/// </summary>
	public static int CalcDamage(QuestEnemyData enemy, EnemyStatusData status)
	{
		int value = (int)(enemy.currentAtk * EnemyRatio(status, 0));
		return value < 1 ? 1 : value;
	}

	/// <summary>
	/// A special attack: the skill's own power plus the leader's attack reflected at its rate, a
	/// tenth more for each chain of the turn after the first.
	/// </summary>
	public static int CalcSkill(int param0, int leaderAtk, float reflectRate, int comboIndex)
	{
		float rate = comboIndex > 1 ? 1f + COMBO_RATE * (comboIndex - 1) : 1f;
		return (int)((param0 + leaderAtk * reflectRate) * rate);
	}

	/// <summary>
	/// A unit art's strike: the deck's attack of the art's attr (all four with attr 0) at its ratio.
	/// </summary>
	public static int CalcUnitArtAttack(EnhancementData d, QuestEnemyData enemy, EnemyStatusData status)
	{
		return Strike(AttackOf(Deck(), d.attr) * d.ratio / 100f, enemy, status, d.attr);
	}

	/// <summary>
	/// A unit art's heal: its ratio of the party's full life.
	/// </summary>
	public static int CalcUnitArtHeal(EnhancementData d)
	{
		return Deck().totalHp * d.ratio / 100;
	}

	/// <summary>
	/// What a unit art costs the party: its ratio of the party's full life.
	/// </summary>
	public static int CalcUnitArtDamage(EnhancementData d)
	{
		return Deck().totalHp * d.ratio / 100;
	}
}
