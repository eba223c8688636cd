/*
 * Builds one process-wide set of integer tuning values. PopulateSettings creates a new
 * SettingsBlock, stores it in the static SharedInstance field, then runs a loop whose integer
 * state picks the next field to write. Each state writes one field from a constant expression and
 * names the state that follows. At some states that choice tests sharedHolder, a second static
 * field read through IsSharedInstanceNull and GetSharedInstance, rather than SharedInstance. While
 * sharedHolder is null, as a static reference field starts out, the loop writes all 128 int fields
 * once each and returns at state 17.
 */
namespace TuningProfiles
{
	/// <summary>
	/// Every setting is a mutable internal int field with no range check, so code in the same
	/// assembly can store and read any value, negative ones included.
	/// </summary>
	internal sealed class SettingsBlock
	{
		/// <summary>
		/// Every int field starts at 0 when a block is constructed, and the constructor writes none
		/// of them itself. A block that has not been through PopulateSettings therefore reads 0
		/// everywhere.
		/// </summary>
		internal int Timeout;

		internal int MaxRetries;

		internal int BufferSize;

		internal int SendTimeout;

		internal int ConnectTimeout;

		internal int ReadTimeout;

		internal int WriteTimeout;

		internal int HeartbeatPeriod;

		internal int QueueDepth;

		internal int WorkerCount;

		internal int PortNumber;

		internal int ThrottleRate;

		internal int CacheCapacity;

		internal int LogLevel;

		internal int BatchSize;

		internal int RetryDelay;

		internal int SessionLimit;

		internal int ChunkSize;

		internal int FrameRate;

		internal int IdleTimeout;

		internal int ProbeCount;

		internal int Padding;

		internal int SampleRate;

		internal int GracePeriod;

		internal int PoolSize;

		internal int MaxConnections;

		internal int SpinCount;

		internal int LeaseSeconds;

		internal int OffsetX;

		internal int OffsetY;

		internal int ScaleFactor;

		internal int ColorDepth;

		internal int Opacity;

		internal int FlushInterval;

		internal int SyncOffset;

		internal int ErrorBudget;

		internal int HashSeed;

		internal int SaltLength;

		internal int KeyRotation;

		internal int DrainTimeout;

		internal int HandshakeLimit;

		internal int MinimumGap;

		internal int MaxDepth;

		internal int TickRate;

		internal int SoftLimit;

		internal int HardLimit;

		internal int AlignBoundary;

		internal int PrefetchCount;

		internal int ReserveSlots;

		internal int SpareSlots;

		internal int StaleAfter;

		internal int ResendLimit;

		internal int ExpiryWindow;

		internal int MaxFrameSize;

		internal int MinFrameSize;

		internal int PaddingBlock;

		internal int QuotaBytes;

		internal int AckWindow;

		internal int RouteCost;

		internal int TokenLifetime;

		internal int BackoffFactor;

		internal int ScanDepth;

		internal int PingInterval;

		internal int ShardCount;

		internal int ReplicaCount;

		internal int SnapshotEvery;

		internal int LeaseGrace;

		internal int HistoryLength;

		internal int CompressLevel;

		internal int QuorumSize;

		internal int SegmentBytes;

		internal int CheckpointRate;

		internal int FetchSize;

		internal int PartitionCount;

		internal int MaxPending;

		internal int LingerMs;

		internal int SweepInterval;

		internal int GenerationLimit;

		internal int BurstAllowance;

		internal int WarmupCount;

		internal int MaxRedirects;

		internal int SlowThreshold;

		internal int ProbeTimeout;

		internal int TimeBudget;

		internal int RefillRate;

		internal int DecayRate;

		internal int SpillThreshold;

		internal int ThreadPriority;

		internal int MinBacklog;

		internal int MaxBacklog;

		internal int GatewayPort;

		internal int FallbackLevel;

		internal int ReadAhead;

		internal int ShuffleSeed;

		internal int ProfileIndex;

		/// <summary>
		/// Typed as object, so each write in PopulateSettings casts it back to SettingsBlock.
		/// Within this class only state 129 of PopulateSettings assigns it, and each call of
		/// PopulateSettings replaces it with a fresh block rather than updating the old one.
		/// </summary>
		internal static object SharedInstance;

		internal int ReconnectDelay;

