// Stand-in for the PhiTCPIP client suite: the native TCP/IP client of VXL servers and its interop
// declarations (data structures, callbacks, PhiTCPIPClientHandler), as VXLEngine (116) calls them.
// The native library is not in the tree; this managed client keeps the same contract: servers are
// addressed by index, groups by id, each group holds item bodies and the callbacks through which
// the caller supplies (GetData) and receives (SetData) values, and chooses the items of each read
// or write (IncluiNaLista). A value the server cannot give comes through SetData flagged with its
// error, so the status-only callback (SetStatus) is not called. Every call returns 0 on success.
//
// Line protocol (UTF-8, one request and one answer per line, fields split by tabs):
//   R <item>                                   -> V <type> <quality> <tsType> <timestamp> <value>
//                                                 or E <error code> (unknown item)
//   W <item> <type> <quality> <tsType> <timestamp> <value>  -> K
//   L                                          -> I <item> <item> ...
// <type> and <tsType> are CValorDado's m_nTipoValor and m_nTipoTimestamp codes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;

public struct CBodyTCPIP
{
	public bool m_bHistorico;
	public bool m_bValidItem;
	public string m_pszItem;
	public long m_nIndexBody;
	public ulong m_nTamVetorValorDado;
	public IntPtr m_pValorDado;
}

public struct CValorDado
{
	public bool m_bDadoComErro;
	public int m_nCodigoErro;
	public byte m_nQualidade;
	public ushort m_nTipoValor;
	public short m_snValor;
	public int m_nValor;
	public long m_llValor;
	public ushort m_usnValor;
	public uint m_unValor;
	public ulong m_ullValor;
	public float m_fValor;
	public double m_dValor;
	public bool m_bValor;
	public string m_szValor;
	public ushort m_nTipoTimestamp;
	public int m_nTimestamp;
	public long m_llTimestamp;
}

public delegate void PhiTCPIPLogCallback(string sLog);
public delegate void PhiTCPIPSetValorDado(ref CBodyTCPIP pDado, ref CValorDado pValor);
public delegate void PhiTCPIPGetValorDado(ref CBodyTCPIP pDado, uint nIndice, ref CValorDado pValor);
public delegate int PhiTCPIPGetData(ref CBodyTCPIP pDado, PhiTCPIPSetValorDado pCallback);
public delegate int PhiTCPIPSetData(ref CBodyTCPIP pDado, PhiTCPIPGetValorDado pCallback);
public delegate int PhiTCPIPSetStatus(ref CBodyTCPIP pDado, PhiTCPIPGetValorDado pCallback);
public delegate bool PhiTCPIPIncluiNaLista(ref CBodyTCPIP pDado, bool bRead);

public static class PhiTCPIPClientHandler
{
	private sealed class Group
	{
		public PhiTCPIPGetData GetData;
		public PhiTCPIPSetData SetData;
		public PhiTCPIPIncluiNaLista IncluiNaLista;
		public List<CBodyTCPIP> Items = new List<CBodyTCPIP>();
	}

	private sealed class Server
	{
		public string Ip;
		public ushort Port;
		public TcpClient Client;
		public StreamReader Reader;
		public StreamWriter Writer;
		public int NextGroup = 1;
		public Dictionary<int, Group> Groups = new Dictionary<int, Group>();
		public bool Connected => Client != null && Client.Connected;
	}

	private static readonly object s_lock = new object();
	private static readonly Dictionary<int, Server> s_servers = new Dictionary<int, Server>();
	private static int s_nextServer = 1;
	private static PhiTCPIPLogCallback s_log;

	public static int InitializeSuite(PhiTCPIPLogCallback log)
	{
		s_log = log;
		return 0;
	}

	public static int Uninitialize()
	{
		lock (s_lock)
		{
			foreach (Server server in s_servers.Values)
				Close(server);
			s_servers.Clear();
		}
		return 0;
	}

