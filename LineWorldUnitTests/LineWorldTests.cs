/*
 * Tests a second version of the rules with different numbers: 100-hp castles, a 70-gold warrior,
 * and no gold added during a turn. Units come straight from the Units.Player1 and Units.Player2
 * indexers. Turns run through extension methods on FieldState (DoTurn, DoSpawnPhase, DoActPhase,
 * AITurn) that give back a result carrying the new fieldState. Win checks go through GetWinner,
 * which returns a WinState. One test captures Console.Out to check what RedrawAll prints.
 */
using LanguageExt;
using NUnit.Framework;
using static LanguageExt.Prelude;

namespace LineWorldUnitTests;

public class LineWorldTests
{
	/// <summary>
	/// Templates are read once and shared; tests derive variants with "with" expressions, so they
	/// never change these values.
	/// </summary>
	static readonly FieldUnit Warrior1 = Units.Player1[UnitName.Warrior];
	static readonly FieldUnit Archer1 = Units.Player1[UnitName.Archer];
	static readonly FieldUnit Cleric1 = Units.Player1[UnitName.Cleric];
	static readonly FieldUnit Warrior2 = Units.Player2[UnitName.Warrior];

	/// <summary>
	/// Same construction as the other suite, but with 100 hp per castle, and ToUnitIndex's value is
	/// passed straight to SetUnit.
	/// </summary>
	static FieldState Field(int gold, params (int index, FieldUnit unit)[] units) =>
		units.Aggregate(
			new FieldState(
				(new Player(gold, 100), new Player(gold, 100)),
				Enumerable.Repeat(Option<FieldUnit>.None, FieldCount.Count).ToArr().ToFieldUnits()),
			(fieldState, placed) => fieldState.SetUnit(Some(placed.unit), placed.index.ToUnitIndex()));

	static Option<FieldUnit> At(FieldState fieldState, int index) =>
		fieldState.GetUnit(index.ToUnitIndex());

	/// <summary>
	/// Walks the cells in order and drops empty ones, so the result has no indices.
	/// </summary>
	static IEnumerable<FieldUnit> UnitsOn(FieldState fieldState) =>
		fieldState.units.markedUnits.data.Somes();

	[Test]
	public void SpawnTakesTheCostAndTheUnitActsInTheSameTurn()
	{
		// 300 − 230 = 70, the warrior's cost. The unit is found on cell 1, not on its castle cell
		// 0, because it also acted this turn.
		var result = Field(300).DoTurn(TurnMove.SpawnWarrior, User.Player1);

		Assert.That(result.fieldState.GetPlayer(User.Player1).gold, Is.EqualTo(230));
		Assert.That(At(result.fieldState, 1), Is.EqualTo(Some(Warrior1)));
		Assert.That(At(result.fieldState, 0).IsNone);
	}

	[Test]
	public void SpawnLandsOnTheCastleCellAndAnOccupiedOneChangesNothing()
	{
		// The archer lands on the last cell, and 300 − 200 = 100 is its cost.
		var spawned = Field(300).DoSpawnPhase(TurnMove.SpawnArcher, User.Player2);
		Assert.That(At(spawned, FieldCount.Count - 1), Is.EqualTo(Some(Units.Player2[UnitName.Archer])));
		Assert.That(spawned.GetPlayer(User.Player2).gold, Is.EqualTo(200));

		// Cell 0 is Player 1's castle cell, so an enemy standing there blocks the spawn and the
		// field comes back equal to the input.
		var occupied = Field(300, (0, Warrior2));
		Assert.That(occupied.DoSpawnPhase(TurnMove.SpawnCleric, User.Player1), Is.EqualTo(occupied));
	}

	[Test]
	public void UnitsMoveOnTowardTheEnemyCastle()
	{
		// Player 1's act phase also moves Player 2's warrior, so the two close in from 3 and 6 to
		// 4 and 5.
		var result = Field(0, (3, Warrior1), (6, Warrior2)).DoActPhase(User.Player1);

		Assert.That(At(result.fieldState, 4), Is.EqualTo(Some(Warrior1)));
		Assert.That(At(result.fieldState, 5), Is.EqualTo(Some(Warrior2)));
	}

	[Test]
	public void AttackHitsTheWeakestEnemyInRange()
	{
		// The 80-hp warrior drops to 30 from one 50-damage hit; the full-hp one stays at 100.
		var result = Field(0, (2, Archer1), (4, Warrior2), (5, Warrior2 with { hp = 80 })).DoActPhase(User.Player1);

		Assert.That(UnitsOn(result.fieldState).Where(u => u.owner == User.Player2).Select(u => u.hp),
			Is.EquivalentTo(new[] { 100, 30 }));
	}

