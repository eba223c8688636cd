namespace App.Config;

/// <summary>
/// Holds the driver's fixed integer values as instance fields. The static constructor fills one
/// shared instance, so callers should read that instance rather than create their own, which would
/// hold only zeros.
/// </summary>
internal sealed class SettingsStore
{
	/// <summary>
	/// The runtime runs this at most once per app domain, before the first static member access or
	/// instance creation. Readers therefore never see the shared instance half-filled unless they
	/// get in during this constructor itself.
	/// </summary>
	static SettingsStore()
	{
		// This call runs before InitializeValues, so any setup it does is in place before the
		// first instance is built.
		V3UEbspJbt6q07qoS8bG.BaseSetup.PqSpQ3Munq6();
		// If this throws, the type stays unusable for the rest of the process and every later
		// access raises TypeInitializationException.
		InitializeValues();
	}

	/// <summary>
	/// Calling this again builds a new instance and replaces SharedInstance. Code that kept the old
	/// reference keeps the old object, though the values are the same because every expression is a
	/// constant.
	/// </summary>
	internal static void InitializeValues()
	{
		// The public constructor runs the same base setup call again for this instance.
		var store = new SettingsStore();
		// The instance is published before its fields are assigned. A reader on another thread
		// that bypasses the static constructor could briefly see zeros here.
		SharedInstance = store;
		// Each value is a compile-time constant expression folded by the compiler. unchecked is
		// required wherever an intermediate result leaves the int range; without it the build
		// fails instead of wrapping modulo 2^32.
		store.Setting108 = unchecked(-(1765306472 ^ -685427143)) ^ 1105377711;
		store.Setting126 = 1403123145 << 1 ^ -1488721006;
		store.Setting005 = ~922265256 ^ -1896876759 ^ 1206430846;
		store.Setting025 = 528457840 >> 6 ^ 601800902;
		store.Setting082 = ~-1222379312 >> 2 ^ 305594827;
		store.Setting012 = unchecked((1898792394 ^ -1726768843) - 450473855) ^ -849007232;
		store.Setting018 = unchecked(638882493 + -123474638 - 697689491) ^ -1366889184;
		store.Setting021 = ~1143886390 << 5 ^ 2050341152;
		// ~~x is x and x ^ x is 0, so any edit that keeps this shape keeps the result unchanged.
		// The same goes for -(-x) ^ x, except when x is int.MinValue.
		store.Setting007 = ~~1013930081 ^ 1013930081;
		store.Setting046 = 1742930949 >> 1 ^ 319618279;
		store.Setting059 = 321052441 >> 4 ^ 20065777;
		store.Setting030 = unchecked((-1703715111 >> 2) + -844838998) ^ -1270767776;
		store.Setting096 = unchecked(1216394951 + 1288463101) >> 2 ^ -447527311;
		store.Setting117 = unchecked(-(1575375754)) << 3 ^ 2077240533;
		store.Setting072 = unchecked(2107935686 + 1675003181) ^ -414700634;
		store.Setting023 = 338021771 << 3 ^ -1746011450;
		// This expression is identical to the one for Setting108, so the two fields always hold
		// equal values. Several other fields share expressions the same way, and a change to one
		// line does not carry over to its twins.
		store.Setting047 = unchecked(-(1765306472 ^ -685427143)) ^ 1105377711;
		store.Setting077 = 1096139006 >> 2 ^ 274034751;
		store.Setting121 = unchecked(-(-737869797)) ^ 1216773741;
		store.Setting043 = unchecked(-2099021512 - 388734784 + -1642648342) ^ 677436667;
		store.Setting042 = unchecked(-1118615669 + -909158522) ^ -525318451;
		// << on int keeps only the low 5 bits of the shift count and drops bits shifted past bit
		// 31. >> on int is arithmetic, so negative operands stay negative, and operator precedence
		// applies the shifts before the ^.
		store.Setting086 = -412856025 << 2 << 5 ^ -1305963648;
		store.Setting033 = 1404942775 << 3 ^ -1645359688;
		store.Setting058 = unchecked(638882493 + -123474638 - 697689491) ^ -1855821577;
		store.Setting128 = unchecked((1898792394 ^ -1726768843) - 450473855) ^ -818222826;
		store.Setting026 = ~~1013930081 ^ 1595708752;
		store.Setting107 = ~-1222379312 >> 2 ^ 1465175081;
		store.Setting105 = 1574857601 << 2 ^ 1733251945;
		store.Setting013 = unchecked(-(1223143097 - -908562853)) ^ -371107357;
		store.Setting070 = ~1597392036 ^ 1546554318 ^ -802228516;
		store.Setting089 = -412856025 << 2 << 5 ^ -1177215920;
		store.Setting015 = unchecked(-(1223143097 - -908562853)) ^ -1529987569;
		store.Setting040 = unchecked(-(-1042137919)) ^ 479015057;
		store.Setting081 = unchecked(-(1968701148)) ^ -1968701148;
		store.Setting094 = 1904854105 >> 2 ^ 1838480791;
		store.Setting118 = unchecked(-1216624562 + 948072360) ^ -268552202;
		store.Setting109 = ~1225001332 ^ -1343255174;
		store.Setting054 = unchecked(1707338108 - 934096321) ^ 773241787;
		store.Setting048 = 1404942775 << 3 ^ -627391991;
		store.Setting061 = unchecked(38079042 - -1166682596) ^ 1204761638;
		store.Setting104 = unchecked(-(-1105912241)) ^ 1105912241;
		store.Setting044 = unchecked((-181329872 << 1) - -1955525039) ^ 1592865295;
		store.Setting087 = 633822942 >> 4 ^ 39613933;
		store.Setting016 = unchecked((-1713302520 >> 3) - -1783133232) ^ 1630528731;
		store.Setting100 = unchecked(-1443558470 - 917008815) ^ 1934400011;
		store.Setting062 = unchecked(~521661883 + -791556514) ^ -493416812;
		store.Setting123 = unchecked(2107935686 + 1675003181) ^ -1885775599;
		store.Setting115 = ~unchecked(-1502711847 - 1702273552) ^ -1089981898;
		store.Setting068 = ~1138188447 ^ -1138188448;
		store.Setting078 = unchecked(-1443558470 - 917008815) ^ 1934400011;
		store.Setting091 = unchecked(-(-836012578)) ^ 1399625417;
		store.Setting101 = 528457840 >> 6 ^ 8257153;
		store.Setting049 = 338021771 << 3 ^ -835154426;
		store.Setting057 = unchecked(-1118615669 + -909158522) ^ -1676708029;
		store.Setting055 = ~unchecked(-1502711847 - 1702273552) ^ -599395362;
		store.Setting111 = ~1225001332 ^ -1225001333;
		store.Setting024 = unchecked(-(939656861)) ^ -1301373671;
		store.Setting122 = unchecked(-701847587 + 35797783) ^ -666049804;
		store.Setting011 = -412856025 << 2 << 5 ^ -1305963648;
		store.Setting006 = unchecked(-(1376847620)) >> 1 ^ -688423810;
		store.Setting053 = unchecked(475041663 + 900180791 + -108640570) ^ 1266581884;
		store.Setting032 = unchecked(1707338108 - 934096321) ^ 851453680;
		store.Setting112 = ~unchecked(1826151145 - -1639985034) ^ 828831116;
		store.Setting051 = unchecked(38079042 - -1166682596) ^ 1204761638;
		store.Setting056 = -402618560 << 1 ^ -1102119718;
		store.Setting093 = -1180257042 << 4 ^ -1704243488;
		store.Setting098 = unchecked(-1935764642 - 1841834601) << 3 ^ -1373765395;
		store.Setting002 = 1282224058 >> 1 >> 2 ^ 160278007;
		store.Setting019 = ~-1222379312 >> 2 ^ 540208325;
		store.Setting031 = ~unchecked(1826151145 - -1639985034) ^ 773333455;
		store.Setting069 = 2072847686 >> 6 ^ 907051347;
		store.Setting074 = 215421203 >> 1 ^ 1858362802;
		store.Setting095 = unchecked(1764869165 + -1394272867) ^ 372285995;
		store.Setting014 = unchecked(-(1376847620)) >> 1 ^ -688423810;
		store.Setting064 = unchecked(-1216624562 + 948072360) ^ -268552202;
		store.Setting060 = -1518158858 << 1 ^ 2011481742;
		store.Setting120 = unchecked(1764869165 + -1394272867) ^ 1297733203;
		store.Setting102 = ~unchecked(-1502711847 - 1702273552) ^ -1089981898;
		store.Setting003 = unchecked(-(-358269214 << 5)) ^ -1044980437;
		store.Setting127 = ~(384490153 << 2) ^ -1537960613;
		store.Setting017 = ~1138188447 ^ -161826451;
		store.Setting097 = unchecked(-(-1105912241)) ^ 1767864299;
		store.Setting039 = unchecked(1216394951 + 1288463101) >> 2 ^ -447527311;
		store.Setting065 = unchecked((1898792394 ^ -1726768843) - 450473855) ^ -849007232;
		store.Setting001 = unchecked(-(-1238684246)) >> 5 ^ 38708882;
		store.Setting106 = ~-1673593275 ^ 492199832;
		store.Setting067 = 1904854105 >> 2 ^ 517747149;
		store.Setting073 = 633822942 >> 4 ^ 39613933;
		store.Setting027 = -391089623 << 3 << 6 ^ 1625575936;
		store.Setting103 = unchecked(-1118615669 + -909158522) ^ -655835534;
		store.Setting037 = unchecked(-(-1042137919)) ^ 1032832813;
		store.Setting110 = ~1899966855 ^ -1899966856;
		store.Setting045 = -1518158858 << 1 ^ 1150206926;
		store.Setting114 = unchecked(-(1765306472 ^ -685427143)) ^ 328929699;
		store.Setting125 = unchecked(-(1223143097 - -908562853)) ^ -1178823348;
		store.Setting066 = unchecked(639058792 - -1895319269) ^ -221622857;
		store.Setting036 = 338021771 << 3 ^ -1590793128;
		store.Setting022 = ~unchecked(-(-1169025181)) ^ -1169025182;
		store.Setting038 = unchecked(639058792 - -1895319269) ^ -1760589235;
		store.Setting113 = ~-1222379312 >> 2 ^ 1031907583;
		store.Setting052 = unchecked(-(-(1651462285))) ^ 1651462285;
		store.Setting124 = -412856025 << 2 << 5 ^ -1305963648;
		store.Setting004 = unchecked(-(-2077126607 >> 3)) ^ 1642435399;
		store.Setting075 = unchecked((-1713302520 >> 3) - -1783133232) ^ 1275357101;
		store.Setting088 = unchecked(-(1376847620)) >> 1 ^ -688423810;
		store.Setting034 = -1518158858 << 1 ^ 1258649580;
		store.Setting076 = -716231114 ^ 1836893349 ^ -1204557165;
		store.Setting080 = unchecked(-(-(1651462285))) ^ 1651462285;
		store.Setting085 = unchecked(-1118615669 + -909158522) ^ -2027774191;
		store.Setting010 = unchecked(-(1376847620)) >> 1 ^ -688423810;
		store.Setting079 = unchecked(-(-1238684246)) >> 5 ^ 38708882;
		store.Setting099 = unchecked(-1443558470 - 917008815) ^ 1934400011;
		store.Setting020 = 633822942 >> 4 ^ 39613933;
		store.Setting090 = ~~-326396041 ^ -1274664846;
		store.Setting035 = unchecked(-1216624562 + 948072360) ^ -1394664467;
		store.Setting083 = ~unchecked(-1502711847 - 1702273552) ^ -1089981898;
		store.Setting009 = ~unchecked(1826151145 - -1639985034) ^ 828831116;
		store.Setting092 = unchecked(-701847587 + 35797783) ^ -2094028739;
		store.Setting071 = unchecked((-1703715111 >> 2) + -844838998) ^ -1270767776;
		store.Setting116 = ~-666214800 ^ 1211888145;
		store.Setting063 = (-1133114683 ^ 2065572872) << 3 ^ 8394269;
		store.Setting084 = unchecked(-(-737869797)) ^ 658613040;
		store.Setting028 = unchecked(-(91269555)) << 4 ^ -2112971736;
		store.Setting008 = unchecked((-1713302520 >> 3) - -1783133232) ^ 1568970417;
		store.Setting119 = 215421203 >> 1 ^ 448868667;
		store.Setting029 = unchecked(475041663 + 900180791 + -108640570) ^ 387037461;
		store.Setting050 = unchecked(-2099021512 - 388734784 + -1642648342) ^ 164562658;
		store.Setting041 = ~1225001332 ^ -513999699;
	}