	/// <summary>
	/// Connects to ip:port. An index already given out keeps its groups (a reconnection);
	/// otherwise a new index is returned in serverIndex. 1 when the server cannot be reached.
	/// </summary>
	public static int Connect(string ip, ushort port, int timeoutMs, ref int serverIndex)
	{
		lock (s_lock)
		{
			if (!s_servers.TryGetValue(serverIndex, out Server server))
			{
				server = new Server();
				serverIndex = s_nextServer++;
				s_servers.Add(serverIndex, server);
			}
			server.Ip = ip;
			server.Port = port;
			Close(server);
			TcpClient client = new TcpClient();
			try
			{
				if (!client.ConnectAsync(ip, port).Wait(timeoutMs))
					throw new TimeoutException();
			}
			catch (Exception e)
			{
				client.Dispose();
				Log($"PhiTCPIP: connection to {ip}:{port} failed: {e.GetBaseException().Message}");
				return 1;
			}
			server.Client = client;
			NetworkStream stream = client.GetStream();
			stream.ReadTimeout = stream.WriteTimeout = Math.Max(timeoutMs, 1000);
			server.Reader = new StreamReader(stream, Encoding.UTF8);
			server.Writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
			return 0;
		}
	}

	public static int Disconnect(int serverIndex)
	{
		lock (s_lock)
		{
			if (!s_servers.TryGetValue(serverIndex, out Server server))
				return 1;
			Close(server);
			return 0;
		}
	}

	/// <summary>
	/// 0 while the connection of the server is open.
	/// </summary>
	public static int isServerOnline(int serverIndex)
	{
		lock (s_lock)
			return s_servers.TryGetValue(serverIndex, out Server server) && server.Connected ? 0 : 1;
	}

	public static int AddGroupSuite(int serverIndex, ref int groupId, PhiTCPIPGetData getData, PhiTCPIPSetData setData, PhiTCPIPSetStatus setStatus, PhiTCPIPIncluiNaLista incluiNaLista)
	{
		lock (s_lock)
		{
			if (!s_servers.TryGetValue(serverIndex, out Server server))
				return 1;
			groupId = server.NextGroup++;
			server.Groups.Add(groupId, new Group { GetData = getData, SetData = setData, IncluiNaLista = incluiNaLista });
			return 0;
		}
	}

	public static int AddItemGroupSuite(int serverIndex, int groupId, ref CBodyTCPIP body)
	{
		lock (s_lock)
		{
			Group group = FindGroup(serverIndex, groupId);
			if (group == null)
				return 1;
			group.Items.Add(body);
			return 0;
		}
	}

	public static int RemoveItemGroupSuite(int serverIndex, int groupId, ref CBodyTCPIP body)
	{
		lock (s_lock)
		{
			Group group = FindGroup(serverIndex, groupId);
			if (group == null)
				return 1;
			long index = body.m_nIndexBody;
			string item = body.m_pszItem;
			return group.Items.RemoveAll(b => b.m_nIndexBody == index && b.m_pszItem == item) > 0 ? 0 : 2;
		}
	}

	/// <summary>
	/// Reads from the server every item of the group the caller includes for reading, and hands
	/// each value to the group's SetData (an item the server does not hold comes with an error).
	/// </summary>
	public static int ReadGroupValue(int serverIndex, int groupId)
	{
		lock (s_lock)
		{
			Group group = FindGroup(serverIndex, groupId);
			if (group == null)
				return 1;
			Server server = s_servers[serverIndex];
			if (!server.Connected)
				return 2;
			foreach (CBodyTCPIP item in group.Items.ToList())
			{
				CBodyTCPIP body = item;
				if (!group.IncluiNaLista(ref body, true))
					continue;
				string answer = Request(server, "R\t" + body.m_pszItem);
				if (answer == null)
					return 3;
				CValorDado value = Decode(answer);
				body.m_nTamVetorValorDado = 1;
				group.SetData(ref body, (ref CBodyTCPIP b, uint i, ref CValorDado v) => v = value);
			}
			return 0;
		}
	}

	/// <summary>
	/// Sends to the server the value the group's GetData gives for every item the caller includes
	/// for writing.
	/// </summary>
	public static int WriteGroupValue(int serverIndex, int groupId)
	{
		lock (s_lock)
		{
			Group group = FindGroup(serverIndex, groupId);
			if (group == null)
				return 1;
			Server server = s_servers[serverIndex];
			if (!server.Connected)
				return 2;
			foreach (CBodyTCPIP item in group.Items.ToList())
			{
				CBodyTCPIP body = item;
				if (!group.IncluiNaLista(ref body, false))
					continue;
				CValorDado value = new CValorDado();
				if (group.GetData(ref body, (ref CBodyTCPIP b, ref CValorDado v) => value = v) != 0)
					continue;
				if (Request(server, "W\t" + body.m_pszItem + "\t" + Encode(value)) == null)
					return 3;
			}
			return 0;
		}
	}

