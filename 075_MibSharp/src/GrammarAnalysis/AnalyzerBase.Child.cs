/*
 * Routes each child-attachment callback from the Grammatica analyzer to a handler chosen by the
 * parent production's numeric id. The override of Child on the base Analyzer is one flat switch
 * over the consecutive ids 2001 through 2126. Each matching case makes exactly one call, passing
 * the same parent and child through unchanged, and then stops. Most ids reach a handler whose name
 * carries the id itself, while eight ids reach handlers with descriptive names. Ids outside that
 * range match no case, so the callback returns without doing anything.
 */
using Grammatica.Runtime;

namespace GrammarAnalysis
{
	internal abstract partial class AnalyzerBase : Analyzer
	{
		/// <summary>
		/// Grammatica's Analyzer invokes this on a production node as a child node is added to it,
		/// so it runs once per child. The parent arrives as node and the new subtree as child, and
		/// no state is kept in this method itself.
		/// </summary>
		public override void Child(Production node, Node child)
		{
			// Selection depends only on the parent's Id, never on the child's type or id, so a
			// handler receives every kind of child its production can hold and has to tell them
			// apart itself.
			switch (node.Id)
			{
				// Case labels follow the ids in ascending order, one per id with no gaps. Adding a
				// production to the grammar means adding a case with its id here; otherwise its
				// children are passed over silently.
				case 2001:
					// The parent and child are forwarded exactly as received, so a handler can
					// read both the production and the node just attached to it.
					ChildProduction2001(node, child);
					// The break after each call is required because C# does not let one non-empty
					// case fall into the next.
					break;
				case 2002:
					ChildProduction2002(node, child);
					break;
				case 2003:
					ChildProduction2003(node, child);
					break;
				case 2004:
					ChildProduction2004(node, child);
					break;
				case 2005:
					ChildProduction2005(node, child);
					break;
				case 2006:
					ChildProduction2006(node, child);
					break;
				case 2007:
					ChildProduction2007(node, child);
					break;
				case 2008:
					ChildProduction2008(node, child);
					break;
				case 2009:
					ChildProduction2009(node, child);
					break;
				case 2010:
					ChildProduction2010(node, child);
					break;
				case 2011:
					ChildProduction2011(node, child);
					break;
				case 2012:
					ChildProduction2012(node, child);
					break;
				case 2013:
					ChildProduction2013(node, child);
					break;
				case 2014:
					ChildProduction2014(node, child);
					break;
				case 2015:
					ChildProduction2015(node, child);
					break;
				case 2016:
					ChildProduction2016(node, child);
					break;
				case 2017:
					ChildProduction2017(node, child);
					break;
				case 2018:
					ChildProduction2018(node, child);
					break;
				case 2019:
					ChildProduction2019(node, child);
					break;
				case 2020:
					ChildProduction2020(node, child);
					break;
				case 2021:
					ChildProduction2021(node, child);
					break;
				case 2022:
					ChildProduction2022(node, child);
					break;
				case 2023:
					ChildProduction2023(node, child);
					break;
				case 2024:
					ChildProduction2024(node, child);
					break;
				case 2025:
					ChildProduction2025(node, child);
					break;
				case 2026:
					ChildProduction2026(node, child);
					break;
				case 2027:
					ChildProduction2027(node, child);
					break;
				case 2028:
					ChildProduction2028(node, child);
					break;
				case 2029:
					ChildProduction2029(node, child);
					break;
				case 2030:
					ChildProduction2030(node, child);
					break;
				case 2031:
					ChildProduction2031(node, child);
					break;
				case 2032:
					ChildProduction2032(node, child);
					break;
				case 2033:
					ChildProduction2033(node, child);
					break;
				case 2034:
					ChildProduction2034(node, child);
					break;
				case 2035:
					ChildProduction2035(node, child);
					break;
				case 2036:
					ChildProduction2036(node, child);
					break;
				case 2037:
					ChildProduction2037(node, child);
					break;
				case 2038:
					ChildProduction2038(node, child);
					break;
				case 2039:
					ChildProduction2039(node, child);
					break;
				case 2040:
					ChildProduction2040(node, child);
					break;
				case 2041:
					ChildProduction2041(node, child);
					break;
				case 2042:
					ChildProduction2042(node, child);
					break;
				case 2043:
					ChildProduction2043(node, child);
					break;
				case 2044:
					ChildProduction2044(node, child);
					break;
				case 2045:
					ChildProduction2045(node, child);
					break;
				case 2046:
					ChildProduction2046(node, child);
					break;
				case 2047:
					ChildProduction2047(node, child);
					break;
				case 2048:
					ChildProduction2048(node, child);
					break;
				case 2049:
					ChildProduction2049(node, child);
					break;
				case 2050:
					ChildProduction2050(node, child);
					break;
				case 2051:
					ChildProduction2051(node, child);
					break;
				case 2052:
					ChildProduction2052(node, child);
					break;
				case 2053:
					ChildProduction2053(node, child);
					break;
				case 2054:
					ChildProduction2054(node, child);
					break;
				case 2055:
					ChildProduction2055(node, child);
					break;
				case 2056:
					ChildProduction2056(node, child);
					break;
				case 2057:
					ChildProduction2057(node, child);
					break;
				case 2058:
					ChildProduction2058(node, child);
					break;
				case 2059:
					ChildProduction2059(node, child);
					break;
				case 2060:
					ChildProduction2060(node, child);
					break;
				case 2061:
					ChildProduction2061(node, child);
					break;
				case 2062:
					ChildProduction2062(node, child);
					break;
				case 2063:
					ChildProduction2063(node, child);
					break;
				case 2064:
					ChildProduction2064(node, child);
					break;
				case 2065:
					ChildProduction2065(node, child);
					break;
				case 2066:
					ChildProduction2066(node, child);
					break;
				case 2067:
					ChildProduction2067(node, child);
					break;
				case 2068:
					ChildProduction2068(node, child);
					break;
				case 2069:
					ChildProduction2069(node, child);
					break;
				case 2070:
					ChildProduction2070(node, child);
					break;
				case 2071:
					ChildProduction2071(node, child);
					break;
				case 2072:
					ChildProduction2072(node, child);
					break;
				case 2073:
					ChildProduction2073(node, child);
					break;
				case 2074:
					ChildProduction2074(node, child);
					break;
				case 2075:
					ChildProduction2075(node, child);
					break;
				case 2076:
					ChildProduction2076(node, child);
					break;
				case 2077:
					ChildProduction2077(node, child);
					break;
				case 2078:
					ChildProduction2078(node, child);
					break;
				case 2079:
					ChildProduction2079(node, child);
					break;
				case 2080:
					ChildProduction2080(node, child);
					break;
				case 2081:
					ChildProduction2081(node, child);
					break;
				case 2082:
					ChildProduction2082(node, child);
					break;
				case 2083:
					ChildProduction2083(node, child);
					break;
				case 2084:
					ChildProduction2084(node, child);
					break;
				case 2085:
					ChildProduction2085(node, child);
					break;
				case 2086:
					ChildProduction2086(node, child);
					break;
				case 2087:
					// Id 2087 breaks the numbered naming pattern: its children go to
					// ChildSnmpObjectTypeMacroType rather than to a ChildProduction2087 method, so
					// searching by id will not find its handler.
					ChildSnmpObjectTypeMacroType(node, child);
					break;
				case 2088:
					ChildProduction2088(node, child);
					break;
				case 2089:
					ChildProduction2089(node, child);
					break;
				case 2090:
					ChildProduction2090(node, child);
					break;
				case 2091:
					ChildProduction2091(node, child);
					break;
				case 2092:
					ChildProduction2092(node, child);
					break;
				case 2093:
					ChildProduction2093(node, child);
					break;
				case 2094:
					ChildProduction2094(node, child);
					break;
				case 2095:
					ChildProduction2095(node, child);
					break;
				case 2096:
					ChildProduction2096(node, child);
					break;
				case 2097:
					ChildProduction2097(node, child);
					break;
				case 2098:
					ChildProduction2098(node, child);
					break;
				case 2099:
					ChildProduction2099(node, child);
					break;
				case 2100:
					ChildProduction2100(node, child);
					break;
				case 2101:
					ChildProduction2101(node, child);
					break;
				case 2102:
					ChildProduction2102(node, child);
					break;
				case 2103:
					ChildProduction2103(node, child);
					break;
				case 2104:
					ChildProduction2104(node, child);
					break;
				case 2105:
					ChildProduction2105(node, child);
					break;
				case 2106:
					ChildProduction2106(node, child);
					break;
				case 2107:
					ChildProduction2107(node, child);
					break;
				case 2108:
					ChildProduction2108(node, child);
					break;
				case 2109:
					ChildProduction2109(node, child);
					break;
				case 2110:
					ChildProduction2110(node, child);
					break;
				case 2111:
					ChildProduction2111(node, child);
					break;
				case 2112:
					ChildProduction2112(node, child);
					break;
				case 2113:
					ChildProduction2113(node, child);
					break;
				case 2114:
					ChildProduction2114(node, child);
					break;
				case 2115:
					ChildProduction2115(node, child);
					break;
				case 2116:
					ChildProduction2116(node, child);
					break;
				case 2117:
					ChildProduction2117(node, child);
					break;
				case 2118:
					// From here on, ids 2118, 2119, 2120, 2122, 2124, 2125 and 2126 also use
					// descriptive handler names, while 2121 and 2123 keep the numbered pattern.
					// For example, a child of a production with Id 2119 goes to
					// ChildComplianceGroup.
					ChildSnmpCompliancePart(node, child);
					break;
				case 2119:
					ChildComplianceGroup(node, child);
					break;
				case 2120:
					ChildComplianceObject(node, child);
					break;
				case 2121:
					ChildProduction2121(node, child);
					break;
				case 2122:
					ChildSnmpProductReleasePart(node, child);
					break;
				case 2123:
					ChildProduction2123(node, child);
					break;
				case 2124:
					ChildSnmpVariationDetail(node, child);
					break;
				case 2125:
					ChildSnmpVariationPart(node, child);
					break;
				case 2126:
					// Id 2126 is the highest id handled. A node with Id 2127, or any id below
					// 2001, falls past every case because the switch has no default branch, and
					// Child returns with no handler called.
					ChildSnmpCreationDetail(node, child);
					break;
			}
		}
	}
}
