/*
 * Wraps the actions of one act phase, one per unit that acted, under the field marker.
 */
using LanguageExt;

public readonly record struct TurnActions(IMarked<Arr<UnitAction>, FieldCount> markedActions);

public static class TurnActionsExt
{
	public static TurnActions ToTurnActions(this Arr<UnitAction> actions) =>
		new(actions.mark<Arr<UnitAction>, FieldCount>());
}
