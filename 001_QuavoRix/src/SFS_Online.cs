/*
 * Runs one SmartFoxServer client for the game: it connects (optionally with encryption), logs in
 * and out, switches zones and rooms, and sends extension requests. Most Definition methods store
 * the caller's callbacks in fields and send a request, and the matching SFS event handler later
 * invokes and clears those callbacks. The client lives in a static field that is set back to null
 * after a failed connection, a lost connection or KillConnection, and the getter then builds a new
 * one, so listeners have to be attached again through AssignListeners. Extension calls with
 * callbacks wait in pendingReqs until a response with the same command name arrives or a
 * ten-second timeout fails them. A five-second ping loop disconnects after repeated unanswered
 * pings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using Facebook.Unity;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Util;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Overrides the Definition hooks of SFS; all instances share the static client below, while the
/// callback fields belong to each instance.
/// </summary>
public class SFS_Online : SFS
{
	// The one and only SFS handle
	static SmartFox _sfs = null;

	/// <summary>
	/// Bookkeeping for one ExtensionCallDefinition call, kept in pendingReqs until a response with
	/// the same command or the timeout removes it.
	/// </summary>
	class CallExtReq
	{
		public string _cmd;
		public Action<SFSObject> _successCallback;
		public Action<string> _failureCallback;
		/// <summary>
		/// Handle of the timeout coroutine; on completion it is nulled but not stopped, so
		/// ExtReqTimeout checks pendingReqs itself before failing the call.
		/// </summary>
		public Coroutine _timeoutCr;
	}

	/// <summary>
	/// Lazily creates the client with the debugGlobal flag and turns BlueBox off when the config
	/// disallows it; the getter never returns null, so any read after a reset creates a new,
	/// unconnected client.
	/// </summary>
	public new static SmartFox sfs
	{
		get
		{
			if (_sfs == null)
			{
				_sfs = new SmartFox(debugGlobal);
				if (!allowBlueBox)
				{
					_sfs.UseBlueBox = false;
				}
			}

			return _sfs;
		}
	}

	public static string serverHost { get { return ServerConfig.serverAddress; } }

	public static int serverPort { get { return ServerConfig.serverPort; } }

	public static bool allowBlueBox { get { return ServerConfig.allowBlueBox; } }

	public static bool useEncryption { get { return ServerConfig.useEncryption; } }

	/// <summary>
	/// Only used in the encrypted path, where ConfigData is filled in field by field.
	/// </summary>
	int httpPort = 8080;
	int httpsPort = 8443;
	/// <summary>
	/// Colour tags for the timestamp of sent and received extension log lines.
	/// </summary>
	HexColor extSentColor = new HexColor("00CAFEFF");
	HexColor extResColor = new HexColor("00FE8AFF");

	// Implementation

	static bool debugGlobal = false;
	/// <summary>
	/// While true, OnExtensionResponse drops every extension response, ping replies included, so
	/// pending calls can only time out and the ping counter keeps rising.
	/// </summary>
	public bool blockEvents;
	bool listenersAssigned = false;
	bool waitingForCallback = false;

	/// <summary>
	/// Connection callbacks; DisconnectDefinition reuses connectionFailureAction so a finished
	/// disconnect is reported through the connection-lost event.
	/// </summary>
	Action connectionSuccessAction;

	Action<string> connectionFailureAction;
	Action loginSuccessAction;
	Action logoutAction;
	Action<string> loginFailureAction;
	/// <summary>
	/// joinRoomFailureAction serves SwitchRoomDefinition and joinRoomFailureAction2 serves
	/// JoinRoomDefinition; the join handlers invoke or clear both.
	/// </summary>
	Action joinRoomSuccessAction;
	Action joinRoomFailureAction;

	Action<string> joinRoomFailureAction2;
	Action leaveRoomSuccessAction;
	Action leaveRoomFailureAction;

	/// <summary>
	/// Pings sent since the last ping reply; OnExtensionResponse resets it when a P response
	/// arrives.
	/// </summary>
	private int nonReturnedP = 0;

	/// <summary>
	/// Pending callback-style extension calls in send order; a response resolves the earliest entry
	/// with a matching command.
	/// </summary>
	List<CallExtReq> pendingReqs = new List<CallExtReq>();
	List<BaseEvent> lastExtResEvts = new List<BaseEvent>();

	bool extrq;

	/// <summary>
	/// The listenersAssigned guard keeps listeners from being added twice; stopping the coroutine
	/// by name first keeps a re-enable from starting a second ping loop.
	/// </summary>
	private void OnEnable()
	{
		AssignListeners();
		StopCoroutine("Ping_c");
		StartCoroutine("Ping_c");
	}

	/// <summary>
	/// While disabled, no SFS events reach this component until it is enabled again or
	/// ConnectDefinition reattaches listeners.
	/// </summary>
	private void OnDisable()
	{
		DeassignListeners();
	}

	// Update is called once per frame
	void Update()
	{
		if (sfs != null)
		{
			sfs.ProcessEvents();
		}

		// Catches a dropped socket that produced no CONNECTION_LOST event; OnConnectionLost clears
		// connectedToServer, so this fires once per loss.
		if (connectedToServer && !sfs.IsConnected)
		{
			OnConnectionLost("UNKNOWN");
		}
	}

	/// <summary>
	/// Keep-alive loop: every 5 seconds while connected it sends a P extension request and counts
	/// it. Example: four unanswered pings raise the counter to 4, and the next tick, about 25
	/// seconds after the last reply, sees 4 &gt; 3, resets the counter and disconnects.
	/// </summary>
	IEnumerator Ping_c()
	{
		// One empty object is reused for every ping.
		var so = new SFSObject();

		while (true)
		{
			yield return new WaitForSeconds(5f);
			if (connectedToServer)
			{
				if (nonReturnedP > 3)
				{
					nonReturnedP = 0;
					Disconnect();
				}
				else
				{
					sfs.Send(new ExtensionRequest("P", so));
					nonReturnedP++;
				}
			}
		}
	}

	/// <summary>
	/// Registers every handler on the current client; it has to run again after _sfs is replaced,
	/// which works because DeassignListeners resets the guard.
	/// </summary>
	void AssignListeners()
	{
		if (!listenersAssigned)
		{
			sfs.AddEventListener(SFSEvent.CONNECTION, OnConnection);
			sfs.AddEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
			sfs.AddEventListener(SFSEvent.CONNECTION_RETRY, OnConnectionRetry);
			sfs.AddEventListener(SFSEvent.CONNECTION_RESUME, OnConnectionResume);
			sfs.AddEventListener(SFSEvent.CRYPTO_INIT, OnCryptoInit);

			sfs.AddEventListener(SFSEvent.LOGIN, OnLogin);
			sfs.AddEventListener(SFSEvent.LOGIN_ERROR, OnLoginError);
			sfs.AddEventListener(SFSEvent.LOGOUT, OnLogout);

			sfs.AddEventListener(SFSEvent.ROOM_JOIN, OnRoomJoin);
			sfs.AddEventListener(SFSEvent.ROOM_JOIN_ERROR, OnRoomJoinError);
			sfs.AddEventListener(SFSEvent.ROOM_REMOVE, OnRoomRemove);
			sfs.AddEventListener(SFSEvent.USER_ENTER_ROOM, OnRoomEnter);
			sfs.AddEventListener(SFSEvent.USER_EXIT_ROOM, OnRoomExit);
			// Both spectator and player switches share one handler that only refreshes that room's
			// player list.
			sfs.AddEventListener(SFSEvent.SPECTATOR_TO_PLAYER, OnRoomPlayerUpdate);
			sfs.AddEventListener(SFSEvent.PLAYER_TO_SPECTATOR, OnRoomPlayerUpdate);

			sfs.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);

			sfs.AddEventListener(SFSEvent.PUBLIC_MESSAGE, OnNewPublicMessageReceived);

			sfs.AddEventListener(SFSEvent.ROOM_VARIABLES_UPDATE, OnRoomVariableUpdate);
			sfs.AddEventListener(SFSEvent.USER_VARIABLES_UPDATE, OnUserVariableUpdate);

			sfs.AddEventListener(SFSEvent.ROOM_GROUP_SUBSCRIBE, OnRoomGroupSubscribe);
			sfs.AddEventListener(SFSEvent.ROOM_GROUP_SUBSCRIBE_ERROR, OnRoomGroupSubscribeError);

			sfs.AddEventListener(SFSEvent.ROOM_ADD, OnRoomAdd);

			listenersAssigned = true;
		}
	}

	void OnRoomAdd(BaseEvent evt)
	{
		Logs.Add.Info("OnRoomAdd\n" + evt.GetDumpFull());
	}

	void OnRoomRemove(BaseEvent evt)
	{
		Logs.Add.Info("OnRoomRemove\n" + evt.GetDumpFull());
	}

	public static void SubscribeRoomGroup(string grpName)
	{
		sfs.Send(new SubscribeRoomGroupRequest(grpName));
	}

	void OnRoomGroupSubscribe(BaseEvent evt)
	{
		Logs.Add.Info(evt.GetDumpFull());
	}

	void OnRoomGroupSubscribeError(BaseEvent evt)
	{
		Logs.Add.Info(evt.GetDumpFull());
	}

	void OnUserVariableUpdate(BaseEvent evt)
	{
		Logs.Add.Info(evt.GetDumpFull().WithColorTag(Color.red));
	}


	void OnRoomVariableUpdate(BaseEvent evt)
	{
		Logs.Add.Info(evt.GetDumpFull());
	}

	void OnConnectionRetry(BaseEvent evt)
	{
		Logs.Add.Info("OnConnectionRetry");
	}

	void OnConnectionResume(BaseEvent evt)
	{
		Logs.Add.Info("OnConnectionResume");
	}

	/// <summary>
	/// RemoveAllEventListeners drops every listener on the client, not only the ones added here.
	/// </summary>
	public void DeassignListeners()
	{
		if (listenersAssigned)
		{
			sfs.RemoveAllEventListeners();
			listenersAssigned = false;
		}
	}

	/// <summary>
	/// Completion is asynchronous: OnConnection, or OnCryptoInit when encrypting, invokes and
	/// clears the stored callbacks. A second call made before that happens overwrites the first
	/// caller's callbacks.
	/// </summary>
	override public void ConnectDefinition(Action successCallBack = null, Action<string> failureCallBack = null)
	{
		Debug.Log("Connecting " + serverHost);
		Logs.Add.Info("Connecting", gameObject);

		// When already connected, it succeeds at once and leaves the stored callbacks untouched.
		if (connectedToServer)
		{
			Logs.Add.Info("Skipping, already connected.", gameObject);

			if (successCallBack != null)
			{
				successCallBack.Invoke();
			}

			return;
		}

		// Needed because a failed or lost connection replaced the client and detached the
		// listeners.
		AssignListeners();

		waitingForCallback = true;
		connectionSuccessAction = successCallBack;
		connectionFailureAction = failureCallBack;

		// The encrypted path connects with a full ConfigData that includes the zone and HTTP
		// ports, while the plain path passes only host and port.
		if (useEncryption)
		{
			var cfg = new ConfigData();
			cfg.Host = serverHost;
			cfg.Port = serverPort;
			cfg.HttpPort = httpPort;
			cfg.HttpsPort = httpsPort;
			cfg.Zone = "Tp_Zn_Registration";
			sfs.Connect(cfg);
		}
		else
		{
			sfs.Connect(serverHost, serverPort);
		}

		Logs.Add.Info("Connection request sent " + serverHost + " " + serverPort, gameObject);
	}

	/// <summary>
	/// When connected, the callback is stored as connectionFailureAction and later receives the
	/// disconnect reason from OnConnectionLost; when not connected, it gets the string Already
	/// Disconnected immediately.
	/// </summary>
	override public void DisconnectDefinition(Action<string> successCallBack)
	{
		Logs.Add.Info("Disconnecting", gameObject);
		waitingForCallback = false;

		if (sfs != null)
		{
			if (sfs.IsConnected)
			{
				connectionFailureAction = successCallBack;
				waitingForCallback = true;
				sfs.Disconnect();
			}
			else
			{
				if (successCallBack != null)
				{
					successCallBack.Invoke("Already Disconnected");
				}

				Logs.Add.Info("Already Disconnected");
			}
		}
	}

	/// <summary>
	/// Tears the static client down without waiting for a server reply; the next sfs access builds
	/// a new client.
	/// </summary>
	public static void KillConnection()
	{
		if (_sfs != null)
		{
			_sfs.RemoveAllEventListeners();
			_sfs.KillConnection();
			_sfs = null;
		}
	}

	/// <summary>
	/// Connects first when needed: if not connected, it connects and calls itself again on success,
	/// or forwards the connection error. Logged in as the same user in the same zone it succeeds at
	/// once; the same user in another zone falls through and sends a new login; a different user
	/// fails.
	/// </summary>
	override public void LoginDefinition(string username, string password, string zone, Action successCallBack = null, Action<string> failureCallBack = null)
	{
		Logs.Add.Info("Logging in as: " + username, gameObject);

		if (!connectedToServer)
		{
			Connect(() =>
			{
				LoginDefinition(username, password, zone, successCallBack, failureCallBack);
			}, error =>
			{
				if (failureCallBack != null)
				{
					failureCallBack.Invoke(error);
				}
			});
			return;
		}

		if (loggedIn)
		{
			if (username == loggedInUsername)
			{
				if (currentZone == zone)
				{
					Logs.Add.Info("Skipped login attempt, already logged in same zone.", gameObject);

					if (successCallBack != null)
					{
						successCallBack.Invoke();
					}

					return;
				}
			}
			else
			{
				Logs.Add.Info("Aborting login attempt, already logged in with different user. Call Logout first.", gameObject);

				if (failureCallBack != null)
				{
					failureCallBack.Invoke("Already logged in with different user");
				}

				return;
			}
		}

		waitingForCallback = true;
		loginSuccessAction = successCallBack;
		loginFailureAction = failureCallBack;
		// Credentials and zone are stored before the server answers; SwitchZoneDefinition relies
		// on the saved password to log back in.
		loggedInUsername = username;
		loggedInPassword = password;

		currentZone = zone;

		Logs.Add.Info("Login request sent: " + zone, gameObject);
		sfs.Send(new LoginRequest(username, password, zone));
	}

	/// <summary>
	/// Not being connected and not being logged in both count as success. Otherwise the callback
	/// waits for OnLogout.
	/// </summary>
	override public void LogoutDefinition(Action successCallBack = null, Action<string> failureCallBack = null)
	{
		Logs.Add.Info("Logging out", current.gameObject);

		if (!connectedToServer)
		{
			Logs.Add.Info("Skipping, Not connected to server", current.gameObject);

			if (successCallBack != null)
			{
				successCallBack.Invoke();
			}

			return;
		}

		if (!loggedIn)
		{
			Logs.Add.Info("Skipping, Already Logged out / not logged in", current.gameObject);

			if (successCallBack != null)
			{
				successCallBack.Invoke();
			}

			return;
		}

		waitingForCallback = true;
		logoutAction = successCallBack;
		sfs.Send(new LogoutRequest());
	}

	/// <summary>
	/// A zone change is a logout followed by a login with the saved credentials. OnLogout clears
	/// loggedIn but keeps the username and password, so the chained Login sends a real request
	/// instead of taking the same-user shortcut.
	/// </summary>
	override public void SwitchZoneDefinition(string zone, Action successCallBack = null, Action<string> failureCallBack = null)
	{
		Logs.Add.Info("Changing Zone: " + zone, gameObject);

		if (!loggedIn)
		{
			Logs.Add.Info("Aborted. No user logged in, unable to change zone." + zone, gameObject);

			if (failureCallBack != null)
			{
				failureCallBack.Invoke("No user logged in");
			}

			return;
		}

		if (currentZone == zone)
		{
			Logs.Add.Info("Skipping, already logged in same zone." + zone, gameObject);

			if (successCallBack != null)
			{
				successCallBack.Invoke();
			}

			return;
		}

		Logout(() =>
		{
			Login(loggedInUsername, loggedInPassword, zone, successCallBack, failureCallBack);
		}, failureCallBack);
	}

	/// <summary>
	/// Unlike JoinRoomDefinition, it does not check for an already joined room, and it stores a
	/// parameterless failure callback in joinRoomFailureAction.
	/// </summary>
	override public void SwitchRoomDefinition(string room, Action successCallBack = null, Action failureCallBack = null)
	{
		Logs.Add.Info("Joining Room: " + room, gameObject);

		if (!loggedIn)
		{
			Logs.Add.Info("No user logged in, unable to join room.");

			if (failureCallBack != null)
			{
				failureCallBack.Invoke();
			}

			return;
		}

		waitingForCallback = true;
		joinRoomSuccessAction = successCallBack;
		joinRoomFailureAction = failureCallBack;

		sfs.Send(new JoinRoomRequest(room, null, -1, true));
	}

	override public void JoinRoomDefinition(string room, string pass = "", bool leaveOldRoom = false, Action successCallBack = null, Action<string> failureCallBack = null)
	{
		Logs.Add.Info("Joining Room: " + room, gameObject);

		if (!loggedIn)
		{
			Logs.Add.Info("No user logged in, unable to join room.");

			if (failureCallBack != null)
			{
				failureCallBack.Invoke("No user logged in");
			}

			return;
		}

		// Exact, case-sensitive name match against the rooms the client has already joined.
		var roomIndex = sfs.JoinedRooms.FindIndex(r => r.Name.Equals(room));
		if (roomIndex >= 0)
		{
			// If already in room
			Logs.Add.Info("Skipping, already joined room.");

			if (successCallBack != null)
			{
				successCallBack.Invoke();
			}

			return;
		}

		waitingForCallback = true;
		joinRoomSuccessAction = successCallBack;
		joinRoomFailureAction2 = failureCallBack;

		// An empty password is sent as null.
		if (string.IsNullOrEmpty(pass))
		{
			pass = null;
		}

		sfs.Send(new JoinRoomRequest(room, pass, -1, leaveOldRoom));
	}

	/// <summary>
	/// No precondition checks; success arrives through OnRoomExit when the exiting user matches
	/// loggedInUsername.
	/// </summary>
	override public void LeaveRoomDefinition(Action successCallBack = null, Action failureCallBack = null)
	{
		waitingForCallback = true;
		leaveRoomSuccessAction = successCallBack;
		leaveRoomFailureAction = failureCallBack;

		sfs.Send(new LeaveRoomRequest());
	}

	//Params can't be null, better empty SFSObject
	override public void SendExtensionRequestDefinition(string cmd, ISFSObject parameters)
	{
		// Targets the current room by name.
		SendExtensionRequestDefinition(cmd, currentRoomName, parameters);
	}

	/// <summary>
	/// Fire-and-forget: nothing is added to pendingReqs, though a response with the same command
	/// can still resolve a pending ExtensionCallDefinition entry.
	/// </summary>
	override public void SendExtensionRequestDefinition(string cmd, string room, ISFSObject parameters)
	{
		Room reqRoom = sfs.GetRoomByName(room);
		sfs.Send(new ExtensionRequest(cmd, parameters, reqRoom));
		Logs.Add.Info($"[{DateTime.Now.ToString("hh:mm:ss:fff").WithColorTag(extSentColor.color)}] Ext Request Sent: {cmd}\n{(currentRoom == null ? string.Empty : currentRoom.Name)}\n{(parameters as SFSObject).GetDumpFull()}");
	}

	/// <summary>
	/// Callback-style call: the entry is queued before sending, and a 10-second timeout coroutine
	/// starts. Responses are matched on the command name only, so with two getX calls in flight the
	/// first getX response resolves the first call.
	/// </summary>
	override public void ExtensionCallDefinition(string cmd, SFSObject parameters, Action<SFSObject> successCallback, Action<string> failureCallback)
	{
		var req = new CallExtReq();
		req._cmd = cmd;
		req._successCallback = successCallback;
		req._failureCallback = failureCallback;
		pendingReqs.Add(req);

		sfs.Send(new ExtensionRequest(cmd, parameters, currentRoom));
		req._timeoutCr = StartCoroutine(ExtReqTimeout(req));

		Logs.Add.Info($"[{DateTime.Now.ToString("hh:mm:ss:fff").WithColorTag(extSentColor.color)}] Ext Request Sent: {cmd}\n{(currentRoom == null ? string.Empty : currentRoom.Name)}\n{parameters.GetDumpFull()}");
	}

	/// <summary>
	/// After 10 seconds it fails the call with Timeout only if the call is still pending; a call
	/// already resolved by OnExtResponse has been removed, so nothing happens.
	/// </summary>
	IEnumerator ExtReqTimeout(CallExtReq req)
	{
		yield return new WaitForSeconds(10);
		if (pendingReqs.Contains(req))
		{
			Logs.Add.Info("Ext Timeout: " + req._cmd);
			// emit failure
			var failureCbk = req._failureCallback;
			req._timeoutCr = null;
			// Removing the entry before the callback runs means the callback never sees this entry
			// still pending.
			pendingReqs.Remove(req);

			if (failureCbk != null)
			{
				failureCbk.Invoke("Timeout");
			}
		}
	}

	/// <summary>
	/// Resolves the oldest pending entry whose command equals _cmd and then stops; if no entry
	/// matches, nothing happens here.
	/// </summary>
	void OnExtResponse(string _cmd, SFSObject _dataObject)
	{
		for (int i = 0; i < pendingReqs.Count; i++)
		{
			if (pendingReqs[i]._cmd.Equals(_cmd))
			{
				var isError = false;

				// The try blocks ignore a status or result value that can't be read as a bool, so
				// only a readable false marks an error.
				try
				{
					if (_dataObject.ContainsKey("status") && !_dataObject.GetBool("status"))
					{
						isError = true;
					}
				}
				catch
				{
				}

				try
				{
					if (_dataObject.ContainsKey("result") && !_dataObject.GetBool("result"))
					{
						isError = true;
					}
				}
				catch
				{
				}

				// These three checks form one else-if chain, but any one of them alone marks the
				// response as failed. Example: {status: true, error: denied} passes the first two
				// checks and fails on error; an object with no keys fails too.
				if (_dataObject.ContainsKey("dbResult") && !_dataObject.GetBool("dbResult"))
				{
					isError = true;
				}
				else if (_dataObject.ContainsKey("error") && !string.IsNullOrEmpty(_dataObject.GetUtfString("error")))
				{
					isError = true;
				}
				else if (_dataObject.GetKeys() == null || _dataObject.GetKeys().Length == 0)
				{
					isError = true;
				}

				if (isError)
				{
					// The message key takes priority over error; with neither key, the failure
					// callback gets an empty string. Example: {dbResult: false} reports an empty
					// message.
					var errMsg = string.Empty;
					if (_dataObject.ContainsKey("message"))
					{
						errMsg = _dataObject.GetUtfString("message");
					}
					else if (_dataObject.ContainsKey("error"))
					{
						errMsg = _dataObject.GetUtfString("error");
					}

					Logs.Add.Info("Ext Failed: " + _cmd + "\nError: " + errMsg);
					var failureCbk = pendingReqs[i]._failureCallback;
					// Only the handle is cleared; the timeout coroutine keeps running and exits
					// because the entry is gone.
					pendingReqs[i]._timeoutCr = null;
					pendingReqs.RemoveAt(i);
					if (failureCbk != null)
					{
						failureCbk.Invoke(errMsg);
					}
				}
				else
				{
					var successCallback = pendingReqs[i]._successCallback;
					pendingReqs[i]._timeoutCr = null;
					pendingReqs.RemoveAt(i);

					if (successCallback != null)
					{
						successCallback.Invoke(_dataObject);
					}
				}

				break;
			}
		}
	}

	/// <summary>
	/// A successful connect with encryption defers the callbacks to OnCryptoInit, and one without
	/// encryption invokes them here. On failure the client and its listeners are discarded, so the
	/// next ConnectDefinition starts from a fresh client.
	/// </summary>
	void OnConnection(BaseEvent evt)
	{
		Debug.Log("SFS OnConnection " + evt.GetDumpFull());
		connectedToServer = (bool) evt.Params["success"];

		if (connectedToServer)
		{
			Logs.Add.Info("Connected to Server", gameObject);

			if (useEncryption)
			{
				StartCoroutine(sfs.InitCrypto());
				Debug.Log("Initializing SFS Encryption");
			}
			else
			{
				if (connectionSuccessAction != null)
				{
					connectionSuccessAction.Invoke();
				}

				connectionSuccessAction = null;
				connectionFailureAction = null;
				waitingForCallback = false;
			}
		}
		else
		{
			DeassignListeners();
			_sfs = null;
			var err = (string) evt.Params["errorMessage"];
			Logs.Add.Error("Could not connect to server.\n" + err, gameObject);

			if (connectionFailureAction != null)
			{
				connectionFailureAction.Invoke(err);
			}

			connectionSuccessAction = null;
			connectionFailureAction = null;
			waitingForCallback = false;
		}
	}

	/// <summary>
	/// Finishes an encrypted connect; the callbacks are cleared in both outcomes.
	/// </summary>
	void OnCryptoInit(BaseEvent evt)
	{
		Debug.Log("SFS OnCryptoInit " + evt.GetDumpFull());
		var success = (bool) evt.Params["success"];

		if (success)
		{
			if (connectionSuccessAction != null)
			{
				connectionSuccessAction.Invoke();
			}
		}
		else
		{
			DeassignListeners();
			_sfs = null;
			var err = (string) evt.Params["errorMessage"];
			Logs.Add.Error("Could not connect to server. Init Crypto Failed\n" + err, gameObject);

			if (connectionFailureAction != null)
			{
				connectionFailureAction.Invoke(err);
			}
		}

		connectionSuccessAction = null;
		connectionFailureAction = null;
		waitingForCallback = false;
	}

	/// <summary>
	/// Resets state through the string overload first, so the failure callback, which may be a
	/// DisconnectDefinition callback, already sees a disconnected state.
	/// </summary>
	void OnConnectionLost(BaseEvent evt)
	{
		Logs.Add.Info("Connection to Server lost " + evt.GetDumpFull());
		var reason = evt.Params["reason"].ToString();

		OnConnectionLost(reason);

		if (connectionFailureAction != null)
		{
			connectionFailureAction.Invoke(reason);
		}

		connectionFailureAction = null;
	}

	/// <summary>
	/// Shared reset for the CONNECTION_LOST event and the check in Update; the credentials are
	/// wiped, so SwitchZoneDefinition can't log back in after a loss.
	/// </summary>
	void OnConnectionLost(string cause)
	{
		connectedToServer = false;
		loggedIn = false;
		loggedInUsername = string.Empty;
		loggedInPassword = string.Empty;
		currentZone = string.Empty;

		DeassignListeners();
		_sfs = null;
		FireConnectionLostEvent(cause);
	}

	/// <summary>
	/// Takes the username from the server's User object, which replaces the name stored by
	/// LoginDefinition.
	/// </summary>
	void OnLogin(BaseEvent evt)
	{
		Logs.Add.Info("logged In\n " + evt.GetDumpFull());
		UserStatics.sfsProfile = (User) evt.Params["user"];
		loggedInUsername = UserStatics.sfsProfile.Name;
		loggedIn = true;

		if (loginSuccessAction != null)
		{
			loginSuccessAction.Invoke();
		}

		loginSuccessAction = null;
		loginFailureAction = null;
		waitingForCallback = false;
	}

	void OnLoginError(BaseEvent evt)
	{
		Logs.Add.Error("log In Failed\n" + evt.Params["errorMessage"], gameObject);
		loggedIn = false;

		if (loginFailureAction != null)
		{
			loginFailureAction.Invoke(evt.Params["errorMessage"].ToString());
		}

		loginSuccessAction = null;
		loginFailureAction = null;
		waitingForCallback = false;
	}

	/// <summary>
	/// Keeps loggedInUsername and loggedInPassword for SwitchZoneDefinition.
	/// </summary>
	void OnLogout(BaseEvent evt)
	{
		Logs.Add.Info("logged Out", gameObject);
		loggedIn = false;
		currentZone = string.Empty;

		if (logoutAction != null)
		{
			logoutAction.Invoke();
		}

		logoutAction = null;
		waitingForCallback = false;
	}

	/// <summary>
	/// Clears all three join callbacks whichever method started the join, then refreshes the
	/// current room's players before announcing the joined room.
	/// </summary>
	void OnRoomJoin(BaseEvent evt)
	{
		Logs.Add.Info("Room joined " + evt.GetDumpFull(), gameObject);
		var room = (Room) evt.Params["room"];

		if (joinRoomSuccessAction != null)
		{
			joinRoomSuccessAction.Invoke();
		}

		joinRoomSuccessAction = null;
		joinRoomFailureAction = null;
		joinRoomFailureAction2 = null;
		waitingForCallback = false;

		FireRoomPlayersUpdatedEvent(currentRoom);
		FireRoomJoinedEvent(room);
	}

	/// <summary>
	/// Join errors for other users are ignored apart from clearing waitingForCallback. An error
	/// whose text contains already joined counts as success; any other error fires both failure
	/// callbacks.
	/// </summary>
	void OnRoomJoinError(BaseEvent evt)
	{
		waitingForCallback = false;
		var user = (User) evt.Params["user"];
		var error = evt.Params["errorMessage"].ToString();

		// Might be some other user
		if (user == null || user.Name.Equals(loggedInUsername))
		{
			if (error.Contains("already joined"))
			{
				if (joinRoomSuccessAction != null)
				{
					joinRoomSuccessAction.Invoke();
				}
			}
			else
			{
				if (joinRoomFailureAction != null)
				{
					joinRoomFailureAction.Invoke();
				}

				if (joinRoomFailureAction2 != null)
				{
					joinRoomFailureAction2.Invoke(error);
				}

				Logs.Add.Info("Couldn't join the room\n" + error, gameObject);
			}

			joinRoomSuccessAction = null;
			joinRoomFailureAction = null;
			joinRoomFailureAction2 = null;
		}
	}

	void OnRoomEnter(BaseEvent evt)
	{
		var user = (User) evt.Params["user"];
		var room = (Room) evt.Params["room"];
		Logs.Add.Info(user.Name + " entered the room: " + room.Name, gameObject);
		FireRoomPlayersUpdatedEvent(room);
	}

	/// <summary>
	/// The local user's own exit completes a pending LeaveRoomDefinition and triggers a second
	/// refresh for currentRoom.
	/// </summary>
	void OnRoomExit(BaseEvent evt)
	{
		var user = (User) evt.Params["user"];
		var room = (Room) evt.Params["room"];
		Logs.Add.Info(user.Name + " exited the room: " + room.Name, gameObject);
		FireRoomPlayersUpdatedEvent(room);

		if (user.Name.Equals(loggedInUsername))
		{
			if (leaveRoomSuccessAction != null)
			{
				leaveRoomSuccessAction.Invoke();
			}

			leaveRoomSuccessAction = null;
			leaveRoomFailureAction = null;
			waitingForCallback = false;
			FireRoomPlayersUpdatedEvent(currentRoom);
		}
	}

	void OnRoomPlayerUpdate(BaseEvent evt)
	{
		var room = (Room) evt.Params["room"];
		FireRoomPlayersUpdatedEvent(room);
	}


	/// <summary>
	/// Ping replies (P, in any case) only reset the counter and are not logged or forwarded. Every
	/// other response first resolves a pending call and is then broadcast, with an empty room name
	/// when the event has no room.
	/// </summary>
	public void OnExtensionResponse(BaseEvent evt)
	{
		if (blockEvents)
		{
			return;
		}

		var cmd = (string) evt.Params["cmd"];
		var room = (Room) evt.Params["room"];
		var obj = (SFSObject) evt.Params["params"];

		if (cmd.Equals("P", StringComparison.OrdinalIgnoreCase))
		{
			nonReturnedP = 0;
		}
		else
		{
			Logs.Add.Info($"[{DateTime.Now.ToString("hh:mm:ss:fff").WithColorTag(extResColor.color)}] Ext Response: {cmd}\n{obj.GetDumpFull()}");
			OnExtResponse(cmd, obj);
			FireExtensionResponseReceived(cmd, room == null ? string.Empty : room.Name, obj);
		}
	}

	/// <summary>
	/// Forwards the sender, text and room names, using the room given in the event.
	/// </summary>
	void OnNewPublicMessageReceived(BaseEvent evt)
	{
		Logs.Add.Info("New Message Received");
		var message = evt.Params["message"].ToString();
		var sender = (SFSUser) evt.Params["sender"];
		var room = (Room) evt.Params["room"];

		Logs.Add.Info(message + "\nFrom: " + sender.Name + "\nIn: " + room.Name);
		FireNewPublicMessage(sender.Name, message, room.Name);
	}

	override public void SendNewPublicMessageDefinition(string msg)
	{
		sfs.Send(new PublicMessageRequest(msg));
		Logs.Add.Info("New Message Sent\n" + msg);
	}

	/// <summary>
	/// Sends to the room found by name, with the base class's EmptySFSObject as parameters.
	/// </summary>
	override public void SendNewPublicMessageDefinition(string msg, string roomName)
	{
		sfs.Send(new PublicMessageRequest(msg, EmptySFSObject, sfs.GetRoomByName(roomName)));
	}

	/// <summary>
	/// Logs the number of joined rooms, then each room in turn.
	/// </summary>
	public void printCurrentRoom()
	{
		Logs.Add.Info(sfs.JoinedRooms.Count);

		for (int i = 0; i < sfs.JoinedRooms.Count; i++)
		{
			Logs.Add.Info(sfs.JoinedRooms[i]);
		}
	}
}
