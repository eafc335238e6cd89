// Stands in for the Google Play Games plug-in: sign-in always succeeds, cloud save slots are kept
// in memory, achievements, scores and shown screens are logged.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames {
	public class PlayGamesPlatform : ISocialPlatform {
		public static bool DebugLogEnabled;

		PlayGamesLocalUser user = new PlayGamesLocalUser();
		Dictionary<int, byte[]> slots = new Dictionary<int, byte[]>();

		// Makes the platform Social.Active; activating again keeps the one already active.
		public static void Activate() {
			if (!(Social.Active is PlayGamesPlatform)) Social.Active = new PlayGamesPlatform();
			Debug.Log("PlayGames Activate");
		}

		public ILocalUser localUser { get { return user; } }

		public void SignOut() {
			Debug.Log("PlayGames SignOut");
			user.authenticated = false;
		}

		// An empty slot loads as null data.
		public void LoadState(int slot, OnStateLoadedListener listener) {
			byte[] data;
			slots.TryGetValue(slot, out data);
			Debug.Log("PlayGames LoadState " + slot + ": " + (data == null ? "empty" : data.Length + " bytes"));
			listener.OnStateLoaded(true, slot, data);
		}

		public void UpdateState(int slot, byte[] data, OnStateLoadedListener listener) {
			Debug.Log("PlayGames UpdateState " + slot + ": " + data.Length + " bytes");
			slots[slot] = (byte[])data.Clone();
			listener.OnStateSaved(true, slot);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback) {
			Debug.Log("PlayGames ReportProgress " + achievementID + " " + progress);
			callback(true);
		}

		public void ReportScore(long score, string board, Action<bool> callback) {
			Debug.Log("PlayGames ReportScore " + score + " " + board);
			callback(true);
		}

		public void ShowAchievementsUI() { Debug.Log("PlayGames ShowAchievementsUI"); }

		public void ShowLeaderboardUI(string board) { Debug.Log("PlayGames ShowLeaderboardUI " + board); }
	}

	public class PlayGamesLocalUser : ILocalUser {
		public bool authenticated { get; internal set; }

		public void Authenticate(Action<bool> callback) {
			Debug.Log("PlayGames Authenticate");
			authenticated = true;
			callback(true);
		}
	}
}

namespace GooglePlayGames.BasicApi {
	// Answers of the cloud save calls.
	public interface OnStateLoadedListener {
		void OnStateLoaded(bool success, int slot, byte[] data);
		byte[] OnStateConflict(int slot, byte[] localData, byte[] serverData);
		void OnStateSaved(bool success, int slot);
	}
}

// Imported by the game, nothing of them used.
namespace GooglePlayGames.Native.PInvoke { }
namespace GooglePlayGames.BasicApi.Multiplayer { }
