using ConfigSuite.ProjectSettings;
using Kernel.Tag;
using ServiceCommonTypes.Tags;
using Xunit;
using static Tests.TestProject;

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

		[Fact]
		public void ScriptTextAtNoonAndMidnightIsStoredAtThatHour()
		{
			NewProject();
			try
			{
				var property = new TagProperty();
				property.Init(EnumTagType.DateTime, 0);
				string date = new DateTime(2023, 12, 25).ToString(ProjectSettingsHandler.DateFormat, System.Globalization.CultureInfo.InvariantCulture);
				property.ValueScript = date + " 12:30:00 PM";
				Assert.Equal(new DateTime(2023, 12, 25, 12, 30, 0), property.ValueDateTime);
				property.ValueScript = date + " 12:30:00 AM";
				Assert.Equal(new DateTime(2023, 12, 25, 0, 30, 0), property.ValueDateTime);
			}
			finally
			{
				ProjectSettingsHandler.CloseProjectSettings(false);
			}
		}

		[Fact]
		public void CommUriFollowsANewCommAndKeepsItsOwnEditsInTheEditor()
		{
			var tag = (AbstractTag)TagFactory.CreateTag("String");
			Assert.Equal("None", tag.CommUri.Server);
			tag.Comm.Value = "Driver\tModbus\\Line1\tItem1";
			Assert.Equal("Modbus\\Line1", tag.CommUri.Group);
			Assert.Contains("Modbus\\Line1", tag.CSVParams);

			// As the driver editor moves a tag: the group is set on the URI, then written back to Comm.
			tag.CommUri.Group = "Modbus\\Device1\\Line1";
			tag.Comm.Value = tag.CommUri.Uri;
			Assert.Equal("Driver\tModbus\\Device1\\Line1\tItem1", tag.Comm.ValueString);
		}

		private static void SaveDataType(params string[] members)
		{
			TagManager dataType = TagManager.CreateManager("Pump", true);
			foreach (string member in members)
				dataType.Add(member, TagFactory.CreateTag("String"));
			dataType.Save(true);
		}

		[Fact]
		public void MemberMovedDownByANewMemberKeepsItsSettings()
		{
			NewProject();
			try
			{
				TagManager.Reset();
				SaveDataType("Speed");
				Assert.True(TagManager.CreateTag("Plant", "P1", "Pump"));
				var pump = (TagManager)TagManager.GetManager("Plant").Get("P1");
				((ITag)pump.Get("Speed")).Description.ValueString = "rpm";

				SaveDataType("Flow", "Speed");
				TagManager.OnUDTChanged("Pump", "Pump", null);
				pump = (TagManager)TagManager.GetManager("Plant").Get("P1");
				Assert.Equal("rpm", ((ITag)pump.Get("Speed")).Description.ValueString);
			}
			finally
			{
				TagManager.Reset();
				ProjectSettingsHandler.CloseProjectSettings(false);
			}
		}
	}
}