	[Test]
	public void AttackKillsAUnitWhoseHpRunsOut()
	{
		// 50 hp minus the 50 damage reaches zero, so the warrior is removed and the archer stays
		// unchanged on cell 4.
		var result = Field(0, (4, Archer1), (6, Warrior2 with { hp = 50 })).DoActPhase(User.Player1);

		Assert.That(UnitsOn(result.fieldState), Is.EqualTo(new[] { Archer1 }));
	}

	[Test]
	public void AUnitWithTheEnemyCastleInRangeHitsIt()
	{
		// The archer on cell 6 reaches the enemy castle: 100 − 50 = 50. It doesn't move.
		var result = Field(0, (6, Archer1)).DoActPhase(User.Player1);

		Assert.That(result.fieldState.GetPlayer(User.Player2).hp, Is.EqualTo(50));
		Assert.That(At(result.fieldState, 6), Is.EqualTo(Some(Archer1)));
	}

	[Test]
	public void AClericWithAFullCooldownHealsTheWeakestAlly()
	{
		// The ally at 40 hp is the weakest and is healed by 50 to 90; the one at 60 stays at 60.
		var result = Field(0, (2, Warrior1 with { hp = 60 }), (3, Cleric1), (4, Warrior1 with { hp = 40 }))
			.DoActPhase(User.Player1);

		Assert.That(UnitsOn(result.fieldState).Where(u => u.name == UnitName.Warrior).Select(u => u.hp),
			Is.EquivalentTo(new[] { 60, 90 }));
	}

	[Test]
	public void RedrawAllShowsTheFailedActionsAfterTheField()
	{
		// A failed swap on cell 9 supplies the error text the redraw should print.
		var field = Field(0, (9, Warrior1));
		var failed = new FailedAction(TurnActionErrors.TriedToSwapAtTheEnemyCastle, field, UnitAction.Swap, 9.ToUnitIndex());
		var output = new StringWriter();
		var console = Console.Out;
		// RedrawAll writes to Console.Out, so output is captured. The finally block restores the
		// console even when the run throws, so later tests still print normally.
		Console.SetOut(output);
		try { (field, WinState.None, Some(Arr.create(failed))).RedrawAll().Run().ThrowIfFail(); }
		finally { Console.SetOut(console); }

		Assert.That(output.ToString().IndexOf("TriedToSwapAtTheEnemyCastle"),
			Is.GreaterThan(output.ToString().IndexOf("State of the field")));
	}

	[Test]
	public void AITurnSpawnsAnAffordableUnit()
	{
		// No income in this version, so gold drops by exactly the cost of whatever unit the AI
		// spawned.
		var result = Field(100).AITurn(User.Player1).Run().ThrowIfFail();

		var spawned = UnitsOn(result.fieldState).Single();
		Assert.That(spawned.owner, Is.EqualTo(User.Player1));
		Assert.That(result.fieldState.GetPlayer(User.Player1).gold, Is.EqualTo(100 - spawned.cost));
	}

	[Test]
	public void AITurnWithNothingAffordableSpawnsNothing()
	{
		// With 39 gold the AI spawns nothing, and its gold is left as it was.
		var result = Field(39).AITurn(User.Player2).Run().ThrowIfFail();

		Assert.That(UnitsOn(result.fieldState), Is.Empty);
		Assert.That(result.fieldState.GetPlayer(User.Player2).gold, Is.EqualTo(39));
	}

	[Test]
	public void AffordingAUnitTakesExactlyItsCost()
	{
		// The threshold is inclusive: 70 gold buys a warrior, 69 does not.
		Assert.That(Field(70).CanAffordUnit(User.Player1, UnitName.Warrior));
		Assert.That(Field(69).CanAffordUnit(User.Player1, UnitName.Warrior), Is.False);
	}

	[Test]
	public void GetWinnerIsNoneWhileBothCastlesStand()
	{
		var field = Field(0);

		Assert.That(field.GetWinner(), Is.EqualTo(WinState.None));
		Assert.That(field.AddPlayerHealth(User.Player2, -100).GetWinner(), Is.EqualTo(WinState.Player1));
		Assert.That(field.AddPlayerHealth(User.Player1, -100).GetWinner(), Is.EqualTo(WinState.Player2));
		// With both castles at 0, Player 1 is reported as the winner.
		Assert.That(field.AddPlayerHealth(User.Player1, -100).AddPlayerHealth(User.Player2, -100).GetWinner(),
			Is.EqualTo(WinState.Player1));
	}
}
