/*
 * Sends each parse-tree node the Grammatica analyzer enters to one handler, chosen by comparing
 * the node's numeric Id with fixed integer cases. Ids 1001 through 1105 are cast to
 * Grammatica.Runtime.Token before the handler call. Ids 2001 through 2126 are cast to
 * Grammatica.Runtime.Production. Most handlers carry their id in the name, but a few production
 * ids go to handlers with descriptive names. An id outside both ranges matches no case, and the
 * base Enter is never called here, so such a node gets no entry handling from this method.
 */
namespace GrammarAnalysis;

abstract partial class AnalyzerBase : Grammatica.Runtime.Analyzer
{
  /// <summary>
  /// Grammatica's Analyzer calls this hook when it starts visiting a node, before that node's
  /// children are visited and before the matching Exit call. The switch is the whole body, and
  /// every case ends in a break, so entering a node runs at most one handler. A new node kind needs
  /// its own case with the right cast. Without one, its nodes are passed over with no error.
  /// </summary>
  public override void Enter(Grammatica.Runtime.Node node)
  {
    // The dispatch uses only node.Id, never the node's runtime type. The cast in each case is what
    // ties an id to a node type. The cases form two unbroken runs, 1001–1105 and 2001–2126, and no
    // case covers the gap between them. For example, Id 1500 or Id 2127 matches no case, so
    // control leaves the switch and the method returns without calling anything.
    switch (node.Id)
    {
      // The token cases start here. Each one uses an explicit reference cast to Token. If a node
      // with an id in 1001–1105 were not a Token at runtime, the cast would throw
      // InvalidCastException and the handler would not run. So every node the parser gives an id
      // in this range must really be a Token.
      case 1001:
        // Worked trace: a node with Id 1001 matches this case. It is cast to Token and passed to
        // EnterToken1001, and the break that follows leaves the switch. No later case is checked,
        // so no other handler sees this node during this Enter call.
        EnterToken1001((Grammatica.Runtime.Token)node);
        // Every case section needs its break. C# does not let control fall from one non-empty case
        // section into the next, so removing a break would stop the code from compiling rather
        // than let two handlers run for one node.
        break;
      case 1002:
        EnterToken1002((Grammatica.Runtime.Token)node);
        break;
      case 1003:
        EnterToken1003((Grammatica.Runtime.Token)node);
        break;
      case 1004:
        EnterToken1004((Grammatica.Runtime.Token)node);
        break;
      case 1005:
        EnterToken1005((Grammatica.Runtime.Token)node);
        break;
      case 1006:
        EnterToken1006((Grammatica.Runtime.Token)node);
        break;
      case 1007:
        EnterToken1007((Grammatica.Runtime.Token)node);
        break;
      case 1008:
        EnterToken1008((Grammatica.Runtime.Token)node);
        break;
      case 1009:
        EnterToken1009((Grammatica.Runtime.Token)node);
        break;
      case 1010:
        EnterToken1010((Grammatica.Runtime.Token)node);
        break;
      case 1011:
        EnterToken1011((Grammatica.Runtime.Token)node);
        break;
      case 1012:
        EnterToken1012((Grammatica.Runtime.Token)node);
        break;
      case 1013:
        EnterToken1013((Grammatica.Runtime.Token)node);
        break;
      case 1014:
        EnterToken1014((Grammatica.Runtime.Token)node);
        break;
      case 1015:
        EnterToken1015((Grammatica.Runtime.Token)node);
        break;
      case 1016:
        EnterToken1016((Grammatica.Runtime.Token)node);
        break;
      case 1017:
        EnterToken1017((Grammatica.Runtime.Token)node);
        break;
      case 1018:
        EnterToken1018((Grammatica.Runtime.Token)node);
        break;
      case 1019:
        EnterToken1019((Grammatica.Runtime.Token)node);
        break;
      case 1020:
        EnterToken1020((Grammatica.Runtime.Token)node);
        break;
      case 1021:
        EnterToken1021((Grammatica.Runtime.Token)node);
        break;
      case 1022:
        EnterToken1022((Grammatica.Runtime.Token)node);
        break;
      case 1023:
        EnterToken1023((Grammatica.Runtime.Token)node);
        break;
      case 1024:
        EnterToken1024((Grammatica.Runtime.Token)node);
        break;
      case 1025:
        EnterToken1025((Grammatica.Runtime.Token)node);
        break;
      case 1026:
        EnterToken1026((Grammatica.Runtime.Token)node);
        break;
      case 1027:
        EnterToken1027((Grammatica.Runtime.Token)node);
        break;
      case 1028:
        EnterToken1028((Grammatica.Runtime.Token)node);
        break;
      case 1029:
        EnterToken1029((Grammatica.Runtime.Token)node);
        break;
      case 1030:
        EnterToken1030((Grammatica.Runtime.Token)node);
        break;
      case 1031:
        EnterToken1031((Grammatica.Runtime.Token)node);
        break;
      case 1032:
        EnterToken1032((Grammatica.Runtime.Token)node);
        break;
      case 1033:
        EnterToken1033((Grammatica.Runtime.Token)node);
        break;
      case 1034:
        EnterToken1034((Grammatica.Runtime.Token)node);
        break;
      case 1035:
        EnterToken1035((Grammatica.Runtime.Token)node);
        break;
      case 1036:
        EnterToken1036((Grammatica.Runtime.Token)node);
        break;
      case 1037:
        EnterToken1037((Grammatica.Runtime.Token)node);
        break;
      case 1038:
        EnterToken1038((Grammatica.Runtime.Token)node);
        break;
      case 1039:
        EnterToken1039((Grammatica.Runtime.Token)node);
        break;
      case 1040:
        EnterToken1040((Grammatica.Runtime.Token)node);
        break;
      case 1041:
        EnterToken1041((Grammatica.Runtime.Token)node);
        break;
      case 1042:
        EnterToken1042((Grammatica.Runtime.Token)node);
        break;
      case 1043:
        EnterToken1043((Grammatica.Runtime.Token)node);
        break;
      case 1044:
        EnterToken1044((Grammatica.Runtime.Token)node);
        break;
      case 1045:
        EnterToken1045((Grammatica.Runtime.Token)node);
        break;
      case 1046:
        EnterToken1046((Grammatica.Runtime.Token)node);
        break;
      case 1047:
        EnterToken1047((Grammatica.Runtime.Token)node);
        break;
      case 1048:
        EnterToken1048((Grammatica.Runtime.Token)node);
        break;
      case 1049:
        EnterToken1049((Grammatica.Runtime.Token)node);
        break;
      case 1050:
        EnterToken1050((Grammatica.Runtime.Token)node);
        break;
      case 1051:
        EnterToken1051((Grammatica.Runtime.Token)node);
        break;
      case 1052:
        EnterToken1052((Grammatica.Runtime.Token)node);
        break;
      case 1053:
        EnterToken1053((Grammatica.Runtime.Token)node);
        break;
      case 1054:
        // Every token case follows one naming pattern: the handler is EnterToken followed by the
        // same digits as the case label. Here, 1054 calls EnterToken1054. A case can be checked
        // just by comparing the two numbers. If a label and a handler name ever disagree in this
        // run, that node goes to another id's handler with no warning, because all of these
        // handlers take the same Token type.
        EnterToken1054((Grammatica.Runtime.Token)node);
        break;
      case 1055:
        EnterToken1055((Grammatica.Runtime.Token)node);
        break;
      case 1056:
        EnterToken1056((Grammatica.Runtime.Token)node);
        break;
      case 1057:
        EnterToken1057((Grammatica.Runtime.Token)node);
        break;
      case 1058:
        EnterToken1058((Grammatica.Runtime.Token)node);
        break;
      case 1059:
        EnterToken1059((Grammatica.Runtime.Token)node);
        break;
      case 1060:
        EnterToken1060((Grammatica.Runtime.Token)node);
        break;
      case 1061:
        EnterToken1061((Grammatica.Runtime.Token)node);
        break;
      case 1062:
        EnterToken1062((Grammatica.Runtime.Token)node);
        break;
      case 1063:
        EnterToken1063((Grammatica.Runtime.Token)node);
        break;
      case 1064:
        EnterToken1064((Grammatica.Runtime.Token)node);
        break;
      case 1065:
        EnterToken1065((Grammatica.Runtime.Token)node);
        break;
      case 1066:
        EnterToken1066((Grammatica.Runtime.Token)node);
        break;
      case 1067:
        EnterToken1067((Grammatica.Runtime.Token)node);
        break;
      case 1068:
        EnterToken1068((Grammatica.Runtime.Token)node);
        break;
      case 1069:
        EnterToken1069((Grammatica.Runtime.Token)node);
        break;
      case 1070:
        EnterToken1070((Grammatica.Runtime.Token)node);
        break;
      case 1071:
        EnterToken1071((Grammatica.Runtime.Token)node);
        break;
      case 1072:
        EnterToken1072((Grammatica.Runtime.Token)node);
        break;
      case 1073:
        EnterToken1073((Grammatica.Runtime.Token)node);
        break;
      case 1074:
        EnterToken1074((Grammatica.Runtime.Token)node);
        break;
      case 1075:
        EnterToken1075((Grammatica.Runtime.Token)node);
        break;
      case 1076:
        EnterToken1076((Grammatica.Runtime.Token)node);
        break;
      case 1077:
        EnterToken1077((Grammatica.Runtime.Token)node);
        break;
      case 1078:
        EnterToken1078((Grammatica.Runtime.Token)node);
        break;
      case 1079:
        EnterToken1079((Grammatica.Runtime.Token)node);
        break;
      case 1080:
        EnterToken1080((Grammatica.Runtime.Token)node);
        break;
      case 1081:
        EnterToken1081((Grammatica.Runtime.Token)node);
        break;
      case 1082:
        EnterToken1082((Grammatica.Runtime.Token)node);
        break;
      case 1083:
        EnterToken1083((Grammatica.Runtime.Token)node);
        break;
      case 1084:
        EnterToken1084((Grammatica.Runtime.Token)node);
        break;
      case 1085:
        EnterToken1085((Grammatica.Runtime.Token)node);
        break;
      case 1086:
        EnterToken1086((Grammatica.Runtime.Token)node);
        break;
      case 1087:
        EnterToken1087((Grammatica.Runtime.Token)node);
        break;
      case 1088:
        EnterToken1088((Grammatica.Runtime.Token)node);
        break;
      case 1089:
        EnterToken1089((Grammatica.Runtime.Token)node);
        break;
      case 1090:
        EnterToken1090((Grammatica.Runtime.Token)node);
        break;
      case 1091:
        EnterToken1091((Grammatica.Runtime.Token)node);
        break;
      case 1092:
        EnterToken1092((Grammatica.Runtime.Token)node);
        break;
      case 1093:
        EnterToken1093((Grammatica.Runtime.Token)node);
        break;
      case 1094:
        EnterToken1094((Grammatica.Runtime.Token)node);
        break;
      case 1095:
        EnterToken1095((Grammatica.Runtime.Token)node);
        break;
      case 1096:
        EnterToken1096((Grammatica.Runtime.Token)node);
        break;
      case 1097:
        EnterToken1097((Grammatica.Runtime.Token)node);
        break;
      case 1098:
        EnterToken1098((Grammatica.Runtime.Token)node);
        break;
      case 1099:
        EnterToken1099((Grammatica.Runtime.Token)node);
        break;
      case 1100:
        EnterToken1100((Grammatica.Runtime.Token)node);
        break;
      case 1101:
        EnterToken1101((Grammatica.Runtime.Token)node);
        break;
      case 1102:
        EnterToken1102((Grammatica.Runtime.Token)node);
        break;
      case 1103:
        EnterToken1103((Grammatica.Runtime.Token)node);
        break;
      case 1104:
        EnterToken1104((Grammatica.Runtime.Token)node);
        break;
      // 1105 is the highest token id dispatched. A node with Id 1106, or any other id between 1106
      // and 2000, matches no case. It gets no entry handling here even if the parser marks it as a
      // token. Adding a token id above 1105 needs a new case in this run.
      case 1105:
        EnterToken1105((Grammatica.Runtime.Token)node);
        break;
      // The production cases start here. The cast changes to Production, with the same rule: an id
      // in 2001–2126 on a node that is not a Production throws InvalidCastException at this cast,
      // before the handler is reached.
      case 2001:
        EnterProduction2001((Grammatica.Runtime.Production)node);
        break;
      // 2002 is the only id in the long numbered run, 2001 through 2118, whose handler has a
      // descriptive name, EnterModuleDefinition. The numeric pattern is therefore not a full
      // guide: a search for EnterProduction2002 will not find where id 2002 is handled. Renaming
      // that handler means updating this call, because nothing else links the id to the name.
      case 2002:
        EnterModuleDefinition((Grammatica.Runtime.Production)node);
        break;
      case 2003:
        EnterProduction2003((Grammatica.Runtime.Production)node);
        break;
      case 2004:
        EnterProduction2004((Grammatica.Runtime.Production)node);
        break;
      case 2005:
        EnterProduction2005((Grammatica.Runtime.Production)node);
        break;
      case 2006:
        EnterProduction2006((Grammatica.Runtime.Production)node);
        break;
      case 2007:
        EnterProduction2007((Grammatica.Runtime.Production)node);
        break;
      case 2008:
        EnterProduction2008((Grammatica.Runtime.Production)node);
        break;
      case 2009:
        EnterProduction2009((Grammatica.Runtime.Production)node);
        break;
      case 2010:
        EnterProduction2010((Grammatica.Runtime.Production)node);
        break;
      case 2011:
        EnterProduction2011((Grammatica.Runtime.Production)node);
        break;
      case 2012:
        EnterProduction2012((Grammatica.Runtime.Production)node);
        break;
      case 2013:
        EnterProduction2013((Grammatica.Runtime.Production)node);
        break;
      case 2014:
        EnterProduction2014((Grammatica.Runtime.Production)node);
        break;
      case 2015:
        EnterProduction2015((Grammatica.Runtime.Production)node);
        break;
      case 2016:
        EnterProduction2016((Grammatica.Runtime.Production)node);
        break;
      case 2017:
        EnterProduction2017((Grammatica.Runtime.Production)node);
        break;
      case 2018:
        EnterProduction2018((Grammatica.Runtime.Production)node);
        break;
      case 2019:
        EnterProduction2019((Grammatica.Runtime.Production)node);
        break;
      case 2020:
        EnterProduction2020((Grammatica.Runtime.Production)node);
        break;
      case 2021:
        EnterProduction2021((Grammatica.Runtime.Production)node);
        break;
      case 2022:
        EnterProduction2022((Grammatica.Runtime.Production)node);
        break;
      case 2023:
        EnterProduction2023((Grammatica.Runtime.Production)node);
        break;
      case 2024:
        EnterProduction2024((Grammatica.Runtime.Production)node);
        break;
      case 2025:
        EnterProduction2025((Grammatica.Runtime.Production)node);
        break;
      case 2026:
        EnterProduction2026((Grammatica.Runtime.Production)node);
        break;
      case 2027:
        EnterProduction2027((Grammatica.Runtime.Production)node);
        break;
      case 2028:
        EnterProduction2028((Grammatica.Runtime.Production)node);
        break;
      case 2029:
        EnterProduction2029((Grammatica.Runtime.Production)node);
        break;
      case 2030:
        EnterProduction2030((Grammatica.Runtime.Production)node);
        break;
      case 2031:
        EnterProduction2031((Grammatica.Runtime.Production)node);
        break;
      case 2032:
        EnterProduction2032((Grammatica.Runtime.Production)node);
        break;
      case 2033:
        EnterProduction2033((Grammatica.Runtime.Production)node);
        break;
      case 2034:
        EnterProduction2034((Grammatica.Runtime.Production)node);
        break;
      case 2035:
        EnterProduction2035((Grammatica.Runtime.Production)node);
        break;
      case 2036:
        EnterProduction2036((Grammatica.Runtime.Production)node);
        break;
      case 2037:
        EnterProduction2037((Grammatica.Runtime.Production)node);
        break;
      case 2038:
        EnterProduction2038((Grammatica.Runtime.Production)node);
        break;
      case 2039:
        EnterProduction2039((Grammatica.Runtime.Production)node);
        break;
      case 2040:
        EnterProduction2040((Grammatica.Runtime.Production)node);
        break;
      case 2041:
        EnterProduction2041((Grammatica.Runtime.Production)node);
        break;
      case 2042:
        EnterProduction2042((Grammatica.Runtime.Production)node);
        break;
      case 2043:
        EnterProduction2043((Grammatica.Runtime.Production)node);
        break;
      case 2044:
        EnterProduction2044((Grammatica.Runtime.Production)node);
        break;
      case 2045:
        EnterProduction2045((Grammatica.Runtime.Production)node);
        break;
      case 2046:
        EnterProduction2046((Grammatica.Runtime.Production)node);
        break;
      case 2047:
        EnterProduction2047((Grammatica.Runtime.Production)node);
        break;
      case 2048:
        EnterProduction2048((Grammatica.Runtime.Production)node);
        break;
      case 2049:
        EnterProduction2049((Grammatica.Runtime.Production)node);
        break;
      case 2050:
        EnterProduction2050((Grammatica.Runtime.Production)node);
        break;
      case 2051:
        EnterProduction2051((Grammatica.Runtime.Production)node);
        break;
      case 2052:
        EnterProduction2052((Grammatica.Runtime.Production)node);
        break;
      case 2053:
        EnterProduction2053((Grammatica.Runtime.Production)node);
        break;
      case 2054:
        EnterProduction2054((Grammatica.Runtime.Production)node);
        break;
      case 2055:
        EnterProduction2055((Grammatica.Runtime.Production)node);
        break;
      case 2056:
        EnterProduction2056((Grammatica.Runtime.Production)node);
        break;
      case 2057:
        EnterProduction2057((Grammatica.Runtime.Production)node);
        break;
      case 2058:
        EnterProduction2058((Grammatica.Runtime.Production)node);
        break;
      case 2059:
        // Like its neighbours, 2059 maps to the handler named with the same digits and takes the
        // Production cast. The numbered production run is unbroken from 2003 to 2118, so any id in
        // that span has exactly one case.
        EnterProduction2059((Grammatica.Runtime.Production)node);
        break;
      case 2060:
        EnterProduction2060((Grammatica.Runtime.Production)node);
        break;
      case 2061:
        EnterProduction2061((Grammatica.Runtime.Production)node);
        break;
      case 2062:
        EnterProduction2062((Grammatica.Runtime.Production)node);
        break;
      case 2063:
        EnterProduction2063((Grammatica.Runtime.Production)node);
        break;
      case 2064:
        EnterProduction2064((Grammatica.Runtime.Production)node);
        break;
      case 2065:
        EnterProduction2065((Grammatica.Runtime.Production)node);
        break;
      case 2066:
        EnterProduction2066((Grammatica.Runtime.Production)node);
        break;
      case 2067:
        EnterProduction2067((Grammatica.Runtime.Production)node);
        break;
      case 2068:
        EnterProduction2068((Grammatica.Runtime.Production)node);
        break;
      case 2069:
        EnterProduction2069((Grammatica.Runtime.Production)node);
        break;
      case 2070:
        EnterProduction2070((Grammatica.Runtime.Production)node);
        break;
      case 2071:
        EnterProduction2071((Grammatica.Runtime.Production)node);
        break;
      case 2072:
        EnterProduction2072((Grammatica.Runtime.Production)node);
        break;
      case 2073:
        EnterProduction2073((Grammatica.Runtime.Production)node);
        break;
      case 2074:
        EnterProduction2074((Grammatica.Runtime.Production)node);
        break;
      case 2075:
        EnterProduction2075((Grammatica.Runtime.Production)node);
        break;
      case 2076:
        EnterProduction2076((Grammatica.Runtime.Production)node);
        break;
      case 2077:
        EnterProduction2077((Grammatica.Runtime.Production)node);
        break;
      case 2078:
        EnterProduction2078((Grammatica.Runtime.Production)node);
        break;
      case 2079:
        EnterProduction2079((Grammatica.Runtime.Production)node);
        break;
      case 2080:
        EnterProduction2080((Grammatica.Runtime.Production)node);
        break;
      case 2081:
        EnterProduction2081((Grammatica.Runtime.Production)node);
        break;
      case 2082:
        EnterProduction2082((Grammatica.Runtime.Production)node);
        break;
      case 2083:
        EnterProduction2083((Grammatica.Runtime.Production)node);
        break;
      case 2084:
        EnterProduction2084((Grammatica.Runtime.Production)node);
        break;
      case 2085:
        EnterProduction2085((Grammatica.Runtime.Production)node);
        break;
      case 2086:
        EnterProduction2086((Grammatica.Runtime.Production)node);
        break;
      case 2087:
        EnterProduction2087((Grammatica.Runtime.Production)node);
        break;
      case 2088:
        EnterProduction2088((Grammatica.Runtime.Production)node);
        break;
      case 2089:
        EnterProduction2089((Grammatica.Runtime.Production)node);
        break;
      case 2090:
        EnterProduction2090((Grammatica.Runtime.Production)node);
        break;
      case 2091:
        EnterProduction2091((Grammatica.Runtime.Production)node);
        break;
      case 2092:
        EnterProduction2092((Grammatica.Runtime.Production)node);
        break;
      case 2093:
        EnterProduction2093((Grammatica.Runtime.Production)node);
        break;
      case 2094:
        EnterProduction2094((Grammatica.Runtime.Production)node);
        break;
      case 2095:
        EnterProduction2095((Grammatica.Runtime.Production)node);
        break;
      case 2096:
        EnterProduction2096((Grammatica.Runtime.Production)node);
        break;
      case 2097:
        EnterProduction2097((Grammatica.Runtime.Production)node);
        break;
      case 2098:
        EnterProduction2098((Grammatica.Runtime.Production)node);
        break;
      case 2099:
        EnterProduction2099((Grammatica.Runtime.Production)node);
        break;
      case 2100:
        EnterProduction2100((Grammatica.Runtime.Production)node);
        break;
      case 2101:
        EnterProduction2101((Grammatica.Runtime.Production)node);
        break;
      case 2102:
        EnterProduction2102((Grammatica.Runtime.Production)node);
        break;
      case 2103:
        EnterProduction2103((Grammatica.Runtime.Production)node);
        break;
      case 2104:
        EnterProduction2104((Grammatica.Runtime.Production)node);
        break;
      case 2105:
        EnterProduction2105((Grammatica.Runtime.Production)node);
        break;
      case 2106:
        EnterProduction2106((Grammatica.Runtime.Production)node);
        break;
      case 2107:
        EnterProduction2107((Grammatica.Runtime.Production)node);
        break;
      case 2108:
        EnterProduction2108((Grammatica.Runtime.Production)node);
        break;
      case 2109:
        EnterProduction2109((Grammatica.Runtime.Production)node);
        break;
      case 2110:
        EnterProduction2110((Grammatica.Runtime.Production)node);
        break;
      case 2111:
        EnterProduction2111((Grammatica.Runtime.Production)node);
        break;
      case 2112:
        EnterProduction2112((Grammatica.Runtime.Production)node);
        break;
      case 2113:
        EnterProduction2113((Grammatica.Runtime.Production)node);
        break;
      case 2114:
        EnterProduction2114((Grammatica.Runtime.Production)node);
        break;
      case 2115:
        EnterProduction2115((Grammatica.Runtime.Production)node);
        break;
      case 2116:
        EnterProduction2116((Grammatica.Runtime.Production)node);
        break;
      case 2117:
        EnterProduction2117((Grammatica.Runtime.Production)node);
        break;
      // 2118 is the last id in the unbroken run of numbered production handlers. From 2119 to 2126
      // the names switch to descriptive ones, except for 2121. A maintainer matching ids to
      // handlers by name has to read the cases below one by one.
      case 2118:
        EnterProduction2118((Grammatica.Runtime.Production)node);
        break;
      case 2119:
        // 2119 goes to EnterSnmpCompliancePart, and 2120 below goes to EnterComplianceGroup. Both
        // still receive the node cast to Production. The descriptive names do not change the
        // dispatch rule: one id gives one cast and one handler call.
        EnterSnmpCompliancePart((Grammatica.Runtime.Production)node);
        break;
      case 2120:
        EnterComplianceGroup((Grammatica.Runtime.Production)node);
        break;
      case 2121:
        // 2121 goes back to the numbered pattern, EnterProduction2121, between two runs of
        // descriptive handlers. A search for descriptive names alone would miss this id, and a
        // search for EnterProduction names finds nothing above it.
        EnterProduction2121((Grammatica.Runtime.Production)node);
        break;
      case 2122:
        // 2122 through 2126 all go to descriptive handlers: EnterSnmpWriteSyntaxPart,
        // EnterSnmpProductReleasePart, EnterSnmpModuleSupportPart, EnterSnmpVariationDetail and
        // EnterSnmpCreationPart. Each one still takes a Production. If one of these nodes reached
        // the parser with a different runtime type, the cast on its case line would throw before
        // the handler runs.
        EnterSnmpWriteSyntaxPart((Grammatica.Runtime.Production)node);
        break;
      case 2123:
        EnterSnmpProductReleasePart((Grammatica.Runtime.Production)node);
        break;
      case 2124:
        EnterSnmpModuleSupportPart((Grammatica.Runtime.Production)node);
        break;
      case 2125:
        EnterSnmpVariationDetail((Grammatica.Runtime.Production)node);
        break;
      case 2126:
        // 2126 is the highest id this switch dispatches. Because the switch has no default
        // section, a production with Id 2127 or higher, like any id outside the two ranges, leaves
        // Enter having done nothing. This is the only place that needs a new case when a node kind
        // is added beyond 2126.
        EnterSnmpCreationPart((Grammatica.Runtime.Production)node);
        break;
    }
  }
}