		internal int ChecksumMode;

		internal int RelayCount;

		internal int MirrorCount;

		internal int ElectionTimeout;

		internal int DispatchDelay;

		internal int OverflowLimit;

		internal int WaitBudget;

		internal int ScratchSize;

		internal int BucketCount;

		internal int TrimThreshold;

		internal int HeapSlack;

		internal int ResizeStep;

		internal int ClockSkew;

		internal int TimeoutMultiplier;

		internal int ProbeBurst;

		internal int RetryCeiling;

		internal int ConcurrencyCap;

		internal int SeedOffset;

		internal int TempBudget;

		internal int LinkMtu;

		internal int MaxSkew;

		internal int MinLease;

		internal int LatchWindow;

		internal int StartupDelay;

		internal int ResumeDelay;

		internal int IdleBackoff;

		internal int AckTimeout;

		internal int RecycleAge;

		internal int DebounceMs;

		internal int FlushDelay;

		internal int BootTimeout;

		internal int MinRetention;

		/// <summary>
		/// Steers the branches in PopulateSettings through IsSharedInstanceNull and
		/// GetSharedInstance. It is separate from SharedInstance, so storing the new block in
		/// SharedInstance does not change which branch is taken. This class's code does not assign
		/// it, so here it keeps its default null.
		/// </summary>
		private static object sharedHolder;

		/// <summary>
		/// Each construction calls Runtime.Initializer.XiUC29B9eyb before anything else in the
		/// body. PopulateSettings constructs exactly one block per call, in state 129, so that call
		/// also runs once per PopulateSettings call.
		/// </summary>
		public SettingsBlock()
		{
			Runtime.Initializer.XiUC29B9eyb();
		}

