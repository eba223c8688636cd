using ServiceCommonTypes.Tags;
using Xunit;

namespace Tests
{
	public class TagKeyTests
	{
		[Fact]
		public void KeyDropsManagerAndSpacesAndReadsIndex()
		{
			var key = new TagKey("MGR\\Pump 1;3");
			Assert.Equal("PUMP1", key.Name);
			Assert.Equal(3, key.PropertyIndex);
			Assert.Equal(new TagKey("pump1", 3), key);
			Assert.NotEqual(new TagKey("PUMP1", 0), key);
		}
	}
}
