// Stand-in for the Android Native plug-in's Google Play sign-in (not the real service): a local player signs in on a later frame.
using UnityEngine;

public enum GPConnectionState { STATE_UNCONFIGURED, STATE_DISCONNECTED, STATE_CONNECTING, STATE_CONNECTED }

public class GooglePlayConnection : Singletone<GooglePlayConnection> {
	/// <summary>Host call: when true, the next sign-ins are refused by the "player" (Host.Reset clears it).</summary>
	public static bool refuseSignIn;
	static GooglePlayConnection() { Host.onReset += () => refuseSignIn = false; }

	public int clientsToUse;
	GPConnectionState connection = GPConnectionState.STATE_UNCONFIGURED;

	/// <summary>State of the live connection (disconnected when none exists).</summary>
	public static GPConnectionState state { get { return existing == null ? GPConnectionState.STATE_DISCONNECTED : existing.connection; } }

	public void start(int clients) {
		clientsToUse = clients;
		if (connection == GPConnectionState.STATE_UNCONFIGURED) connection = GPConnectionState.STATE_DISCONNECTED;
	}

	/// <summary>Signs the local player in; the answer comes on a later frame.</summary>
	public void connect() {
		if (connection == GPConnectionState.STATE_CONNECTING || connection == GPConnectionState.STATE_CONNECTED) return;
		connection = GPConnectionState.STATE_CONNECTING;
		Later(() => {
			if (refuseSignIn) {
				connection = GPConnectionState.STATE_DISCONNECTED;
				dispatch("player_sign_in_failed");
				dispatch("player_disconnected");
			} else {
				connection = GPConnectionState.STATE_CONNECTED;
				dispatch("player_sign_in_succeeded");
				dispatch("player_connected");
			}
		});
	}
}
