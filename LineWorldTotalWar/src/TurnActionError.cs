/*
 * Records describing a failed unit action, and a turn's resulting state and winner.
 */
using LanguageExt;

public readonly record struct FailedAction(TurnActionError error, FieldState fieldState, UnitAction unitAction, UnitIndex unitIndex);

public record struct TurnReturn((FieldState, Option<Winner>) result);
