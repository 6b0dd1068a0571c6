using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

/// <summary>
/// A TCP connection to a LocalTCPServer of another window on 127.0.0.1:port. Messages are string arrays; the
/// reading thread queues them and Update raises them on the main thread (MessageReceived gets the array joined
/// with '|'). SendArray connects first when needed. A lost connection quits the program when quitOnDisconnect.
/// </summary>
public class LocalTCPClient : MonoBehaviour
{
	public int port;
	public bool quitOnDisconnect;

	public event Action<string> MessageReceived;
	public event Action<string[]> ArrayMessageReceived;
	public event Action<bool> ConnectionStateChanged;

	TcpClient client;
	BinaryWriter writer;
	readonly ConcurrentQueue<string[]> received = new ConcurrentQueue<string[]>();

	void Update()
	{
		string[] msg;
		while (received.TryDequeue(out msg))
		{
			if (msg == null)
			{
				Closed();
				continue;
			}

			if (MessageReceived != null) MessageReceived(string.Join("|", msg));
			if (ArrayMessageReceived != null) ArrayMessageReceived(msg);
		}
	}

	void OnDestroy()
	{
		Close();
	}

	public void Connect()
	{
		if (client != null) return;

		try
		{
			client = new TcpClient();
			client.Connect(IPAddress.Loopback, port);
			writer = new BinaryWriter(client.GetStream());
			var reader = new BinaryReader(client.GetStream());
			var c = client;
			new Thread(() => Read(c, reader)) { IsBackground = true }.Start();
		}
		catch (SocketException)
		{
			Closed();
			return;
		}

		if (ConnectionStateChanged != null) ConnectionStateChanged(true);
	}

	public void Disconnect()
	{
		if (client == null) return;

		Close();
		Closed();
	}

	public void SendArray(params string[] msg)
	{
		Connect();
		if (client == null) return;

		try
		{
			LocalTCPServer.Write(writer, msg);
		}
		catch (IOException)
		{
			Disconnect();
		}
	}

	void Read(TcpClient c, BinaryReader reader)
	{
		try
		{
			while (true) received.Enqueue(LocalTCPServer.Read(reader));
		}
		catch (Exception)
		{
			// The end of a connection this side closed is no news.
			if (c == client) received.Enqueue(null);
		}
	}

	// client is cleared before closing, so the reading thread knows the end as this side's.
	void Close()
	{
		var c = client;
		client = null;
		writer = null;
		if (c != null) c.Close();
	}

	void Closed()
	{
		Close();
		if (ConnectionStateChanged != null) ConnectionStateChanged(false);
		if (quitOnDisconnect) Application.Quit();
	}
}
