// Plain stand-in for a VXL peer: a TCP server on 127.0.0.1 holding named items, answering the
// PhiTCPIP line protocol (see PhiTCPIPClientHandler.cs). The tree holds no VXL server side.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public sealed class PhiTCPIPServer : IDisposable
{
	private readonly TcpListener _listener;
	private readonly Dictionary<string, CValorDado> _items = new Dictionary<string, CValorDado>();
	private volatile bool _stopped;

	/// <summary>
	/// Listens on 127.0.0.1 (port 0: any free port, see Port).
	/// </summary>
	public PhiTCPIPServer(int port = 0)
	{
		_listener = new TcpListener(IPAddress.Loopback, port);
		_listener.Start();
		new Thread(Accept) { IsBackground = true }.Start();
	}

	public ushort Port => (ushort)((IPEndPoint)_listener.LocalEndpoint).Port;

	/// <summary>
	/// Sets an item (int, double, bool or string) with good quality and the current time.
	/// </summary>
	public void SetValue(string item, object value)
	{
		CValorDado v = new CValorDado { m_nQualidade = 192, m_nTipoTimestamp = 2, m_nTimestamp = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds() };
		switch (value)
		{
			case int i: v.m_nTipoValor = 2; v.m_nValor = i; break;
			case double d: v.m_nTipoValor = 8; v.m_dValor = d; break;
			case bool b: v.m_nTipoValor = 9; v.m_bValor = b; break;
			default: v.m_nTipoValor = 10; v.m_szValor = Convert.ToString(value); break;
		}
		lock (_items)
			_items[item] = v;
	}

	/// <summary>
	/// The item's value as its protocol text, null when the server does not hold it.
	/// </summary>
	public string GetValue(string item)
	{
		lock (_items)
			return _items.TryGetValue(item, out CValorDado v) ? PhiTCPIPClientHandler.Encode(v).Split('\t')[4] : null;
	}

	private void Accept()
	{
		while (!_stopped)
		{
			TcpClient client;
			try
			{
				client = _listener.AcceptTcpClient();
			}
			catch (Exception)
			{
				return;
			}
			new Thread(() => Serve(client)) { IsBackground = true }.Start();
		}
	}

	private void Serve(TcpClient client)
	{
		using (client)
		{
			try
			{
				var reader = new StreamReader(client.GetStream(), Encoding.UTF8);
				var writer = new StreamWriter(client.GetStream(), new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
				string line;
				while (!_stopped && (line = reader.ReadLine()) != null)
					writer.WriteLine(Answer(line));
			}
			catch (Exception)
			{
			}
		}
	}

	private string Answer(string line)
	{
		string[] f = line.Split(new[] { '\t' }, 3);
		lock (_items)
		{
			switch (f[0])
			{
				case "R":
					return f.Length > 1 && _items.TryGetValue(f[1], out CValorDado v) ? "V\t" + PhiTCPIPClientHandler.Encode(v) : "E\t2";
				case "W":
					if (f.Length < 3)
						return "E\t1";
					_items[f[1]] = PhiTCPIPClientHandler.Decode("V\t" + f[2]);
					return "K";
				case "L":
					return string.Join("\t", new[] { "I" }.Concat(_items.Keys));
				default:
					return "E\t1";
			}
		}
	}

	public void Dispose()
	{
		_stopped = true;
		_listener.Stop();
	}
}