		/// <summary>
		/// num holds the current state. Each case writes one field of the block held in
		/// SharedInstance, sets num to the next state, and continue returns to the switch. Some
		/// next states are fixed; others depend on whether sharedHolder is null. The only exit is
		/// the return in case 17. With sharedHolder null the walk is 129, then 128 writing states,
		/// then 17.
		/// </summary>
		internal static void PopulateSettings()
		{
			// 129 is the entry state because its case creates the block. Every other case
			// dereferences SharedInstance, so starting anywhere else would write into whatever
			// SharedInstance already held, or throw if it is null.
			int num = 129;
			// The loop is left only through the return in case 17. Changing any num assignment
			// therefore needs the whole chain rechecked, so that it still reaches 17 and writes
			// each field.
			while (true)
			{
				// The order of cases in the source has no effect; only the num values set in each
				// case decide the order of writes. For example, from 129 with sharedHolder null,
				// the writes run 128 (CheckpointRate), 4 (DrainTimeout), 103 (SeedOffset), 66
				// (FlushInterval), 64 (ElectionTimeout).
				switch (num)
				{
				// Shift binds tighter than XOR, so this reads as (-640253191 << 5) ^ 204687515. A
				// left shift on int drops the high bits with no overflow check, which is why this
				// line needs no unchecked.
				case 70:
					((SettingsBlock)SharedInstance).PortNumber = -640253191 << 5 ^ 204687515;
					// IsSharedInstanceNull is true while sharedHolder is null, so the next state
					// is 47 (ProbeTimeout). 15 is taken only when sharedHolder holds a value.
					num = (IsSharedInstanceNull() ? 47 : 15);
					continue;
				// In a constant expression, unchecked lets an addition, subtraction or negation
				// wrap modulo 2^32 instead of failing to compile. Removing it is only possible
				// where every intermediate value stays within int range.
				case 32:
					((SettingsBlock)SharedInstance).QuotaBytes = unchecked(-320362750 - -1015822310) ^ 695459560;
					num = 12;
					continue;
				case 92:
					((SettingsBlock)SharedInstance).StartupDelay = unchecked(976120497 - -466601662) ^ 1442722159;
					// GetSharedInstance returns sharedHolder, so with it null this picks 27
					// (SendTimeout), not 0.
					num = ((GetSharedInstance() != null) ? 0 : 27);
					continue;
				case 83:
					((SettingsBlock)SharedInstance).SpareSlots = ~1864613357 ^ -1355916940;
					num = 74;
					continue;
				case 14:
					((SettingsBlock)SharedInstance).BufferSize = unchecked(-88203268 - 1651015300) ^ -2025062018;
					num = 21;
					continue;
				case 6:
					((SettingsBlock)SharedInstance).HandshakeLimit = unchecked(1236226975 - 550484317) ^ 1169015213;
					num = (IsSharedInstanceNull() ? 10 : 4);
					continue;
				case 43:
					((SettingsBlock)SharedInstance).SoftLimit = unchecked(-(-2127879901 + -1278137845)) ^ -564702091;
					num = 34;
					continue;
				case 107:
					((SettingsBlock)SharedInstance).PartitionCount = unchecked(-88203268 - 1651015300) ^ -1909408117;
					num = 112;
					continue;
				case 77:
					((SettingsBlock)SharedInstance).AckTimeout = unchecked(-(-2127879901 + -1278137845)) ^ -877315102;
					num = 19;
					continue;
				case 86:
					((SettingsBlock)SharedInstance).KeyRotation = unchecked(-286668149 - 1338795265) ^ -1625463414;
					num = 76;
					continue;
				case 94:
					((SettingsBlock)SharedInstance).SampleRate = ~1864613357 ^ -1260203471;
					num = 18;
					continue;
				case 96:
					((SettingsBlock)SharedInstance).MaxSkew = unchecked(1120769600 - 1842111543) ^ -1862682311;
					num = (IsSharedInstanceNull() ? 38 : 25);
					continue;
				case 100:
					((SettingsBlock)SharedInstance).BurstAllowance = unchecked(-(1748312990 - 276853757)) ^ -1471459233;
					num = (IsSharedInstanceNull() ? 50 : 26);
					continue;
				case 98:
					((SettingsBlock)SharedInstance).FallbackLevel = unchecked(-461989634 - 379415681) ^ -841405315;
					num = 35;
					continue;
				// Uses the same constant expression as ClockSkew (state 60) and SweepInterval
				// (state 30), so these three fields always receive the same value.
				case 74:
					((SettingsBlock)SharedInstance).ReplicaCount = ~-655156472 ^ 655156471;
					num = 31;
					continue;
				case 89:
					((SettingsBlock)SharedInstance).QuorumSize = unchecked((1319036806 >> 5) - 1035785052) ^ -961636649;
					num = (IsSharedInstanceNull() ? 108 : 49);
					continue;
				case 82:
					((SettingsBlock)SharedInstance).ChunkSize = -1737155333 << 4 ^ -306392019;
					// With sharedHolder null, the walk continues at 111 (BootTimeout); 24 is the
					// other branch.
					num = ((GetSharedInstance() == null) ? 111 : 24);
					continue;
				case 106:
					((SettingsBlock)SharedInstance).ThrottleRate = unchecked(-286668149 - 1338795265) ^ -1828942222;
					num = 22;
					continue;
				case 125:
					((SettingsBlock)SharedInstance).ReserveSlots = unchecked(-(-1468435008)) ^ 1650986311 ^ 904824583;
					// On the null-sharedHolder path this goes to 118 (OverflowLimit). A non-null
					// sharedHolder would jump straight to the return at 17, leaving later fields
					// on that path at 0.
					num = ((GetSharedInstance() != null) ? 17 : 118);
					continue;
				case 9:
					((SettingsBlock)SharedInstance).DebounceMs = unchecked(-635509809 - 1363704642) ^ -1304211439;
					num = 77;
					continue;
				case 72:
					((SettingsBlock)SharedInstance).FlushDelay = unchecked(-(1247136892)) ^ -1247136892;
					// GetSharedInstance() == null holds on the null path, giving 91
					// (GenerationLimit) next.
					num = ((GetSharedInstance() == null) ? 91 : 61);
					continue;
				case 112:
					((SettingsBlock)SharedInstance).ShuffleSeed = 1420638688 ^ 114936473 ^ 1383396217;
					num = 84;
					continue;
				case 79:
					((SettingsBlock)SharedInstance).TrimThreshold = unchecked((-1025153027 << 1) - -2127480720) ^ 77174666;
					num = (IsSharedInstanceNull() ? 16 : 7);
					continue;
				case 61:
					((SettingsBlock)SharedInstance).MirrorCount = unchecked(1971190252 + 2054893334) ^ -268883710;
					num = 36;
					continue;
				case 122:
					((SettingsBlock)SharedInstance).ProbeCount = ~744812011 ^ -1095725492;
					num = 102;
					continue;
				case 121:
					((SettingsBlock)SharedInstance).ReadAhead = unchecked(1937226597 + 1312849069) ^ 589109377 ^ -492494701;
					num = 65;
					continue;
				case 44:
					((SettingsBlock)SharedInstance).ErrorBudget = unchecked(927366931 + -152493100 - -2013534176) ^ -678879023;
					num = 127;
					continue;
				case 78:
					((SettingsBlock)SharedInstance).ReconnectDelay = unchecked((-640271125 ^ -2090198741) - -186753677) ^ 1709033549;
					num = 100;
					continue;
				case 1:
					((SettingsBlock)SharedInstance).MaxRetries = unchecked(-286668149 - 1338795265) ^ -2039814084;
					num = 56;
					continue;
				case 12:
					((SettingsBlock)SharedInstance).ShardCount = 1603134155 >> 2 ^ 1728954083;
					num = 28;
					continue;
				case 67:
					((SettingsBlock)SharedInstance).PingInterval = unchecked(-(-2127879901 + -1278137845)) ^ -888949550;
					num = (IsSharedInstanceNull() ? 8 : 0);
					continue;
				// Last write on the null-sharedHolder path, reached from 26 (RecycleAge). The
				// fixed next state 17 ends the method.
				case 113:
					((SettingsBlock)SharedInstance).SegmentBytes = unchecked(-(-265683078)) ^ 265683078;
					num = 17;
					continue;
				case 58:
					((SettingsBlock)SharedInstance).ThreadPriority = unchecked((-405806934 << 3) + 2134804262) ^ -1620034913;
					num = ((GetSharedInstance() != null) ? 2 : 37);
					continue;
				case 129:
					// Creates the block before any field write. Every later case casts
					// SharedInstance and then writes a member, so moving this line would make
					// those writes throw NullReferenceException on a first call.
					SharedInstance = new SettingsBlock();
					// On a first call with sharedHolder null, GetSharedInstance returns null and
					// the walk goes to 128. It reaches 69 only when sharedHolder is set.
					num = ((GetSharedInstance() == null) ? 128 : 69);
					continue;
				case 15:
					((SettingsBlock)SharedInstance).MinimumGap = unchecked(-(-1389196961)) ^ 207573444;
					num = ((GetSharedInstance() == null) ? 53 : 0);
					continue;
				case 7:
					((SettingsBlock)SharedInstance).MaxDepth = ~(1562584090 ^ -1101978643) ^ 995187433;
					num = 122;
					continue;
				case 114:
					((SettingsBlock)SharedInstance).MinLease = unchecked(-(-265683078)) ^ 1047975034;
					num = 25;
					continue;
				case 80:
					((SettingsBlock)SharedInstance).MaxFrameSize = 1088826266 << 6 ^ 768787087;
					num = 116;
					continue;
				case 81:
					((SettingsBlock)SharedInstance).StaleAfter = unchecked(-(-1667363680)) ^ 2090123528;
					num = (IsSharedInstanceNull() ? 88 : 52);
					continue;
				case 50:
					((SettingsBlock)SharedInstance).WarmupCount = -683014599 ^ -1288003764 ^ 1685100917;
					num = 72;
					continue;
				case 34:
					((SettingsBlock)SharedInstance).TokenLifetime = unchecked(-282178384 + 1770745286) ^ 1488566902;
					num = 68;
					continue;
				case 46:
					((SettingsBlock)SharedInstance).ConnectTimeout = 1088826266 << 6 ^ 965404288;
					num = (IsSharedInstanceNull() ? 79 : 67);
					continue;
				case 111:
					((SettingsBlock)SharedInstance).BootTimeout = ~1864613357 ^ -125445398;
					num = (IsSharedInstanceNull() ? 101 : 6);
					continue;
				case 55:
					((SettingsBlock)SharedInstance).HardLimit = unchecked((-405806934 << 3) + 2134804262) ^ -695374774;
					num = (IsSharedInstanceNull() ? 23 : 6);
					continue;
				case 29:
					((SettingsBlock)SharedInstance).SlowThreshold = unchecked(927366931 + -152493100 - -2013534176) ^ -1506559289;
					num = 115;
					continue;
				// SendTimeout in state 27 uses this same expression, so HeartbeatPeriod and
				// SendTimeout always end up equal.
				case 104:
					((SettingsBlock)SharedInstance).HeartbeatPeriod = unchecked(13852654 - 243029329) ^ -229176675;
					num = 87;
					continue;
				case 76:
					((SettingsBlock)SharedInstance).SnapshotEvery = ~-1880683459 ^ 1510973843;
					num = ((GetSharedInstance() == null) ? 59 : 42);
					continue;
				case 38:
					((SettingsBlock)SharedInstance).MaxPending = unchecked(-(1247136892)) ^ -1247136892;
					num = 6;
					continue;
				case 60:
					((SettingsBlock)SharedInstance).ClockSkew = ~-655156472 ^ 655156471;
					num = ((GetSharedInstance() == null) ? 119 : 100);
					continue;
				case 118:
					((SettingsBlock)SharedInstance).OverflowLimit = ~1312827433 ^ -1312827434;
					num = 52;
					continue;
				case 91:
					((SettingsBlock)SharedInstance).GenerationLimit = 1420638688 ^ 114936473 ^ 1383396217;
					// Next is 0, which shares its body with default, so ResizeStep is written
					// after GenerationLimit.
					num = 0;
					continue;
				case 54:
					((SettingsBlock)SharedInstance).ConcurrencyCap = 1088826266 << 6 ^ 320666071;
					num = ((GetSharedInstance() != null) ? 4 : 29);
					continue;
				case 49:
					((SettingsBlock)SharedInstance).ScaleFactor = -1254581069 << 6 ^ 110895435 ^ 787356799;
					num = 105;
					continue;
				case 88:
					((SettingsBlock)SharedInstance).LeaseSeconds = unchecked(1443655400 - -165636628) ^ 1609292028;
					num = 46;
					continue;
				case 110:
					((SettingsBlock)SharedInstance).MaxConnections = unchecked(-(-2127879901 + -1278137845)) ^ -888949550;
					num = 80;
					continue;
				case 127:
					((SettingsBlock)SharedInstance).LinkMtu = -2134398523 ^ 578053047 ^ -1565275534;
					num = 41;
					continue;
				case 25:
					((SettingsBlock)SharedInstance).Opacity = unchecked(1120769600 - 1842111543) ^ -1158715155;
					num = 99;
					continue;
				case 31:
					((SettingsBlock)SharedInstance).MinRetention = (-299406756 ^ -281160003) << 6 ^ 1185888320;
					num = 62;
					continue;
				case 41:
					((SettingsBlock)SharedInstance).CompressLevel = -250253606 << 5 ^ 581819200;
					num = 54;
					continue;
				// unchecked(-~x) negates the bitwise complement of x. Among int values, that
				// negation can overflow only for int.MinValue, and unchecked makes it wrap instead
				// of failing to compile.
				case 4:
					((SettingsBlock)SharedInstance).DrainTimeout = unchecked(-~595752991) ^ 595752992;
					num = (IsSharedInstanceNull() ? 103 : 100);
					continue;
				case 123:
					((SettingsBlock)SharedInstance).OffsetY = unchecked(-833654234 + -879627475) ^ -1713281709;
					num = 32;
					continue;
				case 3:
					((SettingsBlock)SharedInstance).SpillThreshold = unchecked(1443655400 - -165636628) ^ 1609292028;
					num = 82;
					continue;
				case 23:
					((SettingsBlock)SharedInstance).BatchSize = unchecked(-(-2127879901 + -1278137845)) ^ -1599630495;
					num = (IsSharedInstanceNull() ? 58 : 52);
					continue;
				case 116:
					((SettingsBlock)SharedInstance).ReadTimeout = -250253606 << 5 ^ 1560389460;
					num = 42;
					continue;
				case 35:
					((SettingsBlock)SharedInstance).ProfileIndex = ~1864613357 ^ -347149051;
					num = (IsSharedInstanceNull() ? 15 : 6);
					continue;
				case 102:
					((SettingsBlock)SharedInstance).TempBudget = unchecked(-(1247136892)) ^ -2124134956;
					num = ((GetSharedInstance() != null) ? 7 : 95);
					continue;
				case 20:
					((SettingsBlock)SharedInstance).DecayRate = ~-1186120938 ^ 1186120937;
					// GetSharedInstance() != null is false while sharedHolder is null, so the walk
					// continues at 57 (LogLevel).
					num = ((GetSharedInstance() != null) ? 15 : 57);
					continue;
				case 33:
					((SettingsBlock)SharedInstance).RetryDelay = unchecked(-32336 - -530414867 + 1182219323) ^ 1712601854;
					num = 125;
					continue;
				case 2:
					((SettingsBlock)SharedInstance).OffsetX = -1737155333 << 4 ^ -2024681552;
					num = (IsSharedInstanceNull() ? 48 : 15);
					continue;
				case 42:
					((SettingsBlock)SharedInstance).BackoffFactor = 770923591 >> 6 ^ 1234999573;
					num = 98;
					continue;
				case 27:
					((SettingsBlock)SharedInstance).SendTimeout = unchecked(13852654 - 243029329) ^ -229176675;
					num = ((GetSharedInstance() == null) ? 114 : 74);
					continue;
				case 93:
					((SettingsBlock)SharedInstance).ResumeDelay = 1322325780 ^ -1785548954 ^ -1223309844;
					num = 86;
					continue;
				case 51:
					((SettingsBlock)SharedInstance).MaxBacklog = unchecked(1542727227 + -1266028518) << 2 ^ 1891394794;
					num = 97;
					continue;
				case 90:
					((SettingsBlock)SharedInstance).SyncOffset = unchecked(1971190252 + 2054893334) ^ -1081926189;
					num = ((GetSharedInstance() != null) ? 1 : 51);
					continue;
				case 5:
					((SettingsBlock)SharedInstance).LeaseGrace = unchecked(-88203268 - 1651015300) ^ -1739218568;
					num = 2;
					continue;
				case 53:
					((SettingsBlock)SharedInstance).RouteCost = unchecked((-1025153027 << 1) - -2127480720) ^ 77174666;
					num = 126;
					continue;
				// First field written after creation on the null path. Shifts are
				// left-associative, so this is ((-1089436411 << 3) >> 2) ^ -31389174, and >> on
				// int is arithmetic, keeping the sign bit.
				case 128:
					((SettingsBlock)SharedInstance).CheckpointRate = -1089436411 << 3 >> 2 ^ -31389174;
					num = 4;
					continue;
				case 87:
					((SettingsBlock)SharedInstance).SessionLimit = ~(-967067339 >> 3) ^ 1935595161;
					num = ((GetSharedInstance() == null) ? 69 : 9);
					continue;
				case 126:
					((SettingsBlock)SharedInstance).WriteTimeout = -296684640 >> 4 ^ -856350636;
					num = ((GetSharedInstance() != null) ? 79 : 93);
					continue;
				case 65:
					((SettingsBlock)SharedInstance).WorkerCount = 641566148 << 3 >> 4 ^ 52347618;
					num = 70;
					continue;
				case 57:
					((SettingsBlock)SharedInstance).LogLevel = unchecked(1045208492 + 52630588) ^ 1097839080;
					num = 110;
					continue;
				case 11:
					((SettingsBlock)SharedInstance).CacheCapacity = ~999318017 >> 5 ^ -2084035972;
					num = 107;
					continue;
				case 120:
					((SettingsBlock)SharedInstance).AlignBoundary = 1603134155 >> 2 ^ 400783538;
					num = 75;
					continue;
				case 75:
					((SettingsBlock)SharedInstance).ExpiryWindow = unchecked(-(-1389196961)) ^ 562098379;
					num = 45;
					continue;
				case 18:
					((SettingsBlock)SharedInstance).RefillRate = ~(2107066330 ^ -1718207465) ^ 469664818;
					num = 26;
					continue;
				case 109:
					((SettingsBlock)SharedInstance).PaddingBlock = -250253606 << 5 ^ 581819200;
					num = (IsSharedInstanceNull() ? 1 : 0);
					continue;
				case 71:
					((SettingsBlock)SharedInstance).GracePeriod = unchecked(927366931 + -152493100 - -2013534176) ^ -852133860;
					num = (IsSharedInstanceNull() ? 49 : 14);
					continue;
				case 66:
					((SettingsBlock)SharedInstance).FlushInterval = unchecked(-286668149 - 1338795265) ^ -799923561;
					num = 64;
					continue;
				case 115:
					((SettingsBlock)SharedInstance).Timeout = -201793874 << 3 ^ -364801739;
					num = 92;
					continue;
				case 45:
					((SettingsBlock)SharedInstance).HistoryLength = 1088826266 << 6 ^ 965404288;
					num = ((GetSharedInstance() != null) ? 17 : 30);
					continue;
				case 105:
					((SettingsBlock)SharedInstance).SpinCount = ~-1157756493 ^ 1204291628;
					num = 67;
					continue;
				case 36:
					((SettingsBlock)SharedInstance).ScanDepth = unchecked((-596837964 << 1) + 1038023753) ^ -155652175;
					num = (IsSharedInstanceNull() ? 94 : 36);
					continue;
				case 40:
					((SettingsBlock)SharedInstance).IdleTimeout = unchecked(-(1748312990 - 276853757)) ^ -1930503965;
					num = 44;
					continue;
				case 69:
					((SettingsBlock)SharedInstance).PrefetchCount = 1592657240 >> 4 ^ 99541077;
					num = 13;
					continue;
				case 63:
					((SettingsBlock)SharedInstance).DispatchDelay = 1322325780 ^ -1785548954 ^ -2090869773;
					num = 43;
					continue;
				case 95:
					((SettingsBlock)SharedInstance).HashSeed = 770923591 >> 6 ^ 12045681;
					num = 60;
					continue;
				case 84:
					((SettingsBlock)SharedInstance).ResendLimit = unchecked(-~-898658317) ^ -898658316;
					num = 96;
					continue;
				case 48:
					((SettingsBlock)SharedInstance).ProbeBurst = (-299406756 ^ -281160003) << 6 ^ 1185888320;
					num = 61;
					continue;
				case 10:
					((SettingsBlock)SharedInstance).QueueDepth = 770923591 >> 6 ^ 591914014;
					num = 33;
					continue;
				case 16:
					((SettingsBlock)SharedInstance).FetchSize = -754060466 >> 5 ^ -1778906556;
					num = 78;
					continue;
				case 30:
					((SettingsBlock)SharedInstance).SweepInterval = ~-655156472 ^ 655156471;
					num = 104;
					continue;
				case 8:
					((SettingsBlock)SharedInstance).BucketCount = unchecked(722604017 + 1622994242) ^ -1949369037;
					num = 40;
					continue;
				case 99:
					((SettingsBlock)SharedInstance).GatewayPort = 1322325780 ^ -1785548954 ^ -616318862;
					num = (IsSharedInstanceNull() ? 5 : 2);
					continue;
				// State 0 and any num value without a case of its own share this body and continue
				// at 123 (OffsetY). A mistyped next state therefore writes ResizeStep again and
				// goes on, rather than throwing.
				case 0:
				default:
					((SettingsBlock)SharedInstance).ResizeStep = -296684640 >> 4 ^ -1019159018;
					num = 123;
					continue;
				case 117:
					((SettingsBlock)SharedInstance).ScratchSize = -1737155333 << 4 ^ -2024681552;
					num = 9;
					continue;
				case 56:
					((SettingsBlock)SharedInstance).MinFrameSize = ~(2107066330 ^ -1718207465) ^ 469664818;
					num = 124;
					continue;
				case 24:
					((SettingsBlock)SharedInstance).PoolSize = (1473570694 ^ 965633347) << 3 ^ 1926501928;
					num = (IsSharedInstanceNull() ? 89 : 68);
					continue;
				case 47:
					((SettingsBlock)SharedInstance).ProbeTimeout = unchecked(340971961 + 2080082690) >> 6 ^ -515914558;
					num = ((GetSharedInstance() != null) ? 115 : 117);
					continue;
				case 13:
					((SettingsBlock)SharedInstance).ColorDepth = -1254581069 << 6 ^ 110895435 ^ 1220218251;
					num = 14;
					continue;
				case 62:
					((SettingsBlock)SharedInstance).LatchWindow = -1254581069 << 6 ^ 110895435 ^ 208330554;
					num = 20;
					continue;
				case 22:
					((SettingsBlock)SharedInstance).TimeBudget = -1737155333 << 4 ^ -988856106;
					num = 85;
					continue;
				case 124:
					((SettingsBlock)SharedInstance).MinBacklog = unchecked(-88203268 - 1651015300) ^ -1739218568;
					num = 3;
					continue;
				case 39:
					((SettingsBlock)SharedInstance).FrameRate = unchecked(1236226975 - 550484317) ^ 1453713542;
					num = 71;
					continue;
				case 52:
					((SettingsBlock)SharedInstance).RelayCount = unchecked(~-1192501258 + -1016687813) ^ 175813444;
					num = 55;
					continue;
				// The sole exit. On the null-sharedHolder path it is reached from 113
				// (SegmentBytes) after every other field has been written. When GetSharedInstance
				// is non-null, 45 and 125 also jump here.
				case 17:
					return;
				case 108:
					((SettingsBlock)SharedInstance).AckWindow = -922944992 << 2 ^ 445237455;
					num = 106;
					continue;
				case 119:
					((SettingsBlock)SharedInstance).SaltLength = unchecked(~-1192501258 + -1016687813) ^ 175813444;
					num = 120;
					continue;
				case 37:
					((SettingsBlock)SharedInstance).HeapSlack = unchecked(-~-898658317) ^ -898658316;
					num = 73;
					continue;
				case 73:
					((SettingsBlock)SharedInstance).RetryCeiling = unchecked(-~-898658317) ^ -1196804367;
					num = ((GetSharedInstance() != null) ? 22 : 39);
					continue;
				case 59:
					((SettingsBlock)SharedInstance).TickRate = -1114265408 << 5 ^ -1308711092;
					num = 81;
					continue;
				case 103:
					((SettingsBlock)SharedInstance).SeedOffset = unchecked(-88203268 - 1651015300) ^ -1207463647;
					num = 66;
					continue;
				// Evaluated as ((-1725427019 << 1) ^ 1531441360) ^ 1763169722. Since XOR is
				// associative and commutative, regrouping these three operands cannot change the
				// stored value.
				case 101:
					((SettingsBlock)SharedInstance).TimeoutMultiplier = -1725427019 << 1 ^ 1531441360 ^ 1763169722;
					num = 11;
					continue;
				case 21:
					((SettingsBlock)SharedInstance).IdleBackoff = unchecked(976120497 - -466601662) ^ 423843539;
					num = 121;
					continue;
				case 28:
					((SettingsBlock)SharedInstance).ChecksumMode = 1088826266 << 6 ^ 357569580;
					num = (IsSharedInstanceNull() ? 24 : 13);
					continue;
				case 19:
					((SettingsBlock)SharedInstance).LingerMs = unchecked(-(-265683078)) ^ 1319259550;
					num = 90;
					continue;
				case 26:
					((SettingsBlock)SharedInstance).RecycleAge = unchecked(-(691966021)) << 2 ^ 1527103212;
					num = (IsSharedInstanceNull() ? 113 : 111);
					continue;
				case 64:
					((SettingsBlock)SharedInstance).ElectionTimeout = unchecked(-(-1389196961)) ^ 58511346;
					num = ((GetSharedInstance() == null) ? 83 : 44);
					continue;
				case 85:
					((SettingsBlock)SharedInstance).MaxRedirects = ~999318017 >> 5 ^ -890629962;
					num = 7;
					continue;
				case 97:
					((SettingsBlock)SharedInstance).WaitBudget = ~(2107066330 ^ -1718207465) ^ 469664818;
					num = (IsSharedInstanceNull() ? 63 : 18);
					continue;
				case 68:
					((SettingsBlock)SharedInstance).Padding = unchecked(1236226975 - 550484317) ^ 1019935376;
					num = 109;
					continue;
				}
			}
		}

		/// <summary>
		/// Tests sharedHolder, not SharedInstance. PopulateSettings uses it as one of its two
		/// branch tests, so its result decides steps such as 70 going to 47.
		/// </summary>
		internal static bool IsSharedInstanceNull()
		{
			return sharedHolder == null;
		}

		/// <summary>
		/// Casts sharedHolder to SettingsBlock with no type check: a null holder yields null, and a
		/// holder of another type throws InvalidCastException. It reads sharedHolder, not
		/// SharedInstance.
		/// </summary>
		internal static SettingsBlock GetSharedInstance()
		{
			return (SettingsBlock)sharedHolder;
		}
	}
}
