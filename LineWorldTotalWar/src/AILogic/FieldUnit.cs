/*
 * Positional record bundling a unit's owner, name, indicator character and numeric stats, compared
 * by value across all seven fields.
 */
namespace AILogic;

public record FieldUnit(
        User owner, 
        UnitName name, 
        char indicator, 
        int cost, 
        int damage, 
        int hp, 
        int range);
