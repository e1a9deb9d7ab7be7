/*
 * Describes one combat power: its targeting, range, cooldown, visual and sound effect entries, and
 * its tree of EffectBase objects. GetToolTip builds tooltip text once, caches it, and returns the
 * cached copy until ResetGeneratedTooltip clears it. The text comes from a PowerTooltips row
 * matched on Name, or is assembled by walking the effect tree through getEffectToolTip. The same
 * tree is walked by getMiscUpgradeNos to collect the upgrade numbers a power reacts to.
 * ModifiedRange and currentMiscUpgrade tie the selected upgrade to both the range and the tooltip
 * text.
 */
using UnityEngine;
using FullInspector;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using System.Linq;

public class Power
{


	public enum PowerFXTarget
	{

		Personal = 0,
		Target, 
		TargetAllHex,
		TargetAllHexesExpeding,
		TargetAllEnemies,
		TargetAllAllies,
		IfHit,
		IfMiss,
		Center,
	}


	/// <summary>
	/// One visual or sound entry in FxList; the private properties below are read by the
	/// InspectorShowIf attributes to decide which fields the inspector shows.
	/// </summary>
	public class PowerFXHolder 
	{
		public PowerFXHandle FXPref;
		public PowerFXTarget Target;
		public bool DontReverse;
		public bool Do180;

		public AudioClip SoundFX;

		[InspectorRange(0f, 1f),InspectorShowIf("HasSound")]
		public float Volume = 1f;

		public float DelayTime;

		[InspectorShowIf("showDoEffect")]
		public bool DoEffects = true;

		/// <summary>
		/// Only shown for the four area targets listed in isArea.
		/// </summary>
		[InspectorShowIf("isArea")]
		public bool ExcludeCenter;

		/// <summary>
		/// Only shown when Target is TargetAllHexesExpeding.
		/// </summary>
		[InspectorShowIf("IsExpending")]
		public float DeleyPerExpendingHex = 0.2f;

		private bool IsExpending{ get { return Target == PowerFXTarget.TargetAllHexesExpeding; } }

		private bool HasSound{get{ return SoundFX != null;}}

		/// <summary>
		/// DoEffects is hidden for Center and stays at its default of true.
		/// </summary>
		private bool showDoEffect{get{ return Target != PowerFXTarget.Center;}}

		private bool isArea{ get { return Target == PowerFXTarget.TargetAllAllies || Target == PowerFXTarget.TargetAllEnemies 
			|| Target == PowerFXTarget.TargetAllHex || Target == PowerFXTarget.TargetAllHexesExpeding; } }
	}
	public enum PowerFxCastType
	{
		Normal,
		AllHexes,
		AllHexesExpeding
	}


	[InspectorMargin(15)]

	public string ID;
	public string Name;
	[HideInInspector]
	public SpellType SpellType{ get; set; }

	[HideInInspector]
	public int AINumber{ get; set; }

	string generatedToolTip;

	[InspectorTooltip("'0' for use at will. '1' will close it for one round")]
	public int CoolDown;

	[InspectorTooltip("Choose target Enemy for melee and make the range 1")]
	public PowerTarget Target;

	[InspectorTooltip("Choose target Enemy for melee and make the range 1")]
	public int Range = 1;

	public UpgradedRange[] RangeUpgrades;

	/// <summary>
	/// Returns the NewRange of the first RangeUpgrades entry whose UpgradeNo equals
	/// currentMiscUpgrade. For example, with currentMiscUpgrade 2 and entries {1→3, 2→5} it returns
	/// 5; with currentMiscUpgrade 3 or 0 it returns Range.
	/// </summary>
	public int ModifiedRange
	{
		get
		{
			// Use base range if we are not upgraded
			if (currentMiscUpgrade == 0 || RangeUpgrades == null || RangeUpgrades.Length == 0)
			{
				return Range;
			}
			// Search through all upgrades that modify this power's range
			foreach (UpgradedRange ur in RangeUpgrades)
			{
				// If the upgrade is the one we have active, modify this power's range and break
				if (ur.UpgradeNo == currentMiscUpgrade)
				{
					return ur.NewRange;
				}
			}
			// Return the default range if no upgrades are present
			return Range;
		}
	}

	[InspectorTooltip("When choosing target it will not show caster as a possiblity")]
	public bool ExludeCasterHex;

	public bool BloodSplash = true;

	[InspectorTooltip("The Radious From Selected Hex")]
	public EffectRadious Radious;

	[InspectorTooltip("Spell effect list")]
	public List<PowerFXHolder> FxList;

	public bool EnemyShouldBackUp;

