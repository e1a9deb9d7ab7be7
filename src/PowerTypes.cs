/// <summary>
/// Enums and small records used by powers and effects; enum names appear unchanged in tooltips, as
/// the tests show with Enemy, None, Burn and Orc.
/// </summary>
public enum SpellType
{
	Attack,
	Utility,
}

public enum PowerTarget
{
	Enemy,
	Ally,
	Self,
	Hex,
}

public enum EffectRadious
{
	None,
	One,
	Two,
}

public enum PowerAllience
{
	Enemy,
	Ally,
	All,
}

public enum ConditionType
{
	Poison,
	Burn,
	Stun,
	Shield,
}

public enum Race
{
	Human,
	Orc,
	Undead,
}

public enum HealthComparison
{
	Below,
	Above,
}

public static class RaceExtensions
{
	public static string ToStringFast(this Race race)
	{
		return race.ToString();
	}
}

public class UpgradedRange
{
	public int UpgradeNo;
	public int NewRange;
}

public class PowerFXHandle
{
}

public class ConditionManager
{
}
