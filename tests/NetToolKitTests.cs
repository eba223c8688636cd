using System.Drawing;
using NetToolKit;
using Xunit;

namespace Tests
{
	public class NetToolKitTests
	{
		[Fact]
		public void HexColorsRoundTripAndBlend()
		{
			Color orange = NetColor.HexToColor("#FF8000");
			Assert.Equal(Color.FromArgb(255, 128, 0), orange);
			Assert.Equal("#FF8000", NetColor.GetHexString(orange));
			Assert.Equal(Color.White, NetColor.HexToColor("FF8000"));
			Assert.Equal(Color.FromArgb(127, 64, 0), NetColor.GetInterpolatedColor(Color.Black, orange, 500));
			Assert.Equal(orange, NetColor.GetInterpolatedColor(Color.Black, orange, 1000));
		}
	}
}