	[InspectorTooltip("Sound FX to start playing when casting")]
	public AudioClip SoundAtCast;
	[InspectorTooltip("Sound FX to start playing when spell is created")]
	public AudioClip SoundAtStep;

	[InspectorTooltip("Icon to show on GUI")]
	public Sprite PowerIcon;

	[InspectorTooltip("Trigger Name for effect animation. Ask Dorian")]
	public string TriggerName;

	public EffectBase[] Effects;

	/// <summary>
	/// An empty cached string counts as missing, so the text is rebuilt. The phase passed on only
	/// decides which upgrade section is appended. Outside the "04Game" battle state, and for powers
	/// in neither the attack nor the misc list, Movement is used, which adds no upgrade section.
	/// </summary>
	public string GetToolTip()
	{
		if (generatedToolTip == null || generatedToolTip.Length == 0)
		{
			if (Application.loadedLevelName == "04Game" && UIManager.CurrentState == UIManager.GameState.Battle)
			{
				if (TurnManager.CurrentPlayer.Stats.AttackPowers.Contains(this))
				{
					GenerateTooltip(TurnManager.TurnPhases.Attack);
				}
				else if (TurnManager.CurrentPlayer.Stats.MiscPowers.Contains(this))
				{
					GenerateTooltip(TurnManager.TurnPhases.Utility);
				}
				else
				{
					GenerateTooltip(TurnManager.TurnPhases.Movement);
				}
			}
			else
			{
				GenerateTooltip(TurnManager.TurnPhases.Movement);
			}
		}
		return generatedToolTip;
	}

	/// <summary>
	/// Zero means no upgrade is selected; ModifiedRange and the Utility tooltip section both check
	/// for it.
	/// </summary>
	public int currentMiscUpgrade { get; set; }

	/// <summary>
	/// Gets or sets a value indicating the number of upgrades this power has.
	/// </summary>
	/// <value>The number of misc upgrades.</value>
	[InspectorDisabled]
	public int NumberOfMiscUpgrades { get; set; }


	[HideInInspector]
	public ConditionManager conditions;

	/// <summary>
	/// Call after anything the text depends on changes, such as currentMiscUpgrade or the weapon's
	/// active upgrades; otherwise GetToolTip keeps returning the old text.
	/// </summary>
	public void ResetGeneratedTooltip()
	{
		generatedToolTip = null;
	}


	/// <summary>
	/// Overwrites generatedToolTip in full. A matching PowerTooltips row takes priority over the
	/// text built from Effects.
	/// </summary>
	private void GenerateTooltip(TurnManager.TurnPhases PowerPhase)
	{
		Google2u.PowerTooltipsRow generatedPower = Google2u.PowerTooltips.Instance.Rows.FirstOrDefault(x => x._PowerName == this.Name);
		if (generatedPower != null)
		{
			generatedToolTip = string.Format ("[b]{0}[/b]\n{1}", Name, generatedPower._English);
		}
		else 
		{
			Debug.LogWarning ("Using autogeneration tooltip for "+Name);
			generatedToolTip = string.Empty;
			// Each getEffectToolTip call appends to generatedToolTip, so it is set to empty first
			// rather than left null.
			foreach (var p in Effects) {
				getEffectToolTip (p);
			}
			// Each effect, nested ones included, ends in "; ". Trimming removes the last
			// separator, and every remaining ";" starts a new line. For example, "A; B; " becomes
			// "A;\n B".
			generatedToolTip = "[b]" + Name + "[/b]\n" + generatedToolTip.Trim(new[]{' ', ';'}).Replace(";", ";\n");
		}

		if (PowerPhase == TurnManager.TurnPhases.Utility)
		{
			// The localization key is built from the power name and the upgrade number, for
			// example "Upgrade_Fireball_2".
			if (currentMiscUpgrade != 0)
				generatedToolTip += "\n\n[F5D820]" + Localization.Get("Upgrade_" + Name + "_" + currentMiscUpgrade) + "[-]";
		}
		else if (PowerPhase == TurnManager.TurnPhases.Attack)
		{
			if (TurnManager.CurrentPlayer.CurrentWeapon != null &&
			    TurnManager.CurrentPlayer.CurrentWeapon.CurrentActiveUpgrades != null &&
			    TurnManager.CurrentPlayer.CurrentWeapon.CurrentActiveUpgrades.Count > 0)
			{
				generatedToolTip += "\n\n[F5D820]";
				// Each upgrade tooltip is preceded by "\n", and one extra "\n" goes between
				// entries. Two upgrades A and B therefore give "\n\nA\n\nB" inside the markers.
				for (int i = 0; i < TurnManager.CurrentPlayer.CurrentWeapon.CurrentActiveUpgrades.Count; i++)
				{
					var up = TurnManager.CurrentPlayer.CurrentWeapon.CurrentActiveUpgrades[i];
					generatedToolTip += string.Format("\n{0}", up.ToolTip);
					if(i+1 != TurnManager.CurrentPlayer.CurrentWeapon.CurrentActiveUpgrades.Count)
						generatedToolTip += "\n";
				}

				generatedToolTip += "[-]";
			}
		}
		// Uses ModifiedRange, so the range shown follows the selected upgrade.
		generatedToolTip +=string.Format( "\n\n冷却 = {0}, 目标 = {1},\n范围 = {2}, 半径 = {3}",
			CoolDown, Target.ToString(),ModifiedRange, Radious.ToString());
	}

