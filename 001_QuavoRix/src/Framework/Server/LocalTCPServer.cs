using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

/// <summary>
/// Listens on 127.0.0.1:port (0: a free port, written back to port) while enabled, for the LocalTCPClients of other
/// windows. Each client gets the next index. The reading threads queue the clients' string arrays and Update
/// raises them on the main thread.
/// </summary>
public class LocalTCPServer : MonoBehaviour
{
	public int port;

	public event Action<string[], int, LocalTCPServer> ArrayMessageReceivedFromClient;

	TcpListener listener;
	readonly List<BinaryWriter> clients = new List<BinaryWriter>();
	readonly ConcurrentQueue<KeyValuePair<int, string[]>> received = new ConcurrentQueue<KeyValuePair<int, string[]>>();

	void OnEnable()
	{
		listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		port = ((IPEndPoint) listener.LocalEndpoint).Port;
		var l = listener;
		new Thread(() => Accept(l)) { IsBackground = true }.Start();
	}

	void OnDisable()
	{
		listener.Stop();
		lock (clients)
		{
			foreach (var c in clients) if (c != null) c.Close();
			clients.Clear();
		}
	}

	void Update()
	{
		KeyValuePair<int, string[]> msg;
		while (received.TryDequeue(out msg))
		{
			if (ArrayMessageReceivedFromClient != null) ArrayMessageReceivedFromClient(msg.Value, msg.Key, this);
		}
	}

	/// <summary>False when that client is gone.</summary>
	public bool SendArray(int client, params string[] msg)
	{
		lock (clients)
		{
			if (client < 0 || client >= clients.Count || clients[client] == null) return false;

			try
			{
				Write(clients[client], msg);
				return true;
			}
			catch (IOException)
			{
				clients[client] = null;
				return false;
			}
		}
	}

	public void SendArray(params string[] msg)
	{
		int count;
		lock (clients) count = clients.Count;
		for (int i = 0; i < count; i++) SendArray(i, msg);
	}

	void Accept(TcpListener l)
	{
		try
		{
			while (true)
			{
				var stream = l.AcceptTcpClient().GetStream();
				int index;
				lock (clients)
				{
					index = clients.Count;
					clients.Add(new BinaryWriter(stream));
				}
				new Thread(() => ReadClient(index, new BinaryReader(stream))) { IsBackground = true }.Start();
			}
		}
		catch (Exception)
		{
			// The listener was stopped.
		}
	}

	void ReadClient(int index, BinaryReader reader)
	{
		try
		{
			while (true) received.Enqueue(new KeyValuePair<int, string[]>(index, Read(reader)));
		}
		catch (Exception)
		{
			lock (clients) if (index < clients.Count) clients[index] = null;
		}
	}

	// A message: the number of strings, then each string.
	internal static void Write(BinaryWriter writer, string[] msg)
	{
		writer.Write(msg.Length);
		foreach (var s in msg) writer.Write(s ?? string.Empty);
		writer.Flush();
	}

	internal static string[] Read(BinaryReader reader)
	{
		var msg = new string[reader.ReadInt32()];
		for (int i = 0; i < msg.Length; i++) msg[i] = reader.ReadString();
		return msg;
	}
}
