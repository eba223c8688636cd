using System.IO;
using MibSharp;
using MibSharp.Type;
using MibSharp.Value;
using Xunit;

namespace Tests
{
	public class MibSharpTests
	{
		[Fact]
		public void LoaderReadsObjectsAndOidsOfAMibAndItsImport()
		{
			string dir = Path.Combine(Path.GetTempPath(), "mibsharp-" + Path.GetRandomFileName());
			Directory.CreateDirectory(dir);
			File.WriteAllText(Path.Combine(dir, "ACME-ROOT-MIB.mib"),
				"ACME-ROOT-MIB DEFINITIONS ::= BEGIN\n" +
				"IMPORTS enterprises FROM SNMPv2-SMI;\n" +
				"acme OBJECT IDENTIFIER ::= { enterprises 99999 }\n" +
				"END\n");
			string file = Path.Combine(dir, "ACME-PUMP-MIB.mib");
			File.WriteAllText(file,
				"ACME-PUMP-MIB DEFINITIONS ::= BEGIN\n" +
				"IMPORTS\n" +
				"    MODULE-IDENTITY, OBJECT-TYPE, Integer32 FROM SNMPv2-SMI\n" +
				"    DisplayString FROM SNMPv2-TC\n" +
				"    acme FROM ACME-ROOT-MIB;\n" +
				"-- pumps of the plant\n" +
				"pumpMib MODULE-IDENTITY\n" +
				"    LAST-UPDATED \"202401010000Z\" ORGANIZATION \"Acme\" CONTACT-INFO \"-\"\n" +
				"    DESCRIPTION \"Pumps.\"\n" +
				"    ::= { acme 1 }\n" +
				"pumpSpeed OBJECT-TYPE\n" +
				"    SYNTAX      Integer32 (0..3000)\n" +
				"    UNITS       \"rpm\"\n" +
				"    MAX-ACCESS  read-write\n" +
				"    STATUS      current\n" +
				"    DESCRIPTION \"Speed of the \"\"main\"\" pump.\"\n" +
				"    DEFVAL      { 0 }\n" +
				"    ::= { pumpObjects 2 }\n" +
				"pumpState OBJECT-TYPE\n" +
				"    SYNTAX INTEGER { stopped(1), running(2) }\n" +
				"    MAX-ACCESS read-only STATUS current DESCRIPTION \"State.\"\n" +
				"    ::= { pumpObjects 3 }\n" +
				"pumpObjects OBJECT IDENTIFIER ::= { pumpMib 1 }\n" +
				"END\n");

			var loader = new MibLoader();
			MibModule module = loader.Load(file);

			Assert.True(loader.Log.ErrorCount == 0, loader.Log.ToString());
			Assert.Equal("ACME-PUMP-MIB", module.Name);
			Assert.Equal(new[] { "pumpMib", "pumpSpeed", "pumpState", "pumpObjects" }, module.Symbols.Select(s => s.Name));
			Assert.Equal("1.3.6.1.4.1.99999.1", module.FindSymbol("pumpMib", false).Value.ToString());
			Assert.Equal("1.3.6.1.4.1.99999.1.1.2", module.FindSymbol("pumpSpeed", false).Value.ToString());
			var speed = (SnmpObjectType)module.FindSymbol("pumpSpeed", false).Type;
			Assert.Equal("Integer32", speed.Syntax.Name);
			Assert.Equal("Speed of the \"main\" pump.", speed.Description);
			Assert.Equal("INTEGER", ((SnmpObjectType)module.FindSymbol("pumpState", false).Type).Syntax.Name);
			Assert.NotNull(module.FindSymbol("acme", true));

			// One tree from iso down to the objects, each node named by the symbol that assigns it.
			ObjectIdentifierValue iso = Assert.Single(loader.Roots);
			Assert.Equal("iso", iso.Name);
			var objects = (ObjectIdentifierValue)module.FindSymbol("pumpObjects", false).Value;
			Assert.Equal(new[] { "pumpSpeed", "pumpState" }, objects.Children.Select(c => c.Name));
			Assert.Equal("enterprises", objects.Parent.Parent.Parent.Name);
			Directory.Delete(dir, true);
		}
	}
}
