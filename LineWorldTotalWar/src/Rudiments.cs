public enum UnitName { Warrior, Archer, Cleric }

public enum UnitAction { None, Move, Attack, Heal, Swap }

public enum TurnMove { None, SpawnWarrior, SpawnArcher, SpawnCleric }

public enum TurnActionError {
    TriedToSwapAtTheEnemyCastle,
    TriedToHealAsANonClericUnit,
}

/// <summary>
/// A reference type, so its default is null, which Game.GetWinner gives as None while both castles
/// stand.
/// </summary>
public record Winner(User user) {
    public static readonly Winner Player1 = new(User.Player1);
    public static readonly Winner Player2 = new(User.Player2);
}
