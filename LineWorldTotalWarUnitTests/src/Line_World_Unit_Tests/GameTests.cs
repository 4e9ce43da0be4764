/*
 * Tests turn logic on a lane of FieldCount.Count cells, where each player's castle has 50 hp.
 * Field builds each test's board from unit templates. Play runs a TurnMethod under TestRuntime,
 * feeding it keys from a queue. PlayedField and ActPhase unwrap the resulting FieldState, throwing
 * when the turn ends in ExitConsole or an error. UnitsOn lists the occupied cells in index order
 * as (index, unit) pairs, which the tests compare with expected pairs.
 */
using LanguageExt;
using NUnit.Framework;
using static LanguageExt.Prelude;

namespace Line_World_Unit_Tests
{
    public class GameTests
    {
        /// <summary>
        /// Bind(v =&gt; v) flattens the nested Option the unit set gives; a missing template throws
        /// rather than letting a test run without it.
        /// </summary>
        static FieldUnit Template(User owner, UnitName name) =>
            Units.GetUnitSet(owner)[name].Bind(v => v).IfNone(() => throw new Exception($"No {name}"));

        /// <summary>
        /// Both players get the same gold. Placements are applied in the order given, and an index
        /// that ToUnitIndex rejects throws.
        /// </summary>
        static FieldState Field(int gold, params (int index, FieldUnit unit)[] units) =>
            units.Aggregate(
                new FieldState(
                    (new Player(gold, 50), new Player(gold, 50)),
                    Enumerable.Repeat(Option<FieldUnit>.None, FieldCount.Count).ToArr().ToFieldUnits()),
                (fieldState, placed) => fieldState.SetUnit(Some(placed.unit), placed.index.ToUnitIndex().IfNone(() => throw new Exception())));

        /// <summary>
        /// Empty cells give no element, so only occupied cells come out, each paired with its raw
        /// index value.
        /// </summary>
        static IEnumerable<(int index, FieldUnit unit)> UnitsOn(FieldState fieldState) =>
            fieldState.units.WithIndices().Bind(x => x.unit.Map(unit => (x.index.value, unit)));

        static Either<TurnReturn, UserExt.ExitConsole> Play(
            UserExt.TurnMethod<TestRuntime> turnMethod, FieldState fieldState, User player, params ConsoleKey[] keys)
        {
            // TestRunnerEnv takes keys from this queue as the turn reads them.
            var keyQueue = new Queue<ConsoleKey>(keys);
            var result = turnMethod(fieldState, player).Run(new TestRuntime(new TestRunnerEnv(keyQueue))).ThrowIfFail();
            // Every supplied key must be read, so a turn that stops early fails the test.
            Assert.That(keyQueue, Is.Empty);
            return result;
        }

        /// <summary>
        /// Right means the player left with Escape; Left holds the TurnReturn, whose result.Item1
        /// is the field after the turn.
        /// </summary>
        static FieldState PlayedField(UserExt.TurnMethod<TestRuntime> turnMethod, FieldState fieldState, User player, params ConsoleKey[] keys) =>
            Play(turnMethod, fieldState, player, keys).IfRight(() => throw new Exception("Result was ExitConsole")).result.Item1;

        /// <summary>
        /// A Right from DoActPhase carries an error, which is rethrown so the test fails on it.
        /// </summary>
        static FieldState ActPhase(FieldState fieldState, User player) =>
            Game.DoActPhase(fieldState, player).IfRight(error => throw error).result.Item1;

        [Test]
        public void UserTurnSpawnsOnAnAffordableKeyAndRunsTheActPhase()
        {
            // D1 selects the warrior. The trailing X must also be read, or Play fails.
            var field = PlayedField(TurnMethods.UserTurn<TestRuntime>, Field(50), User.Player1, ConsoleKey.D1, ConsoleKey.X);

            // The warrior ends on cell 1 rather than 0, since the act phase runs after the spawn
            // in the same turn.
            Assert.That(UnitsOn(field), Is.EqualTo(new[] { (1, Template(User.Player1, UnitName.Warrior)) }));
            // 50 gold, minus the warrior's 15, plus 10 gained during the turn, gives 45.
            Assert.That(field.GetPlayer(User.Player1).gold, Is.EqualTo(50 - 15 + 10));
        }

