// Does the host's (Unity's) part: the designer's assets, the scene, the turn loop's state and the
// inspector's InspectorShowIf. It adds no logic of the game.
using System;
using System.Linq;
using System.Reflection;
using FullInspector;
using UnityEngine;

class Program
{
	/// <summary>
	/// Sets up the same static context the tests use and prints Mend once before that setup and
	/// once after it, so the two tooltip forms can be compared; Cleave has no sheet row, so its
	/// tooltip is built from its effects.
	/// </summary>
	static void Main()
	{
		var fireball = new Power { Name = "Fireball", CoolDown = 1, Range = 4, Radious = EffectRadious.One };
		// Upgrade 1 on a Mend in the player's MiscPowers is what the tests pair with the extra
		// in-battle upgrade text.
		var mend = new Power { Name = "Mend", Target = PowerTarget.Ally, Range = 2, currentMiscUpgrade = 1 };
		var cleave = new Power
		{
			Name = "Cleave",
			RangeUpgrades = new[] { new UpgradedRange { UpgradeNo = 2, NewRange = 2 } },
			Effects = new EffectBase[]
			{
				new DamageEffect
				{
					Amonth = 4,
					CriticalEffects = new EffectBase[] { new ApplyEffect { ConditionType = ConditionType.Burn, StackCount = 1 } },
					HitEffects = new EffectBase[] { new RemoveRandomEffect { Amonth = 1, IsBuff = true, CastChance = 50 } },
				},
				new PushEffect
				{
					Amonth = 1,
					UpgradeOptions = new[] { new UpgradeOption { UpgradeNo = 2 } },
					AfterMoveEffects = new EffectBase[] { new DamageEffect { Amonth = 1 } },
				},
				new IfHealthEffect
				{
					Type = HealthComparison.Below,
					Percentage = 30,
					UpgradeOptions = new[] { new UpgradeOption { UpgradeNo = 3 } },
					Effects = new EffectBase[] { new HealEffect { ToSelf = true, Amonth = 2 } },
				},
			},
		};

		Console.WriteLine("Outside battle:\n" + mend.GetToolTip());

		// Scene 04Game, Battle state and a current player holding the power are the three
		// conditions the tests set for upgrade text to appear.
		Application.loadedLevelName = "04Game";
		UIManager.CurrentState = UIManager.GameState.Battle;
		var player = new Player { CurrentWeapon = new Weapon() };
		player.Stats.AttackPowers.Add(cleave);
		player.Stats.MiscPowers.Add(mend);
		player.CurrentWeapon.CurrentActiveUpgrades.Add(new WeaponUpgrade { ToolTip = "Serrated edge: +1 damage" });
		player.CurrentWeapon.CurrentActiveUpgrades.Add(new WeaponUpgrade { ToolTip = "Heavy pommel: stuns on a critical" });
		TurnManager.CurrentPlayer = player;
		// Mend's tooltip was cached by the first call; without this reset the loop would print the
		// pre-battle text again, while Fireball and Cleave have not been asked yet.
		mend.ResetGeneratedTooltip();

		Console.WriteLine("\nIn battle:");
		foreach (var power in new[] { fireball, mend, cleave })
		{
			Console.WriteLine(power.GetToolTip() + "\n");
		}

		// RangeUpgrades lists only upgrade 2, so upgrade 2 gives range 2 and upgrade 3 falls back
		// to Range.
		cleave.currentMiscUpgrade = 2;
		Console.WriteLine("Cleave's range at upgrade 2: " + cleave.ModifiedRange);
		cleave.currentMiscUpgrade = 3;
		Console.WriteLine("Cleave's range at upgrade 3: " + cleave.ModifiedRange);
		Console.WriteLine("Cleave's upgrade numbers: " + string.Join(", ", cleave.GetUpgradeNoList()));

		var holder = new Power.PowerFXHolder();
		PrintShownFields(holder);
		holder.Target = Power.PowerFXTarget.TargetAllHexesExpeding;
		holder.SoundFX = new AudioClip();
		PrintShownFields(holder);
	}

	static void PrintShownFields(Power.PowerFXHolder holder)
	{
		var shown = typeof(Power.PowerFXHolder).GetFields().Where(field =>
		{
			var showIf = field.GetCustomAttribute<InspectorShowIfAttribute>();
			// Fields without InspectorShowIf are always kept; a conditional one needs its named
			// non-public instance bool property to be true, and a name that matches no such
			// property makes GetProperty return null and the call throw.
			return showIf == null || (bool)typeof(Power.PowerFXHolder)
				.GetProperty(showIf.ConditionalMemberName, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(holder);
		});
		Console.WriteLine("\nInspector, Target " + holder.Target + ", sound " + (holder.SoundFX != null) + ": "
			+ string.Join(", ", shown.Select(field => field.Name)));
	}
}
