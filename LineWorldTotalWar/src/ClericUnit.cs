/// <summary>
/// A field unit record that adds three healing values to the base unit's fields and can be
/// deconstructed into all ten.
/// </summary>
public record ClericUnit : FieldUnit
{
    /// <summary>
    /// The first seven arguments pass to the base unchanged; the last three are stored without
    /// checks.
    /// </summary>
    public ClericUnit(User owner, UnitName name, char indicator, int cost, int damage, int hp, int range,
        int healing, int healCooldown, int maxCooldown)
        : base(owner, name, indicator, cost, damage, hp, range)
    {
        this.healing = healing;
        this.healCooldown = healCooldown;
        this.maxCooldown = maxCooldown;
    }
    /// <summary>
    /// Init-only: a later change needs a with expression, which makes a new record.
    /// </summary>
    public int healing {get; init;}
    public int healCooldown {get; init;}
    public int maxCooldown {get; init;}

    /// <summary>
    /// Outputs follow the constructor's parameter order.
    /// </summary>
    public void Deconstruct(out User owner, out UnitName name, out char indicator, out int cost, out int damage,
        out int hp, out int range, out int healing, out int healCooldown, out int maxCooldown)
    {
        owner = this.owner;
        name = this.name;
        indicator = this.indicator;
        cost = this.cost;
        damage = this.damage;
        hp = this.hp;
        range = this.range;
        healing = this.healing;
        healCooldown = this.healCooldown;
        maxCooldown = this.maxCooldown;
    }
}
