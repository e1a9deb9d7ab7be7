// The PowerTooltips sheet, baked into a class as Google2u does.
using System.Collections.Generic;

namespace Google2u
{
	public class PowerTooltipsRow
	{
		public string _PowerName;
		public string _English;

		public PowerTooltipsRow(string powerName, string english)
		{
			_PowerName = powerName;
			_English = english;
		}
	}

	public sealed class PowerTooltips
	{
		/// <summary>
		/// One shared instance whose private constructor fills Rows; in the tests, powers named
		/// Fireball or Mend match a row and any other name gets text generated from its effects.
		/// </summary>
		public static readonly PowerTooltips Instance = new PowerTooltips();

		public List<PowerTooltipsRow> Rows = new List<PowerTooltipsRow>();

		private PowerTooltips()
		{
			Rows.Add(new PowerTooltipsRow("Fireball", "Hurls a ball of fire that burns the target."));
			Rows.Add(new PowerTooltipsRow("Mend", "Heals an ally's wounds."));
		}
	}
}
