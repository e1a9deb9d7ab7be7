/*
 * Holds a player's powers and weapon upgrades; the tests fill these lists and set the player as
 * TurnManager.CurrentPlayer.
 */
using System.Collections.Generic;

public class Player
{
	public PlayerStats Stats = new PlayerStats();
	public Weapon CurrentWeapon;
}

public class PlayerStats
{
	public List<Power> AttackPowers = new List<Power>();
	public List<Power> MiscPowers = new List<Power>();
}

public class Weapon
{
	public List<WeaponUpgrade> CurrentActiveUpgrades = new List<WeaponUpgrade>();
}

public class WeaponUpgrade
{
	public string ToolTip;
}
