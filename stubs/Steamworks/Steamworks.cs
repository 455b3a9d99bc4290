// Stand-in for Steamworks.NET and its SteamManager: a signed-in Steam client.
// Settings: STEAM_USER_ID (the user's id) and STEAM_LANGUAGE (the game's language, english when unset).
using System.Collections.Generic;
using UnityEngine;

public class SteamManager : MonoBehaviour {
	public static bool Initialized => true;
}

namespace Steamworks {
	public struct CSteamID {
		public ulong m_SteamID;
	}

	public static class SteamUser {
		public static CSteamID GetSteamID(){
			ulong id;
			if (!ulong.TryParse(System.Environment.GetEnvironmentVariable("STEAM_USER_ID"), out id)) {
				id = 76561190000000001;
			}
			return new CSteamID { m_SteamID = id };
		}
	}

	public static class SteamApps {
		public static string GetCurrentGameLanguage(){
			string lang = System.Environment.GetEnvironmentVariable("STEAM_LANGUAGE");
			return string.IsNullOrEmpty(lang) ? "english" : lang;
		}
	}

	public static class SteamUserStats {
		/// <summary>The achievements set in this run.</summary>
		public static readonly HashSet<string> achieved = new HashSet<string>();

		public static bool SetAchievement(string name){
			achieved.Add(name);
			Debug.Log("Steam achievement: " + name);
			return true;
		}
	}
}