	/// <summary>
	/// This checks storedInstance, not SharedInstance, which is the field InitializeValues sets.
	/// </summary>
	internal static bool IsInstanceUnset()
	{
		return storedInstance == null;
	}

	/// <summary>
	/// The result is null while storedInstance is null. The cast throws InvalidCastException if the
	/// field ever holds another type.
	/// </summary>
	internal static SettingsStore GetInstance()
	{
		return (SettingsStore)storedInstance;
	}

	/// <summary>
	/// This is public, but a new instance gets no values from InitializeValues. Every Setting field
	/// stays 0 unless it is assigned.
	/// </summary>
	public SettingsStore()
	{
		V3UEbspJbt6q07qoS8bG.BaseSetup.PqSpQ3Munq6();
	}

	internal int Setting001;

	internal int Setting002;

	internal int Setting003;

	internal int Setting004;

	internal int Setting005;

	internal int Setting006;

	internal int Setting007;

	internal int Setting008;

	internal int Setting009;

	internal int Setting010;

	internal int Setting011;

	internal int Setting012;

	internal int Setting013;

	internal int Setting014;

	internal int Setting015;

	internal int Setting016;

	internal int Setting017;

	internal int Setting018;

	internal int Setting019;

	internal int Setting020;

	internal int Setting021;

