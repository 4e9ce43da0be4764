public readonly struct FieldCount {
    /// <summary>
    /// Field length in cells; arrays marked with this type are expected to hold exactly this many
    /// slots.
    /// </summary>
    public static readonly int Count = 30;
}