        [Test]
        public void UserTurnTakesSpaceAsNoSpawnAndSkipsAKeyThePlayerCannotAfford()
        {
            // With 20 gold, D3 (the cleric) is passed over and reading goes on; Spacebar then
            // counts as spawning nothing.
            var field = PlayedField(TurnMethods.UserTurn<TestRuntime>, Field(20), User.Player2,
                ConsoleKey.D3, ConsoleKey.Spacebar, ConsoleKey.X);

            Assert.That(UnitsOn(field), Is.Empty);
            // Nothing was spent, so the gold is 20 plus the turn's 10, which is 30.
            Assert.That(field.GetPlayer(User.Player2).gold, Is.EqualTo(30));
        }

        [Test]
        public void UserTurnGivesExitConsoleOnEscape()
        {
            Assert.That(Play(TurnMethods.UserTurn<TestRuntime>, Field(50), User.Player1, ConsoleKey.Escape).IsRight);
        }

        [Test]
        public void AITurnsSpawnAnAffordableUnit()
        {
            // Both AI turn methods are held to the same expectations, and each reads exactly one
            // key.
            foreach (var turnMethod in new UserExt.TurnMethod<TestRuntime>[] { TurnMethods.AITurn<TestRuntime>, TurnMethods.AITurnInPhases<TestRuntime> })
            {
                var field = PlayedField(turnMethod, Field(50), User.Player2, ConsoleKey.X);

                var spawned = UnitsOn(field).Single();
                // Player 2 moves toward lower indices, so a unit spawned on its castle cell ends
                // one cell short of the last one after acting.
                Assert.That(spawned.index, Is.EqualTo(FieldCount.Count - 2));
                // The check holds whichever unit the AI picked: 50, minus that unit's cost, plus
                // 10.
                Assert.That(field.GetPlayer(User.Player2).gold, Is.EqualTo(50 - spawned.unit.cost + 10));
            }
        }

        [Test]
        public void AITurnsWithNothingAffordableRunTheActPhaseAlone()
        {
            foreach (var turnMethod in new UserExt.TurnMethod<TestRuntime>[] { TurnMethods.AITurn<TestRuntime>, TurnMethods.AITurnInPhases<TestRuntime> })
            {
                var warrior = Template(User.Player1, UnitName.Warrior);
                // 14 gold is one short of a warrior's 15, so no spawn happens. The warrior already
                // on cell 3 just moves to 4, and gold becomes 14 + 10 = 24.
                var field = PlayedField(turnMethod, Field(14, (3, warrior)), User.Player1, ConsoleKey.X);

                Assert.That(UnitsOn(field), Is.EqualTo(new[] { (4, warrior) }));
                Assert.That(field.GetPlayer(User.Player1).gold, Is.EqualTo(24));
            }
        }

        [Test]
        public void ASpawnLandsOnTheCastleCellAndPushesTheUnitsThereAlong()
        {
            var warrior = Template(User.Player2, UnitName.Warrior);
            var archer = Template(User.Player2, UnitName.Archer);

            // The cleric takes cell 29, and the units already there shift one cell down, keeping
            // their order: warrior to 28, archer to 27.
            var field = Game.DoSpawnPhase(Field(50, (29, warrior), (28, archer)), TurnMove.SpawnCleric, User.Player2)
                .IfRight(error => throw error);

            Assert.That(UnitsOn(field), Is.EqualTo(new[] { (27, archer), (28, warrior), (29, Template(User.Player2, UnitName.Cleric)) }));
            // 50 − 20 = 30 spent on the cleric; the spawn phase alone adds no income.
            Assert.That(field.GetPlayer(User.Player2).gold, Is.EqualTo(20));

            // With every cell taken there is nowhere to push, so no spawn happens and no gold is
            // spent.
            var fullLane = Game.DoSpawnPhase(Field(50, Enumerable.Range(0, FieldCount.Count).Select(i => (i, warrior)).ToArray()),
                TurnMove.SpawnCleric, User.Player2).IfRight(error => throw error);
            Assert.That(fullLane.GetPlayer(User.Player2).gold, Is.EqualTo(50));
        }

