/// <summary>
/// Exposes the constant 30 as FieldCount.Count; the struct carries no instance data.
/// </summary>
public readonly struct FieldCount {
    public const int Count = 30;
}