	/// <summary>
	/// Appends text for p and recurses into its child effects, passing p as sender. A target prefix
	/// is written for self-targeting effects, and for others only at the top level or when the
	/// alliance differs from the parent's, so nested effects on the same side do not repeat it.
	/// </summary>
	void getEffectToolTip(EffectBase p, EffectBase sender = null)
	{
		if (p.ToSelf)
			generatedToolTip += "对自己";
		else if (sender == null || sender.Allience != p.Allience)
		{
			if (p.Allience == PowerAllience.Ally)
				generatedToolTip += "对盟友";
			else if (p.Allience == PowerAllience.Enemy)
				generatedToolTip += "对敌人";
		}
		// Branches are exclusive by type. The movement and cast-chance blocks after the chain are
		// checked separately, so one effect can add text from several blocks.
		if (p is DamageEffect)
		{
			var dam = p as DamageEffect;
			generatedToolTip += string.Format("造成 {0} 伤害", dam.Amonth);
			if (dam.CriticalEffects.Length > 0)
			{
				generatedToolTip += ",\n造成暴击后，";
				foreach (var pp in dam.CriticalEffects)
				{
					getEffectToolTip(pp,p);
				}
				// Closes the critical list so the hit list that follows goes on its own line after
				// formatting.
				generatedToolTip+="; ";
			}
			if (dam.HitEffects.Length > 0)
			{
				generatedToolTip += ",\n命中后，";
				foreach (var pp in dam.HitEffects)
				{
					getEffectToolTip(pp,p);
				}
			}
		}
		else if (p is IfConditionEffect)
		{
			generatedToolTip += "目标有" + (p as IfConditionEffect).Prerequisite + "则\n";
			foreach (var pp in (p as IfConditionEffect).Effects)
			{
				getEffectToolTip(pp,p);
			}
		}
		else if (p is IfRaceEffect)
		{
			var race = p as IfRaceEffect;
			generatedToolTip += "若目标为" + race.RaceToHit.ToStringFast() + "则\n";
			foreach (var pp in race.Effects)
			{
				getEffectToolTip(pp,p);
			}
		}
		else if (p is IfHealthEffect)
		{
			var health = p as IfHealthEffect;
			generatedToolTip += string.Format("若目标生命值{0} {1}，则\n", health.Type, health.Percentage);
			foreach (var pp in health.Effects)
			{
				getEffectToolTip(pp,p);
			}
		}
		else if (p is HealEffect)
		{
			var heal = p as HealEffect;
			generatedToolTip += string.Format("恢复 {0} 点生命值", heal.Amonth);
		}
		else if (p is ApplyEffect)
		{
			var apply = p as ApplyEffect;
			generatedToolTip += string.Format("施加 {1} 层{0} ", apply.ConditionType, apply.StackCount);
		}
		else if (p is RemoveEffect)
		{
			var remove = p as RemoveEffect;
			generatedToolTip += string.Format("移除{0}", remove.ConditionType);
		}
		else if (p is RemoveRandomEffect)
		{
			var remove = p as RemoveRandomEffect;
			// "S" is appended whenever Amonth is not 1.
			generatedToolTip += string.Format("移除{0} {1}", remove.Amonth, (remove.IsBuff ? "项BUFF" : "项DEBUFF") + (remove.Amonth == 1 ? string.Empty:"S"));
		}
		else if (p is TransferRandomEffect)
		{
			var transfer = p as TransferRandomEffect;
			generatedToolTip += string.Format("转移{0} {1}到目标", transfer.Amonth, (transfer.IsBuff ? "项BUFF" : "项DEBUFF") + (transfer.Amonth == 1 ? string.Empty:"S"));
		}
		else if (p is PushEffect)
		{
			var push = p as PushEffect;
			generatedToolTip += "击退目标" + push.Amonth + "格";
		}
		else if (p is PullEffect)
		{
			var pull = p as PullEffect;
			generatedToolTip += "拉扯目标" + pull.Amonth + "格";
		}
		else if (p is SwapEffect)
		{
			generatedToolTip += "与目标交换位置";
		}
		else if (p is LeapEffect)
		{
			generatedToolTip += "跳至目标区格";
		}
		else if (p is TeleportEffect)
		{
			generatedToolTip += "传送至目标格子";
		}
		else if (p is ChargeEffect)
		{
			generatedToolTip += "冲锋至目标方向";
		}
		else if (p is AfterBurnerEffect)
		{
			generatedToolTip += "移动至目标区格的同时，对每个区格施加：";
		}
		// After-move effects are described inline. AfterBurner skips the comma because its own
		// text already leads into the list.
		if (p is MovementEffectBase)
		{
			var movement = p as MovementEffectBase;
			if (movement.AfterMoveEffects.Length > 0)
			{
				if (!(p is AfterBurnerEffect))
				{
					generatedToolTip += "，";
				}
				foreach (var pp in movement.AfterMoveEffects)
				{
					getEffectToolTip(pp,p);
				}
			}

		}
		if (p is EffectBaseWithCastChance)
		{
			var effect = p as EffectBaseWithCastChance;
			var percentage = effect.CastChance;
			// A cast chance of 100 is treated as certain and adds no text.
			if (percentage != 100)
			{
				generatedToolTip += string.Format("，%{0}几率", percentage);
			}
		}
		// Separator that GenerateTooltip later turns into a line break; nested calls add their
		// own, so children get separate lines.
		generatedToolTip += "; ";
	}