	internal int Setting022;

	internal int Setting023;

	internal int Setting024;

	internal int Setting025;

	internal int Setting026;

	internal int Setting027;

	internal int Setting028;

	internal int Setting029;

	internal int Setting030;

	internal int Setting031;

	internal int Setting032;

	internal int Setting033;

	internal int Setting034;

	internal int Setting035;

	internal int Setting036;

	internal int Setting037;

	internal int Setting038;

	internal int Setting039;

	internal int Setting040;

	internal int Setting041;

	internal int Setting042;

	internal int Setting043;

	internal int Setting044;

	internal int Setting045;

	internal int Setting046;

	internal int Setting047;

	internal int Setting048;

	internal int Setting049;

	internal int Setting050;

	internal int Setting051;

	internal int Setting052;

	internal int Setting053;

	internal int Setting054;

	internal int Setting055;

	internal int Setting056;

	internal int Setting057;

	internal int Setting058;

	internal int Setting059;

	internal int Setting060;

	internal int Setting061;

	internal int Setting062;

	internal int Setting063;

	internal int Setting064;

	internal int Setting065;

	internal int Setting066;

	internal int Setting067;

	internal int Setting068;

	internal int Setting069;

	internal int Setting070;

	internal int Setting071;

	internal int Setting072;

	internal int Setting073;

