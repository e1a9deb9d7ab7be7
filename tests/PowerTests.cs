/*
 * Tests of Power's tooltip, range, upgrade list and the inspector's show-if fields. The tooltip
 * depends on static scene, UI state and current player, so the constructor resets all three before
 * each test (xUnit makes a new instance per test) and parallel runs are turned off. Generated
 * wraps effects in a power named X, which has no sheet row, so its text comes from the effects
 * alone.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using FullInspector;
using UnityEngine;
using Xunit;

// The tests set the game's static state (scene, UI state, current player).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PowerTests
{
	/// <summary>
	/// The stats block a default power's tooltip ends with: cooldown 0, target Enemy, range 1,
	/// radius None.
	/// </summary>
	const string Stats = "\n\n冷却 = 0, 目标 = Enemy,\n范围 = 1, 半径 = None";

	public PowerTests()
	{
		Application.loadedLevelName = string.Empty;
		UIManager.CurrentState = UIManager.GameState.MainMenu;
		TurnManager.CurrentPlayer = null;
	}

	static string Generated(params EffectBase[] effects)
	{
		return new Power { Name = "X", Effects = effects }.GetToolTip();
	}

	[Fact]
	public void SheetRowGivesTheTooltip()
	{
		var power = new Power { Name = "Fireball", CoolDown = 2, Range = 3, Radious = EffectRadious.One };
		// Fireball has a sheet row, so its English text is used and the stats carry the values set
		// here.
		Assert.Equal("[b]Fireball[/b]\nHurls a ball of fire that burns the target.\n\n冷却 = 2, 目标 = Enemy,\n范围 = 3, 半径 = One", power.GetToolTip());
	}

	[Fact]
	public void TooltipIsGeneratedFromEffectsWithoutASheetRow()
	{
		// The generated path warns through Debug.LogWarning, which writes to the console;
		// Console.Out is swapped to capture that and restored in finally so a throwing call can't
		// leave later tests writing into this writer.
		var log = new StringWriter();
		var console = Console.Out;
		Console.SetOut(log);
		string tooltip;
		try
		{
			tooltip = new Power
			{
				Name = "Cleave",
				Effects = new EffectBase[]
				{
					new DamageEffect
					{
						Amonth = 5,
						CriticalEffects = new EffectBase[] { new ApplyEffect { ConditionType = ConditionType.Burn, StackCount = 2 } },
						HitEffects = new EffectBase[] { new PushEffect { Amonth = 1, AfterMoveEffects = new EffectBase[] { new DamageEffect { Amonth = 1 } } } },
					},
					new IfConditionEffect { Prerequisite = ConditionType.Poison, Effects = new EffectBase[] { new RemoveEffect { ConditionType = ConditionType.Poison } } },
					new IfRaceEffect { RaceToHit = Race.Orc, Effects = new EffectBase[] { new PullEffect { Amonth = 2 } } },
					new IfHealthEffect { Type = HealthComparison.Below, Percentage = 50, Effects = new EffectBase[] { new TransferRandomEffect { Amonth = 2, IsBuff = true } } },
					new HealEffect { Amonth = 3, CastChance = 50 },
					new RemoveRandomEffect { Amonth = 1 },
					new SwapEffect(),
					new LeapEffect(),
					new TeleportEffect(),
					new ChargeEffect(),
					new AfterBurnerEffect { AfterMoveEffects = new EffectBase[] { new ApplyEffect { ConditionType = ConditionType.Stun, StackCount = 1 } } },
				},
			}.GetToolTip();
		}
		finally
		{
			Console.SetOut(console);
		}
		// Each top-level effect gets the Enemy prefix, since Allience defaults to Enemy; critical,
		// hit and after-move effects nested under them get none.
		Assert.Equal("[b]Cleave[/b]\n对敌人造成 5 伤害,\n造成暴击后，施加 2 层Burn ;\n ;\n ,\n命中后，击退目标1格，造成 1 伤害;\n ;\n ;\n "
			+ "对敌人目标有Poison则\n移除Poison;\n ;\n 对敌人若目标为Orc则\n拉扯目标2格;\n ;\n 对敌人若目标生命值Below 50，则\n转移2 项BUFFS到目标;\n ;\n "
			+ "对敌人恢复 3 点生命值，%50几率;\n 对敌人移除1 项DEBUFF;\n 对敌人与目标交换位置;\n 对敌人跳至目标区格;\n 对敌人传送至目标格子;\n "
			+ "对敌人冲锋至目标方向;\n 对敌人移动至目标区格的同时，对每个区格施加：施加 1 层Stun" + Stats, tooltip);
		Assert.Contains("Using autogeneration tooltip for Cleave", log.ToString());
	}

	[Fact]
	public void PrefixIsWrittenAtTopLevelWhenAllianceChangesAndForSelf()
	{
		var heal = new HealEffect { Amonth = 1, Allience = PowerAllience.Ally };
		// A nested effect whose Allience differs from its parent's is prefixed; at top level
		// ToSelf writes the self prefix and All writes none.
		Assert.Equal("[b]X[/b]\n对敌人造成 2 伤害,\n命中后，对盟友恢复 1 点生命值" + Stats,
			Generated(new DamageEffect { Amonth = 2, HitEffects = new EffectBase[] { heal } }));
		Assert.Equal("[b]X[/b]\n对自己恢复 1 点生命值" + Stats, Generated(new HealEffect { Amonth = 1, ToSelf = true, Allience = PowerAllience.Ally }));
		Assert.Equal("[b]X[/b]\n恢复 1 点生命值" + Stats, Generated(new HealEffect { Amonth = 1, Allience = PowerAllience.All }));
	}

	[Fact]
	public void UpgradeTextFollowsTheTurnPhase()
	{
		var mend = new Power { Name = "Mend", currentMiscUpgrade = 1 };
		var attack = new Power { Name = "Fireball" };
		var other = new Power { Name = "Mend", currentMiscUpgrade = 1 };
		var player = new Player { CurrentWeapon = new Weapon() };
		player.Stats.MiscPowers.Add(mend);
		player.Stats.AttackPowers.Add(attack);
		player.CurrentWeapon.CurrentActiveUpgrades.Add(new WeaponUpgrade { ToolTip = "Sharp" });
		player.CurrentWeapon.CurrentActiveUpgrades.Add(new WeaponUpgrade { ToolTip = "Heavy" });
		TurnManager.CurrentPlayer = player;
		// The first assertion still runs under MainMenu, so only Battle is missing and no upgrade
		// text appears.
		Application.loadedLevelName = "04Game";

		Assert.Equal("[b]Mend[/b]\nHeals an ally's wounds." + Stats, mend.GetToolTip());

		UIManager.CurrentState = UIManager.GameState.Battle;
		// The previous call cached Mend's text; without the reset the old text returns.
		mend.ResetGeneratedTooltip();
		Assert.Equal("[b]Mend[/b]\nHeals an ally's wounds.\n\n[F5D820]Heals 2 more, and costs no action.[-]" + Stats, mend.GetToolTip());
		// A power in AttackPowers gets each weapon upgrade's ToolTip, newline-separated, inside
		// the colour tag.
		Assert.Equal("[b]Fireball[/b]\nHurls a ball of fire that burns the target.\n\n[F5D820]\nSharp\n\nHeavy[-]" + Stats, attack.GetToolTip());
		// Same name and upgrade as mend but not in the player's lists, so no upgrade text: the
		// match is on the object, not the name.
		Assert.Equal("[b]Mend[/b]\nHeals an ally's wounds." + Stats, other.GetToolTip());
	}

	[Fact]
	public void TooltipIsCachedUntilReset()
	{
		var power = new Power { Name = "Fireball" };
		string first = power.GetToolTip();
		power.CoolDown = 5;
		// The changed cooldown doesn't show until the reset.
		Assert.Equal(first, power.GetToolTip());
		power.ResetGeneratedTooltip();
		Assert.Contains("冷却 = 5", power.GetToolTip());
	}

	[Fact]
	public void ModifiedRangeTakesTheActiveUpgradeElseRange()
	{
		// Upgrade 0 finds no entry, giving Range 2; upgrade 1 gives 4; upgrade 3 finds no entry,
		// giving 2; with RangeUpgrades null the result is still 2.
		var power = new Power { Range = 2, RangeUpgrades = new[] { new UpgradedRange { UpgradeNo = 1, NewRange = 4 } } };
		Assert.Equal(2, power.ModifiedRange);
		power.currentMiscUpgrade = 1;
		Assert.Equal(4, power.ModifiedRange);
		power.currentMiscUpgrade = 3;
		Assert.Equal(2, power.ModifiedRange);
		power.RangeUpgrades = null;
		Assert.Equal(2, power.ModifiedRange);
	}

	[Fact]
	public void UpgradeNumbersAreListedOnceOverTheWholeTree()
	{
		var power = new Power
		{
			Effects = new EffectBase[]
			{
				new DamageEffect
				{
					CriticalEffects = new EffectBase[] { new HealEffect { UpgradeOptions = new[] { new UpgradeOption { UpgradeNo = 3 } } } },
					HitEffects = new EffectBase[] { new IfUpgradeEffect { UpgradeNo = 2 } },
				},
				new IfHealthEffect
				{
					UpgradeOptions = new[] { new UpgradeOption { UpgradeNo = 1 }, new UpgradeOption { UpgradeNo = 2 } },
					Effects = new EffectBase[]
					{
						new PushEffect
						{
							UpgradeOptions = new[] { new UpgradeOption { UpgradeNo = 4 } },
							AfterMoveEffects = new EffectBase[] { new ApplyEffect { UpgradeOptions = new[] { new UpgradeOption { UpgradeNo = 5 } } } },
						},
					},
				},
				new IfConditionEffect { Effects = new EffectBase[] { new IfRaceEffect { Effects = new EffectBase[] { new IfUpgradeEffect { UpgradeNo = 6 } } } } },
			},
		};
		// Depth-first order: critical heal 3, hit IfUpgrade 2, IfHealth options 1 and 2 (the
		// repeated 2 dropped), push 4, its after-move apply 5, then the nested IfUpgrade 6.
		Assert.Equal(new[] { 3, 2, 1, 4, 5, 6 }, power.GetUpgradeNoList());
	}

	static string[] ShownFields(Power.PowerFXHolder holder)
	{
		// Unlike the example's printer, keeps only fields that carry InspectorShowIf with a true
		// condition, so unconditional fields never appear.
		return typeof(Power.PowerFXHolder).GetFields()
			.Where(f => f.GetCustomAttribute<InspectorShowIfAttribute>() is InspectorShowIfAttribute showIf
				&& (bool)typeof(Power.PowerFXHolder).GetProperty(showIf.ConditionalMemberName, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(holder))
			.Select(f => f.Name).ToArray();
	}

	[Fact]
	public void InspectorShowsFieldsWhoseConditionHolds()
	{
		var holder = new Power.PowerFXHolder { Target = Power.PowerFXTarget.Center };
		Assert.Empty(ShownFields(holder));
		holder.Target = Power.PowerFXTarget.TargetAllEnemies;
		Assert.Equal(new[] { "DoEffects", "ExcludeCenter" }, ShownFields(holder));
		holder.Target = Power.PowerFXTarget.TargetAllHexesExpeding;
		holder.SoundFX = new AudioClip();
		// Volume and DeleyPerExpendingHex appear only once the target is TargetAllHexesExpeding
		// and SoundFX is set.
		Assert.Equal(new[] { "Volume", "DoEffects", "ExcludeCenter", "DeleyPerExpendingHex" }, ShownFields(holder));
	}
}
