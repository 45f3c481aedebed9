/*
 * Declares the sound-set enumeration and the platform contracts the game core calls for file
 * streams, compression, settings, thread dispatch, statistics, dialogs, progress and error
 * logging. Smaller interfaces cover audio playback, typed key-value settings, isolated storage,
 * the player's name and a CRC holder, and an implementation of each supplies the platform
 * behaviour behind it.
 */
using System;
using Dungeon.Platform;
using System.Threading.Tasks;
using System.IO;

namespace Dungeon
{
    #region Audio
    /// <summary>
    /// Members take implicit values counting up from zero, so None is 0 and the default,
    /// SoundNeeded is 1 and Claw is 2; inserting a member shifts every value after it.
    /// </summary>
    public enum ESoundSet
    {
        None,

        // Do not change the order of these!
        SoundNeeded,
        Claw,
        Bite,
        MetalWeapon,
        WeaponSwing,
        WoodWeapon,
        MetalInventory,
        Coins,
        Potions,
        MetalArmor,
        Eat,
        Drink,
        Move,
        BeginLevelAtmosphere,
        MonsterSplat,

        GasSporeExplosion,
        Hit,
        DogAttack,
        UndeadAttack,
        Throw,

        Achievement,
        RatAttack,
        Spells,
        Death,
        ElectricAttack
    }
    #endregion
}

namespace Dungeon.Platform
{
    public interface IPlatform
	{
        string GetDebugObjectString(string name);
		/// <summary>
		/// Both stream methods return a task, so callers must await the stream before reading or
		/// writing it.
		/// </summary>
		Task<Stream> LoadFileStream(string name);
		Task<Stream> SaveFileStream(string name);
        Stream ZipStream(Stream str);
        Stream UnzipStream(Stream str);
        ISettings GetSettings();
        IName GetName();
        void BeginInvoke(Action action);
        /// <summary>
        /// DelayedInvoke hands param to the action as its object argument instead of capturing it,
        /// with the wait given in msec.
        /// </summary>
        void DelayedInvoke(Action<object> action, object param, int msec);
        string PlatformID();
        string DirectorySeperator();
        void LogCustomStat(int id);
        void LogScore(Score score);
        void LogKill(Monster monster);
        int GetNewGameStatId();
        Task<bool> ShowYesNoMessageAsync(string message);
        string GetStackTrace();
        void SetProgress(string description);
        bool IgnoreProgressType(Progress.ProgressType type);
        void TryPurchaseGame();
        bool DirectoryExists(string name);
        void DeleteDirectory(string name);
        void LogError(string name, string verStarted, string title, string details, string crashlog, bool premium, bool trial);
    }

    public interface IAudio
    {
        void PlaySound(ESound sound, Coord coord, Player player);
        void SetMusic(string music);
    }

    public interface ISettings
    {
        /// <summary>
        /// Value-type getters return nullables so a missing setting can be told apart from a stored
        /// 0, false or 0.0.
        /// </summary>
        int? GetInt(string key);
        bool? GetBool(string key);
        string GetString(string key);
        float? GetFloat(string key);

        void SetInt(string key, int value);
        void SetBool(string key, bool value);
        void SetString(string key, string value);
        void SetFloat(string key, float value);
    }

    /// <summary>
    /// Being IDisposable, an instance can be scoped with a using block.
    /// </summary>
    public interface IIsolatedStorageFile : IDisposable
    {
        bool DirectoryExists(string path);
        void CreateDirectory(string path);
        void DeleteDirectory(string dir);
        string[] GetFileNames(string directoryName);
        bool FileExists(string path);
        void DeleteFile(string file);
    }

    public interface IName
    {
        string Name { get; }
        /// <summary>
        /// NameChanged lets listeners react when UpdateName replaces the Name value.
        /// </summary>
        event EventHandler NameChanged;
        void UpdateName(string name);
    }

    public interface ICRC
    {
        string CRC { get; set; }
    }

    public enum EDungeonPage
    {
        MainMenu,
        Settings,
        Help,
        Scores
    }

    /// <summary>
    /// Inside Dungeon.Platform this enum takes precedence over System.IO.FileMode, and its values
    /// start at 0 while the System.IO one starts at 1, so the two cannot be cast directly.
    /// </summary>
    public enum FileMode
    {
        CreateNew,
        Create,
        Open,
        OpenOrCreate,
        Truncate,
        Append,
    }   
}