	internal int Setting074;

	internal int Setting075;

	internal int Setting076;

	internal int Setting077;

	internal int Setting078;

	internal int Setting079;

	internal int Setting080;

	internal int Setting081;

	internal int Setting082;

	internal int Setting083;

	internal int Setting084;

	internal int Setting085;

	internal int Setting086;

	internal int Setting087;

	internal int Setting088;

	internal int Setting089;

	internal int Setting090;

	internal int Setting091;

	internal int Setting092;

	internal int Setting093;

	internal int Setting094;

	internal int Setting095;

	internal int Setting096;

	internal int Setting097;

	internal int Setting098;

	internal int Setting099;

	internal int Setting100;

	internal int Setting101;

	internal int Setting102;

	internal int Setting103;

	internal int Setting104;

	internal int Setting105;

	internal int Setting106;

	internal int Setting107;

	/// <summary>
	/// This is typed as object, so readers must cast it back to SettingsStore.
	/// </summary>
	internal static object SharedInstance;

	internal int Setting108;

	internal int Setting109;

	internal int Setting110;

	internal int Setting111;

	internal int Setting112;

	internal int Setting113;

	internal int Setting114;

	internal int Setting115;

	internal int Setting116;

	internal int Setting117;

	internal int Setting118;

	internal int Setting119;

	internal int Setting120;

	internal int Setting121;

	internal int Setting122;

	internal int Setting123;

	internal int Setting124;

	internal int Setting125;

	internal int Setting126;

	internal int Setting127;

	internal int Setting128;

	/// <summary>
	/// Separate from SharedInstance, and the only field read by IsInstanceUnset and GetInstance.
	/// </summary>
	private static object storedInstance;
}