	/// <summary>
	/// Item names the server at ip:port holds (for browsing), empty when it cannot be reached.
	/// </summary>
	public static string[] BrowseItems(string ip, ushort port, int timeoutMs)
	{
		int index = 0;
		if (Connect(ip, port, timeoutMs, ref index) != 0)
			return new string[0];
		try
		{
			string answer = Request(s_servers[index], "L");
			return answer == null ? new string[0] : answer.Split('\t').Skip(1).ToArray();
		}
		finally
		{
			lock (s_lock)
			{
				Close(s_servers[index]);
				s_servers.Remove(index);
			}
		}
	}

	private static Group FindGroup(int serverIndex, int groupId)
	{
		return s_servers.TryGetValue(serverIndex, out Server server) && server.Groups.TryGetValue(groupId, out Group group) ? group : null;
	}

	private static string Request(Server server, string line)
	{
		try
		{
			server.Writer.WriteLine(line);
			string answer = server.Reader.ReadLine();
			if (answer == null)
				throw new IOException("connection closed");
			return answer;
		}
		catch (Exception e)
		{
			Log($"PhiTCPIP: {server.Ip}:{server.Port}: {e.GetBaseException().Message}");
			Close(server);
			return null;
		}
	}

	private static void Close(Server server)
	{
		server.Client?.Dispose();
		server.Client = null;
		server.Reader = null;
		server.Writer = null;
	}

	private static void Log(string text)
	{
		s_log?.Invoke(text);
	}

	/// <summary>
	/// "type quality tsType timestamp value" of a value.
	/// </summary>
	public static string Encode(CValorDado v)
	{
		long timestamp = v.m_nTipoTimestamp == 1 ? v.m_llTimestamp : v.m_nTimestamp;
		return string.Join("\t", v.m_nTipoValor, v.m_nQualidade, v.m_nTipoTimestamp, timestamp, ValueText(v));
	}

	private static string ValueText(CValorDado v)
	{
		CultureInfo c = CultureInfo.InvariantCulture;
		switch (v.m_nTipoValor % 100)
		{
			case 1: return v.m_snValor.ToString(c);
			case 2: return v.m_nValor.ToString(c);
			case 3: return v.m_llValor.ToString(c);
			case 4: return v.m_usnValor.ToString(c);
			case 5: return v.m_unValor.ToString(c);
			case 6: return v.m_ullValor.ToString(c);
			case 7: return v.m_fValor.ToString("R", c);
			case 8: return v.m_dValor.ToString("R", c);
			case 9: return v.m_bValor ? "1" : "0";
			default: return v.m_szValor ?? "";
		}
	}

	/// <summary>
	/// The value of a "V ..." answer; an "E code" answer gives a value flagged with the error.
	/// </summary>
	public static CValorDado Decode(string answer)
	{
		string[] f = answer.Split(new[] { '\t' }, 6);
		CValorDado v = new CValorDado();
		if (f[0] != "V" || f.Length < 6)
		{
			v.m_bDadoComErro = true;
			v.m_nCodigoErro = f.Length > 1 && int.TryParse(f[1], out int code) ? code : -1;
			return v;
		}
		CultureInfo c = CultureInfo.InvariantCulture;
		v.m_nTipoValor = ushort.Parse(f[1], c);
		v.m_nQualidade = byte.Parse(f[2], c);
		v.m_nTipoTimestamp = ushort.Parse(f[3], c);
		long timestamp = long.Parse(f[4], c);
		if (v.m_nTipoTimestamp == 1)
			v.m_llTimestamp = timestamp;
		else
			v.m_nTimestamp = (int)timestamp;
		string s = f[5];
		switch (v.m_nTipoValor % 100)
		{
			case 1: v.m_snValor = short.Parse(s, c); break;
			case 2: v.m_nValor = int.Parse(s, c); break;
			case 3: v.m_llValor = long.Parse(s, c); break;
			case 4: v.m_usnValor = ushort.Parse(s, c); break;
			case 5: v.m_unValor = uint.Parse(s, c); break;
			case 6: v.m_ullValor = ulong.Parse(s, c); break;
			case 7: v.m_fValor = float.Parse(s, c); break;
			case 8: v.m_dValor = double.Parse(s, c); break;
			case 9: v.m_bValor = s == "1"; break;
			default: v.m_szValor = s; break;
		}
		return v;
	}
}