        [Test]
        public void AnAttackHitsTheWeakestEnemyInRange()
        {
            var archer = Template(User.Player1, UnitName.Archer);
            var warrior = Template(User.Player2, UnitName.Warrior);

            // Player 2 acts. Only its warrior with 6 hp loses health, dropping to 4; the full-hp
            // warrior is untouched. Both Player 2 warriors step one cell down, and Player 2 goes
            // from 0 to 10 gold.
            var field = ActPhase(Field(0, (5, archer), (7, warrior), (8, warrior with { hp = 6 })), User.Player2);

            Assert.That(UnitsOn(field), Is.EqualTo(new[] { (5, archer), (6, warrior), (7, warrior with { hp = 4 }) }));
            Assert.That(field.GetPlayer(User.Player2).gold, Is.EqualTo(10));
        }

        [Test]
        public void AKillPaysTheAttackerAFifthOfTheCost()
        {
            var warrior = Template(User.Player1, UnitName.Warrior);
            var archer = Template(User.Player2, UnitName.Archer);

            // The Player 2 archer at 4 hp dies. The bounty goes to Player 1: 4 gold, a fifth of
            // the archer's cost, which makes that cost 20.
            var field = ActPhase(Field(0, (5, warrior), (6, archer with { hp = 4 })), User.Player2);

            Assert.That(UnitsOn(field), Is.EqualTo(new[] { (5, warrior with { hp = 7 }) }));
            Assert.That(field.GetPlayer(User.Player1).gold, Is.EqualTo(4));
        }

        [Test]
        public void AUnitWithTheEnemyCastleInRangeHitsIt()
        {
            var archer = Template(User.Player1, UnitName.Archer);

            // From cell 26 the archer reaches Player 2's castle, cutting it from 50 to 48. It
            // stays put instead of moving.
            var field = ActPhase(Field(0, (26, archer)), User.Player1);

            Assert.That(field.GetPlayer(User.Player2).hp, Is.EqualTo(48));
            Assert.That(UnitsOn(field), Is.EqualTo(new[] { (26, archer) }));
        }

        [Test]
        public void AClericOffCooldownHealsAHurtAllyAndWaits()
        {
            // The cast gives access to healCooldown.
            var cleric = (ClericUnit)Template(User.Player1, UnitName.Cleric);
            var warrior = Template(User.Player1, UnitName.Warrior);

            var field = ActPhase(Field(0, (2, cleric), (4, warrior with { hp = 5 })), User.Player1);

            // The heal raises the ally from 5 to 8 hp and sets the cooldown to 2. The cleric stays
            // on cell 2, while the healed warrior still moves from 4 to 5.
            Assert.That(UnitsOn(field), Is.EqualTo(new[] { (2, cleric with { healCooldown = 2 }), (5, warrior with { hp = 8 }) }));
        }

        [Test]
        public void AStrongerUnitSwapsWithAWeakerAllyAheadThatCannotMove()
        {
            var warrior = Template(User.Player1, UnitName.Warrior);

            // The 3-hp warrior at 28 is blocked by the unit at 29, so the full-hp warrior behind
            // it trades places with it.
            var field = ActPhase(Field(0, (27, warrior), (28, warrior with { hp = 3 }), (29, warrior)), User.Player1);

            Assert.That(UnitsOn(field), Is.EqualTo(new[] { (27, warrior with { hp = 3 }), (28, warrior), (29, warrior) }));

            var archer1 = Template(User.Player1, UnitName.Archer);
            var archer2 = Template(User.Player2, UnitName.Archer);
            // Here no Player 2 unit changes cell; only the hp of the units at cells 2 and 3
            // changes.
            var field2 = ActPhase(Field(0, (2, archer1), (3, archer2 with { hp = 3 }), (6, archer2), (7, archer2 with { hp = 4 })), User.Player2);

            Assert.That(UnitsOn(field2), Is.EqualTo(new[] {
                (2, archer1 with { hp = 3 }), (3, archer2 with { hp = 1 }), (6, archer2), (7, archer2 with { hp = 4 }) }));
        }

        [Test]
        public void GetWinnerIsNoneWhileBothCastlesStand()
        {
            // Each castle starts at 50 hp, so subtracting 50 from one side decides the winner.
            var field = Field(0);

            Assert.That(field.GetWinner().IsNone);
            Assert.That(field.AddPlayerHealth(User.Player2, -50).GetWinner(), Is.EqualTo(Some(Winner.Player1)));
            Assert.That(field.AddPlayerHealth(User.Player1, -50).GetWinner(), Is.EqualTo(Some(Winner.Player2)));
        }
    }
}
