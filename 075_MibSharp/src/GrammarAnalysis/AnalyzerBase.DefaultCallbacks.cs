using Grammatica.Runtime;

namespace GrammarAnalysis
{
    internal abstract partial class AnalyzerBase : Analyzer
    {
        // The callbacks Enter and Child route to. Enter does nothing by default; Child appends the
        // child to its parent, so the default analyzer builds the whole parse tree.
        public virtual void EnterToken1001(Token c) { }
        public virtual void EnterToken1002(Token c) { }
        public virtual void EnterToken1003(Token c) { }
        public virtual void EnterToken1004(Token c) { }
        public virtual void EnterToken1005(Token c) { }
        public virtual void EnterToken1006(Token c) { }
        public virtual void EnterToken1007(Token c) { }
        public virtual void EnterToken1008(Token c) { }
        public virtual void EnterToken1009(Token c) { }
        public virtual void EnterToken1010(Token c) { }
        public virtual void EnterToken1011(Token c) { }
        public virtual void EnterToken1012(Token c) { }
        public virtual void EnterToken1013(Token c) { }
        public virtual void EnterToken1014(Token c) { }
        public virtual void EnterToken1015(Token c) { }
        public virtual void EnterToken1016(Token c) { }
        public virtual void EnterToken1017(Token c) { }
        public virtual void EnterToken1018(Token c) { }
        public virtual void EnterToken1019(Token c) { }
        public virtual void EnterToken1020(Token c) { }
        public virtual void EnterToken1021(Token c) { }
        public virtual void EnterToken1022(Token c) { }
        public virtual void EnterToken1023(Token c) { }
        public virtual void EnterToken1024(Token c) { }
        public virtual void EnterToken1025(Token c) { }
        public virtual void EnterToken1026(Token c) { }
        public virtual void EnterToken1027(Token c) { }
        public virtual void EnterToken1028(Token c) { }
        public virtual void EnterToken1029(Token c) { }
        public virtual void EnterToken1030(Token c) { }
        public virtual void EnterToken1031(Token c) { }
        public virtual void EnterToken1032(Token c) { }
        public virtual void EnterToken1033(Token c) { }
        public virtual void EnterToken1034(Token c) { }
        public virtual void EnterToken1035(Token c) { }
        public virtual void EnterToken1036(Token c) { }
        public virtual void EnterToken1037(Token c) { }
        public virtual void EnterToken1038(Token c) { }
        public virtual void EnterToken1039(Token c) { }
        public virtual void EnterToken1040(Token c) { }
        public virtual void EnterToken1041(Token c) { }
        public virtual void EnterToken1042(Token c) { }
        public virtual void EnterToken1043(Token c) { }
        public virtual void EnterToken1044(Token c) { }
        public virtual void EnterToken1045(Token c) { }
        public virtual void EnterToken1046(Token c) { }
        public virtual void EnterToken1047(Token c) { }
        public virtual void EnterToken1048(Token c) { }
        public virtual void EnterToken1049(Token c) { }
        public virtual void EnterToken1050(Token c) { }
        public virtual void EnterToken1051(Token c) { }
        public virtual void EnterToken1052(Token c) { }
        public virtual void EnterToken1053(Token c) { }
        public virtual void EnterToken1054(Token c) { }
        public virtual void EnterToken1055(Token c) { }
        public virtual void EnterToken1056(Token c) { }
        public virtual void EnterToken1057(Token c) { }
        public virtual void EnterToken1058(Token c) { }
        public virtual void EnterToken1059(Token c) { }
        public virtual void EnterToken1060(Token c) { }
        public virtual void EnterToken1061(Token c) { }
        public virtual void EnterToken1062(Token c) { }
        public virtual void EnterToken1063(Token c) { }
        public virtual void EnterToken1064(Token c) { }
        public virtual void EnterToken1065(Token c) { }
        public virtual void EnterToken1066(Token c) { }
        public virtual void EnterToken1067(Token c) { }
        public virtual void EnterToken1068(Token c) { }
        public virtual void EnterToken1069(Token c) { }
        public virtual void EnterToken1070(Token c) { }
        public virtual void EnterToken1071(Token c) { }
        public virtual void EnterToken1072(Token c) { }
        public virtual void EnterToken1073(Token c) { }
        public virtual void EnterToken1074(Token c) { }
        public virtual void EnterToken1075(Token c) { }
        public virtual void EnterToken1076(Token c) { }
        public virtual void EnterToken1077(Token c) { }
        public virtual void EnterToken1078(Token c) { }
        public virtual void EnterToken1079(Token c) { }
        public virtual void EnterToken1080(Token c) { }
        public virtual void EnterToken1081(Token c) { }
        public virtual void EnterToken1082(Token c) { }
        public virtual void EnterToken1083(Token c) { }
        public virtual void EnterToken1084(Token c) { }
        public virtual void EnterToken1085(Token c) { }
        public virtual void EnterToken1086(Token c) { }
        public virtual void EnterToken1087(Token c) { }
        public virtual void EnterToken1088(Token c) { }
        public virtual void EnterToken1089(Token c) { }
        public virtual void EnterToken1090(Token c) { }
        public virtual void EnterToken1091(Token c) { }
        public virtual void EnterToken1092(Token c) { }
        public virtual void EnterToken1093(Token c) { }
        public virtual void EnterToken1094(Token c) { }
        public virtual void EnterToken1095(Token c) { }
        public virtual void EnterToken1096(Token c) { }
        public virtual void EnterToken1097(Token c) { }
        public virtual void EnterToken1098(Token c) { }
        public virtual void EnterToken1099(Token c) { }
        public virtual void EnterToken1100(Token c) { }
        public virtual void EnterToken1101(Token c) { }
        public virtual void EnterToken1102(Token c) { }
        public virtual void EnterToken1103(Token c) { }
        public virtual void EnterToken1104(Token c) { }
        public virtual void EnterToken1105(Token c) { }
        public virtual void EnterProduction2001(Production c) { }
        public virtual void EnterModuleDefinition(Production c) { }
        public virtual void EnterProduction2003(Production c) { }
        public virtual void EnterProduction2004(Production c) { }
        public virtual void EnterProduction2005(Production c) { }
        public virtual void EnterProduction2006(Production c) { }
        public virtual void EnterProduction2007(Production c) { }
        public virtual void EnterProduction2008(Production c) { }
        public virtual void EnterProduction2009(Production c) { }
        public virtual void EnterProduction2010(Production c) { }
        public virtual void EnterProduction2011(Production c) { }
        public virtual void EnterProduction2012(Production c) { }
        public virtual void EnterProduction2013(Production c) { }
        public virtual void EnterProduction2014(Production c) { }
        public virtual void EnterProduction2015(Production c) { }
        public virtual void EnterProduction2016(Production c) { }
        public virtual void EnterProduction2017(Production c) { }
        public virtual void EnterProduction2018(Production c) { }
        public virtual void EnterProduction2019(Production c) { }
        public virtual void EnterProduction2020(Production c) { }
        public virtual void EnterProduction2021(Production c) { }
        public virtual void EnterProduction2022(Production c) { }
        public virtual void EnterProduction2023(Production c) { }
        public virtual void EnterProduction2024(Production c) { }
        public virtual void EnterProduction2025(Production c) { }
        public virtual void EnterProduction2026(Production c) { }
        public virtual void EnterProduction2027(Production c) { }
        public virtual void EnterProduction2028(Production c) { }
        public virtual void EnterProduction2029(Production c) { }
        public virtual void EnterProduction2030(Production c) { }
        public virtual void EnterProduction2031(Production c) { }
        public virtual void EnterProduction2032(Production c) { }
        public virtual void EnterProduction2033(Production c) { }
        public virtual void EnterProduction2034(Production c) { }
        public virtual void EnterProduction2035(Production c) { }
        public virtual void EnterProduction2036(Production c) { }
        public virtual void EnterProduction2037(Production c) { }
        public virtual void EnterProduction2038(Production c) { }
        public virtual void EnterProduction2039(Production c) { }
        public virtual void EnterProduction2040(Production c) { }
        public virtual void EnterProduction2041(Production c) { }
        public virtual void EnterProduction2042(Production c) { }
        public virtual void EnterProduction2043(Production c) { }
        public virtual void EnterProduction2044(Production c) { }
        public virtual void EnterProduction2045(Production c) { }
        public virtual void EnterProduction2046(Production c) { }
        public virtual void EnterProduction2047(Production c) { }
        public virtual void EnterProduction2048(Production c) { }
        public virtual void EnterProduction2049(Production c) { }
        public virtual void EnterProduction2050(Production c) { }
        public virtual void EnterProduction2051(Production c) { }
        public virtual void EnterProduction2052(Production c) { }
        public virtual void EnterProduction2053(Production c) { }
        public virtual void EnterProduction2054(Production c) { }
        public virtual void EnterProduction2055(Production c) { }
        public virtual void EnterProduction2056(Production c) { }
        public virtual void EnterProduction2057(Production c) { }
        public virtual void EnterProduction2058(Production c) { }
        public virtual void EnterProduction2059(Production c) { }
        public virtual void EnterProduction2060(Production c) { }
        public virtual void EnterProduction2061(Production c) { }
        public virtual void EnterProduction2062(Production c) { }
        public virtual void EnterProduction2063(Production c) { }
        public virtual void EnterProduction2064(Production c) { }
        public virtual void EnterProduction2065(Production c) { }
        public virtual void EnterProduction2066(Production c) { }
        public virtual void EnterProduction2067(Production c) { }
        public virtual void EnterProduction2068(Production c) { }
        public virtual void EnterProduction2069(Production c) { }
        public virtual void EnterProduction2070(Production c) { }
        public virtual void EnterProduction2071(Production c) { }
        public virtual void EnterProduction2072(Production c) { }
        public virtual void EnterProduction2073(Production c) { }
        public virtual void EnterProduction2074(Production c) { }
        public virtual void EnterProduction2075(Production c) { }
        public virtual void EnterProduction2076(Production c) { }
        public virtual void EnterProduction2077(Production c) { }
        public virtual void EnterProduction2078(Production c) { }
        public virtual void EnterProduction2079(Production c) { }
        public virtual void EnterProduction2080(Production c) { }
        public virtual void EnterProduction2081(Production c) { }
        public virtual void EnterProduction2082(Production c) { }
        public virtual void EnterProduction2083(Production c) { }
        public virtual void EnterProduction2084(Production c) { }
        public virtual void EnterProduction2085(Production c) { }
        public virtual void EnterProduction2086(Production c) { }
        public virtual void EnterProduction2087(Production c) { }
        public virtual void EnterProduction2088(Production c) { }
        public virtual void EnterProduction2089(Production c) { }
        public virtual void EnterProduction2090(Production c) { }
        public virtual void EnterProduction2091(Production c) { }
        public virtual void EnterProduction2092(Production c) { }
        public virtual void EnterProduction2093(Production c) { }
        public virtual void EnterProduction2094(Production c) { }
        public virtual void EnterProduction2095(Production c) { }
        public virtual void EnterProduction2096(Production c) { }
        public virtual void EnterProduction2097(Production c) { }
        public virtual void EnterProduction2098(Production c) { }
        public virtual void EnterProduction2099(Production c) { }
        public virtual void EnterProduction2100(Production c) { }
        public virtual void EnterProduction2101(Production c) { }
        public virtual void EnterProduction2102(Production c) { }
        public virtual void EnterProduction2103(Production c) { }
        public virtual void EnterProduction2104(Production c) { }
        public virtual void EnterProduction2105(Production c) { }
        public virtual void EnterProduction2106(Production c) { }
        public virtual void EnterProduction2107(Production c) { }
        public virtual void EnterProduction2108(Production c) { }
        public virtual void EnterProduction2109(Production c) { }
        public virtual void EnterProduction2110(Production c) { }
        public virtual void EnterProduction2111(Production c) { }
        public virtual void EnterProduction2112(Production c) { }
        public virtual void EnterProduction2113(Production c) { }
        public virtual void EnterProduction2114(Production c) { }
        public virtual void EnterProduction2115(Production c) { }
        public virtual void EnterProduction2116(Production c) { }
        public virtual void EnterProduction2117(Production c) { }
        public virtual void EnterProduction2118(Production c) { }
        public virtual void EnterProduction2121(Production c) { }
        public virtual void ChildProduction2001(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2002(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2003(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2004(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2005(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2006(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2007(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2008(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2009(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2010(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2011(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2012(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2013(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2014(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2015(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2016(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2017(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2018(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2019(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2020(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2021(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2022(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2023(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2024(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2025(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2026(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2027(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2028(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2029(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2030(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2031(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2032(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2033(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2034(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2035(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2036(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2037(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2038(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2039(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2040(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2041(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2042(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2043(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2044(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2045(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2046(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2047(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2048(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2049(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2050(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2051(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2052(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2053(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2054(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2055(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2056(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2057(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2058(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2059(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2060(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2061(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2062(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2063(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2064(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2065(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2066(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2067(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2068(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2069(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2070(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2071(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2072(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2073(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2074(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2075(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2076(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2077(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2078(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2079(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2080(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2081(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2082(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2083(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2084(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2085(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2086(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildSnmpObjectTypeMacroType(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2088(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2089(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2090(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2091(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2092(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2093(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2094(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2095(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2096(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2097(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2098(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2099(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2100(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2101(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2102(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2103(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2104(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2105(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2106(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2107(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2108(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2109(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2110(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2111(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2112(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2113(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2114(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2115(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2116(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2117(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2121(Production c, Node d) { c.AddChild(d); }
        public virtual void ChildProduction2123(Production c, Node d) { c.AddChild(d); }
    }
}
