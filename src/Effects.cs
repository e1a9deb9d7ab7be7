// Effect lists start empty, as Unity's serializer never leaves them null.

public abstract class EffectBase
{
	/// <summary>
	/// The tests expect ToSelf to write the self prefix in place of Allience's, and Allience All to
	/// write no prefix.
	/// </summary>
	public bool ToSelf;
	public PowerAllience Allience;
}

public abstract class EffectBaseWithCastChance : EffectBase
{
	/// <summary>
	/// At the default 100 no chance is written; the tests show 50 written as a chance clause.
	/// </summary>
	public int CastChance = 100;
	/// <summary>
	/// Left null when unset, unlike the effect lists; the upgrade-number walk in the tests copes
	/// with both.
	/// </summary>
	public UpgradeOption[] UpgradeOptions;
}

public class UpgradeOption
{
	public int UpgradeNo;
}

public class DamageEffect : EffectBase
{
	public int Amonth;
	/// <summary>
	/// Any effect may nest in these lists, DamageEffect included, so the tree has no fixed depth.
	/// </summary>
	public EffectBase[] CriticalEffects = new EffectBase[0];
	public EffectBase[] HitEffects = new EffectBase[0];
}

public class IfConditionEffect : EffectBase
{
	public ConditionType Prerequisite;
	public EffectBase[] Effects = new EffectBase[0];
}

public class IfRaceEffect : EffectBase
{
	public Race RaceToHit;
	public EffectBase[] Effects = new EffectBase[0];
}

public class IfHealthEffect : EffectBase
{
	public HealthComparison Type;
	public int Percentage;
	public UpgradeOption[] UpgradeOptions;
	public EffectBase[] Effects = new EffectBase[0];
}

public class IfUpgradeEffect : EffectBase
{
	public int UpgradeNo;
	public EffectBase[] Effects = new EffectBase[0];
}

public class HealEffect : EffectBaseWithCastChance
{
	public int Amonth;
}

public class ApplyEffect : EffectBaseWithCastChance
{
	public ConditionType ConditionType;
	public int StackCount;
}

public class RemoveEffect : EffectBaseWithCastChance
{
	public ConditionType ConditionType;
}

public class RemoveRandomEffect : EffectBaseWithCastChance
{
	public int Amonth;
	public bool IsBuff;
}

public class TransferRandomEffect : EffectBaseWithCastChance
{
	public int Amonth;
	public bool IsBuff;
}

public abstract class MovementEffectBase : EffectBaseWithCastChance
{
	/// <summary>
	/// Written after the move's own text, as the tests show with a push followed by its damage.
	/// </summary>
	public EffectBase[] AfterMoveEffects = new EffectBase[0];
}

public class PushEffect : MovementEffectBase
{
	public int Amonth;
}

public class PullEffect : MovementEffectBase
{
	public int Amonth;
}

/// <summary>
/// No fields: the type alone picks the text.
/// </summary>
public class SwapEffect : MovementEffectBase
{
}

public class LeapEffect : MovementEffectBase
{
}

public class TeleportEffect : MovementEffectBase
{
}

public class ChargeEffect : MovementEffectBase
{
}

public class AfterBurnerEffect : MovementEffectBase
{
}