	/// <summary>
	/// Returns distinct upgrade numbers in the order they are first found during a depth-first walk
	/// of Effects.
	/// </summary>
	public List<int> GetUpgradeNoList()
	{
		List<int> upgradeList = new List<int>();
		foreach (var p in Effects)
		{
			getMiscUpgradeNos(p, upgradeList);
		}
		return upgradeList;
	}

	/// <summary>
	/// Uses an else-if chain, so an effect that matches an earlier branch never reaches the
	/// EffectBaseWithCastChance branch and its UpgradeOptions are not read there. Only the movement
	/// check at the end runs on its own.
	/// </summary>
	private void getMiscUpgradeNos(EffectBase p, List<int> upgradeList)
	{
		if (p is DamageEffect)
		{
			var dam = p as DamageEffect;
			if (dam.CriticalEffects.Length > 0)
			{
				foreach (var pp in dam.CriticalEffects)
				{
					getMiscUpgradeNos(pp, upgradeList);
				}
			}
			if (dam.HitEffects.Length > 0)
			{
				foreach (var pp in dam.HitEffects)
				{
					getMiscUpgradeNos(pp, upgradeList);
				}
			}
		}
		else if (p is IfConditionEffect)
		{
			foreach (var pp in (p as IfConditionEffect).Effects)
			{
				getMiscUpgradeNos(pp, upgradeList);
			}
		}
		else if (p is IfHealthEffect)
		{
			var health = p as IfHealthEffect;
			if (health.UpgradeOptions != null)
			{
				foreach (var option in health.UpgradeOptions)
				{
					// The Contains check keeps the list free of duplicates when several effects
					// share an upgrade number.
					if (!upgradeList.Contains(option.UpgradeNo))
					{
						upgradeList.Add(option.UpgradeNo);
					}
				}
			}
			foreach (var pp in health.Effects)
			{
				getMiscUpgradeNos(pp, upgradeList);
			}
		}
		else if (p is IfUpgradeEffect)
		{
			var upgrade = p as IfUpgradeEffect;
			if (!upgradeList.Contains(upgrade.UpgradeNo))
			{
				upgradeList.Add(upgrade.UpgradeNo);
			}
			foreach (var pp in upgrade.Effects)
			{
				getMiscUpgradeNos(pp, upgradeList);
			}
		}
		else if (p is IfRaceEffect)
		{
			foreach (var pp in (p as IfRaceEffect).Effects)
			{
				getMiscUpgradeNos(pp, upgradeList);
			}
		}
		else if (p is EffectBaseWithCastChance)
		{
			var effect = p as EffectBaseWithCastChance;
			if (effect.UpgradeOptions != null)
			{
				foreach (var option in effect.UpgradeOptions)
				{
					if (!upgradeList.Contains(option.UpgradeNo))
					{
						upgradeList.Add(option.UpgradeNo);
					}
				}
			}
		}

		// Kept outside the chain so after-move effects are walked whatever branch matched above.
		if (p is MovementEffectBase)
		{
			var movement = p as MovementEffectBase;
			if (movement.AfterMoveEffects.Length > 0)
			{
				foreach (var pp in movement.AfterMoveEffects)
				{
					getMiscUpgradeNos(pp, upgradeList);
				}
			}
		}
	}
}
