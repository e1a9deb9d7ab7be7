// Stand-in for the attributes of Full Inspector that Power.cs uses. The inspector itself is the
// host's part: here the example reads InspectorShowIf.
using System;

namespace FullInspector
{
	public class InspectorMarginAttribute : Attribute
	{
		public InspectorMarginAttribute(int margin)
		{
		}
	}

	public class InspectorTooltipAttribute : Attribute
	{
		public InspectorTooltipAttribute(string tooltip)
		{
		}
	}

	public class InspectorRangeAttribute : Attribute
	{
		public InspectorRangeAttribute(float min, float max)
		{
		}
	}

	public class InspectorDisabledAttribute : Attribute
	{
	}

	/// <summary>The field is shown only while the bool member named here is true.</summary>
	public class InspectorShowIfAttribute : Attribute
	{
		public string ConditionalMemberName;

		public InspectorShowIfAttribute(string conditionalMemberName)
		{
			ConditionalMemberName = conditionalMemberName;
		}
	}
}
