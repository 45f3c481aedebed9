/*
 * Carries out the core's storage, settings, dialog, logging, purchase and sound calls on Android.
 * Files are opened synchronously under the app's files folder and handed back in tasks that are
 * already complete, and ZipStream and UnzipStream wrap such streams in gzip. The settings and name
 * objects are built on first request and then reused from their fields. Dialogs, progress,
 * purchases and sounds act on App.CurrentContext, so they need a current screen, while BeginInvoke
 * and DelayedInvoke queue work on App.Handler.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Media;
using Android.Util;
using Dungeon;
using Dungeon.Platform;
using DungeonDroid;

namespace DungeonUI.Platform
{
	/// <summary>
	/// The core's platform services on Android: saves in the app's files folder, settings in
	/// SharedPreferences, dialogs and posts on the UI thread, the device log and sounds.
	/// </summary>
	public class Platform : IPlatform, IAudio
	{
		const string Tag = "Dungeon";
		ISettings _settings;
		IName _name;

		static string FullPath(string name)
		{
			// Every name is taken relative to the files folder and may include subfolders:
			// "saves/slot1" gives <files>/saves/slot1.
			return System.IO.Path.Combine(Application.Context.FilesDir.AbsolutePath, name);
		}

		public Task<Stream> LoadFileStream(string name)
		{
			// A missing file gives null, which the core reads as "nothing saved".
			var path = FullPath(name);
			// The caller owns the opened stream and must dispose it.
			return Task.FromResult<Stream>(File.Exists(path) ? File.OpenRead(path) : null);
		}

		public Task<Stream> SaveFileStream(string name)
		{
			var path = FullPath(name);
			// File.Create fails when a folder in the path is missing, so any subfolders in the
			// name are made first; an existing file is truncated.
			Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
			return Task.FromResult<Stream>(File.Create(path));
		}

		public string GetDebugObjectString(string name)
		{
			// A missing file is not mapped to null here as in LoadFileStream: File.ReadAllBytes
			// throws.
			return Convert.ToBase64String(File.ReadAllBytes(FullPath(name)));
		}

		public bool DirectoryExists(string name) { return Directory.Exists(FullPath(name)); }

		public void DeleteDirectory(string name) { Directory.Delete(FullPath(name), true); }

		public string DirectorySeperator() { return "/"; }

		public Stream ZipStream(Stream str) { return new GZipStream(str, CompressionMode.Compress); }

		public Stream UnzipStream(Stream str) { return new GZipStream(str, CompressionMode.Decompress); }

		public ISettings GetSettings()
		{
			return _settings ?? (_settings = new PreferenceSettings(Application.Context.GetSharedPreferences("Dungeon", FileCreationMode.Private)));
		}

		public IName GetName() { return _name ?? (_name = new LocalNameImpl()); }

		/// <summary>
		/// Post only queues the action on the handler's thread; it runs after this call returns.
		/// </summary>
		public void BeginInvoke(Action action) { App.Handler.Post(action); }

		public void DelayedInvoke(Action<object> action, object param, int msec) { App.Handler.PostDelayed(() => action(param), msec); }

		public string PlatformID() { return "Android"; }

		public int GetNewGameStatId() { return Constants.Mogade.Log_State_NewWorld_Droid; }

		public void LogCustomStat(int id) { Log.Info(Tag, "Stat " + id); }

		public void LogScore(Score score) { Log.Info(Tag, string.Format("Score {0} {1}", score.Name, score.Points)); }

		public void LogKill(Monster monster) { Log.Info(Tag, "Kill " + monster.Description); }

		public void LogError(string name, string verStarted, string title, string details, string crashlog, bool premium, bool trial)
		{
			Log.Error(Tag, string.Format("{0} ({1}, premium {2}, trial {3}): {4}\n{5}\n{6}", name, verStarted, premium, trial, title, details, crashlog));
		}

		public string GetStackTrace() { return System.Environment.StackTrace; }

		public Task<bool> ShowYesNoMessageAsync(string message)
		{
			// Completes with true for Yes and false for No; TrySetResult ignores any later click
			// instead of throwing.
			var tcs = new TaskCompletionSource<bool>();
			new AlertDialog.Builder(App.CurrentContext)
				.SetMessage(message)
				.SetPositiveButton("Yes", (s, e) => tcs.TrySetResult(true))
				.SetNegativeButton("No", (s, e) => tcs.TrySetResult(false))
				.Show();
			return tcs.Task;
		}

		public void SetProgress(string description)
		{
			// Progress text reaches only a screen that implements IActivityProgress; on any other
			// screen it is dropped.
			var progress = App.CurrentContext as IActivityProgress;
			if (progress != null)
				progress.SetProgress(description);
		}

		public bool IgnoreProgressType(Progress.ProgressType type) { return false; }

		/// <summary>
		/// The current screen must be a DungeonActivity, or the cast throws InvalidCastException.
		/// </summary>
		public void TryPurchaseGame() { ((DungeonActivity)App.CurrentContext).Store.PurchaseNow(); }

		public void PlaySound(ESound sound, Coord coord, Player player)
		{
			MediaPlayer.Create(App.CurrentContext, sound.ResourceId()).Start();
		}

		public void SetMusic(string music) { }

		/// <summary>
		/// The core's key/value store over SharedPreferences; a missing key reads as null.
		/// </summary>
		class PreferenceSettings : ISettings
		{
			ISharedPreferences _prefs;

			public PreferenceSettings(ISharedPreferences prefs) { _prefs = prefs; }

			/// <summary>
			/// Contains is checked first because GetInt needs a default: a key never set reads as
			/// null, while one set to 0 reads as 0.
			/// </summary>
			public int? GetInt(string key) { return _prefs.Contains(key) ? _prefs.GetInt(key, 0) : (int?)null; }

			public bool? GetBool(string key) { return _prefs.Contains(key) ? _prefs.GetBoolean(key, false) : (bool?)null; }

			public string GetString(string key) { return _prefs.GetString(key, null); }

			public float? GetFloat(string key) { return _prefs.Contains(key) ? _prefs.GetFloat(key, 0) : (float?)null; }

			/// <summary>
			/// Each setter commits its own edit, so every value is written out before the call
			/// returns.
			/// </summary>
			public void SetInt(string key, int value) { _prefs.Edit().PutInt(key, value).Commit(); }

			public void SetBool(string key, bool value) { _prefs.Edit().PutBoolean(key, value).Commit(); }

			public void SetString(string key, string value) { _prefs.Edit().PutString(key, value).Commit(); }

			public void SetFloat(string key, float value) { _prefs.Edit().PutFloat(key, value).Commit(); }
		}
	}
}
