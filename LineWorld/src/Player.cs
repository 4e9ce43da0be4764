/*
 * Holds one player's gold and castle hp; the add helpers accept negatives and never clamp, so hp
 * can drop below zero.
 */
using LanguageExt;

public readonly record struct Player(int gold, int hp);

public static class PlayerExt
{
	public static Player AddGold(this Player player, int gold) =>
		player with { gold = player.gold + gold };

	public static Player AddHealth(this Player player, int hp) =>
		player with { hp = player.hp + hp };
}
