/*
 * Pads a scatter graph's axis range, rounds it out to whole numbers and picks a tick increment
 * scaled to the span, returning all three through ref parameters.
 */
using ConfigSuite;
using System;
using System.Data.Common;
using System.Linq;
using System.Runtime.Serialization;

namespace Graphics.Objects.ChartObjects
{
	public partial class GScatterGraph : GAbstractGraph
	{
		private void adaptAxisValuesScatterGraph(ref double? minV, ref double? maxV, ref double incValue, int nIncValues)
		{
			// ReSharper disable CompareOfFloatsByEqualityOperator
			minV = minV.GetValueOrDefault();
			// Null bounds become zero.
			maxV = maxV.GetValueOrDefault();
			// A span of at most one gets a unit added on each side, so a single point still has a
			// visible range.
			if (Math.Abs(maxV.Value - minV.Value) <= 1)
			{
				minV = minV - 1;
				maxV = maxV + 1;
			}

			minV = minV - (maxV - minV) * 0.05;
			// This uses the already lowered minV, so 2..4.5 becomes 1.875..4.63125, then 1..5
			// after rounding, giving increment 1.
			maxV = maxV + (maxV - minV) * 0.05;
			minV = Math.Floor(minV.Value);
			maxV = Math.Ceiling(maxV.Value);
			incValue = Math.Round((maxV.Value - minV.Value) / 4, 0);

			double? diff = maxV - minV;
			if (diff <= 5)
			{
				incValue = Math.Max(1, incValue);
				return;
			}

			if (diff <= 10)
			{
				incValue = Math.Max(2, Math.Round(((maxV + 2 - minV) / nIncValues).Value));
				return;
			}

			if (diff <= 20)
			{
				incValue = Math.Max(4, Math.Round(((maxV + 2 - minV) / nIncValues).Value));
				return;
			}

			if (incValue > 10)
			{
				if (incValue < 100)
				{
					// Moves the increment up to the next multiple of its magnitude, so 37 becomes
					// 40 and 250 becomes 300; increments of 10,000 or more stay unchanged.
					incValue = ((int)incValue / 10) * 10 + 10;
				}
				else if (incValue < 1_000)
				{
					incValue = ((int)incValue / 100) * 100 + 100;
				}
				else if (incValue < 10_000)
				{
					incValue = ((int)incValue / 1_000) * 1_000 + 1_000;
				}
			}

			// ReSharper restore CompareOfFloatsByEqualityOperator
		}

		protected override int getTypeIndex()
		{
			return 4;
		}
	}
}
