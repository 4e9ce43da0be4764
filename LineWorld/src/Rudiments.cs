/*
 * Holds the field width, also used as the marker type for field-sized data, and the enums naming
 * units, actions, winners and spawn choices.
 */
using LanguageExt;

public readonly struct FieldCount
{
	public static readonly int Count = 10;
}

public enum UnitName { Warrior, Archer, Cleric }

public enum UnitAction { None, Move, Attack, Heal, Swap }

public enum WinState { None, Player1, Player2 }

public enum TurnMove { None, SpawnWarrior, SpawnArcher, SpawnCleric }
