/*
 * Holds the game's persistent options on top of the platform settings store. CRCCache is a string
 * key/value layer whose writes stay in memory until Flush copies them to the store. Setting and
 * DebugSetting each wrap one named, typed value: both read the store once on first access and
 * cache the result, Setting always writes through to the store, and DebugSetting reads and writes
 * the store only while DiagnosticMode is on. GlobalSettings builds one dictionary of all of them
 * on first use and exposes each as a typed static property, and its Premium property also unlocks
 * the player classes once.
 */
using Dungeon.Model;
using System.Collections.Generic;
using Dungeon.Platform;
using System.Linq;

namespace Dungeon
{
    public static class CRCCache
    {
        // Settings just read from here. This exists so we can build cache from a 
        // file (for example) without needing to write to it.
        private static Dictionary<string, string> _cache = new Dictionary<string, string>();
        // Any settings appearing in this cache will be written to the setting store when we save.
        private static Dictionary<string, string> _dirtyCache = new Dictionary<string, string>();

        /// <summary>
        /// A value written with SetString is served from _cache from then on, even after Flush,
        /// because Flush empties only _dirtyCache; keys never set here are read straight from the
        /// platform store on every call, with no caching.
        /// </summary>
        public static string GetString(string key)
        {
            string val;
            if(_cache.TryGetValue(key, out val))
                return val;
            return Platform.Platform.Instance.GetSettings().GetString(key);
        }

        /// <summary>
        /// Writes to both dictionaries: _cache makes the value visible to GetString at once,
        /// _dirtyCache queues it for Flush; writing the same key twice before a flush keeps only
        /// the last value.
        /// </summary>
        public static void SetString(string key, string value)
        {
            _cache[key] = value;
            _dirtyCache[key] = value;
        }

        public static string WorldSaveVersion
        {
            get
            {
                // The null-coalescing turns a missing key, where GetString gives back null, into
                // an empty string, so callers can compare the version without a null check.
                return GetString("WorldSaveVersion") ?? "";
            }
            set
            {
                SetString("WorldSaveVersion", value);
            }
        }

        /// <summary>
        /// Copies every queued key to the platform store in one pass and then empties the queue;
        /// with nothing queued it does no store access at all.
        /// </summary>
        public static void Flush()
        {
            if (_dirtyCache.Any())
            {
                foreach (var kv in _dirtyCache)
                {
                    var store = Platform.Platform.Instance.GetSettings();
                    store.SetString(kv.Key, kv.Value);
                }

                // Clearing only after the loop means that if a store write throws, the queue is
                // kept whole and a later Flush writes every entry again, including the ones
                // already stored.
                _dirtyCache.Clear();
            }
        }
    }

    /// <summary>
    /// One named option bound to the platform store, with its value type fixed by Type; the value
    /// is read from the store once and then served from memory, and every assignment writes to the
    /// store at once.
    /// </summary>
    public class Setting : BaseNotifyPropertyChanged, ISetting
    {
        public string Name { get; private set; }
        object cache;
        /// <summary>
        /// Becomes true after the first read or any write and never goes back to false, so changes
        /// made to the store behind this object are not seen.
        /// </summary>
        bool cacheValid;

        public object Default { private get; set; }
        public SettingDataType Type { get; private set; }

        public Setting(string Name, object Default, SettingDataType Type)
        {
            this.Name = Name;
            this.Default = Default;
            this.Type = Type;
        }

        public object Value
        {
            get
            {
                // The first read fetches with the getter matching Type; if Type is none of the
                // four cases, cache stays null and Default is returned.
                if (!cacheValid)
                {
                    switch (Type)
                    {
                        case SettingDataType.BoolSetting:
                            cache = Dungeon.Platform.Platform.Instance.GetSettings().GetBool(Name);
                            break;
                        case SettingDataType.FloatSetting:
                            cache = Dungeon.Platform.Platform.Instance.GetSettings().GetFloat(Name);
                            break;
                        case SettingDataType.IntSetting:
                            cache = Dungeon.Platform.Platform.Instance.GetSettings().GetInt(Name);
                            break;
                        case SettingDataType.StringSetting:
                            cache = Dungeon.Platform.Platform.Instance.GetSettings().GetString(Name);
                            break;
                    }
                    // Marked valid even when the store gave back null, so a missing key is not
                    // asked for again; the fallback to Default happens on each return instead.
                    cacheValid = true;
                }
                return cache ?? Default;
            }
            set
            {
                    // Each cast is an unboxing conversion that needs the exact boxed type:
                    // assigning a boxed int such as 1 to a FloatSetting throws
                    // InvalidCastException, so callers must pass 1.0f.
                    switch (Type)
                    {
                        case SettingDataType.BoolSetting:
                            Dungeon.Platform.Platform.Instance.GetSettings().SetBool(Name, (bool)value);
                            break;
                        case SettingDataType.FloatSetting:
                            Dungeon.Platform.Platform.Instance.GetSettings().SetFloat(Name, (float)value);
                            break;
                        case SettingDataType.IntSetting:
                            Dungeon.Platform.Platform.Instance.GetSettings().SetInt(Name, (int)value);
                            break;
                        case SettingDataType.StringSetting:
                            Dungeon.Platform.Platform.Instance.GetSettings().SetString(Name, (string)value);
                            break;
                    }
                    cache = value;
                    cacheValid = true;
                    // The change notification is posted through BeginInvoke rather than raised
                    // here, so handlers run after the setter has returned, whereas DebugSetting
                    // raises it synchronously.
                    Platform.Platform.Instance.BeginInvoke(() => NotifyPropertyChanged("Value"));
                }
        }
    }

    /// <summary>
    /// Same shape as Setting, but the platform store is used only while DiagnosticMode is on;
    /// otherwise reads give Default and writes are dropped.
    /// </summary>
    public class DebugSetting : BaseNotifyPropertyChanged, ISetting
    {
        public string Name { get; private set; }
        object cache;
        bool cacheValid;

        public object Default { private get; set; }
        public SettingDataType Type { get; private set; }

        public DebugSetting(string Name, object Default, SettingDataType Type)
        {
            this.Name = Name;
            this.Default = Default;
            this.Type = Type;
        }

        public object Value
        {
            get
            {
                if (!cacheValid)
                {
                    // DiagnosticMode is a plain Setting, so checking it here reads a different
                    // entry and does not recurse back into this getter.
                    if (GlobalSettings.DiagnosticMode)
                    {
                        switch (Type)
                        {
                            case SettingDataType.BoolSetting:
                                cache = Dungeon.Platform.Platform.Instance.GetSettings().GetBool(Name);
                                break;
                            case SettingDataType.FloatSetting:
                                cache = Dungeon.Platform.Platform.Instance.GetSettings().GetFloat(Name);
                                break;
                            case SettingDataType.IntSetting:
                                cache = Dungeon.Platform.Platform.Instance.GetSettings().GetInt(Name);
                                break;
                            case SettingDataType.StringSetting:
                                cache = Dungeon.Platform.Platform.Instance.GetSettings().GetString(Name);
                                break;
                        }
                    }
                    else
                    {
                        // Default is cached when diagnostic mode is off at the first read, and
                        // because cacheValid then stays true, turning diagnostic mode on later
                        // does not make this object read the store.
                        cache = Default;
                    }
                    cacheValid = true;
                }
                return cache ?? Default;
            }
            set
            {
                // Outside diagnostic mode the assignment does nothing at all: the store, the cache
                // and listeners are left untouched.
                if (GlobalSettings.DiagnosticMode)
                {
                    switch (Type)
                    {
                        case SettingDataType.BoolSetting:
                            Dungeon.Platform.Platform.Instance.GetSettings().SetBool(Name, (bool)value);
                            break;
                        case SettingDataType.FloatSetting:
                            Dungeon.Platform.Platform.Instance.GetSettings().SetFloat(Name, (float)value);
                            break;
                        case SettingDataType.IntSetting:
                            Dungeon.Platform.Platform.Instance.GetSettings().SetInt(Name, (int)value);
                            break;
                        case SettingDataType.StringSetting:
                            Dungeon.Platform.Platform.Instance.GetSettings().SetString(Name, (string)value);
                            break;
                    }
                    cache = value;
                    cacheValid = true;
                    NotifyPropertyChanged("Value");
                }
            }
        }
    }

    /// <summary>
    /// Central registry: every option lives in one dictionary keyed by its name, and each static
    /// property reads or writes its entry's Value with an unboxing cast of the exact registered
    /// type.
    /// </summary>
    public class GlobalSettings
    {
        static Dictionary<string, ISetting> _settings;
        /// <summary>
        /// Guards the first read of Premium so the unlock check runs once on that first read, not
        /// on every read.
        /// </summary>
        static bool m_initPremium = false;

        public static Dictionary<string, ISetting> Settings
        {
            get
            {
                if (_settings == null)
                {
                    // The dictionary is assigned before the Add calls because AddSetting and
                    // AddDebugSetting reach it through this same property; if it stayed null until
                    // the end, each Add would restart initialization without end.
                    _settings = new Dictionary<string, ISetting>();
                    // The AddDebugSetting entries take effect only in diagnostic mode; outside it
                    // each reads as its default, here false. A name added twice would make
                    // Dictionary.Add throw ArgumentException.
                    AddDebugSetting("ShowWholeMap", false, SettingDataType.BoolSetting);
                    AddDebugSetting("CreateExtraItems", false, SettingDataType.BoolSetting);
                    AddDebugSetting("CreateExtraTraps", false, SettingDataType.BoolSetting);
                    AddDebugSetting("CreateExtraShops", false, SettingDataType.BoolSetting);
                    AddDebugSetting("CreateExtraOrbs", false, SettingDataType.BoolSetting);
                    AddDebugSetting("CreateExtraFountains", false, SettingDataType.BoolSetting);
                    AddDebugSetting("CreateExtraZoos", false, SettingDataType.BoolSetting);
                    AddDebugSetting("CreateExtraNamedMobs", false, SettingDataType.BoolSetting);
                    AddDebugSetting("CreateExtraAttachments", false, SettingDataType.BoolSetting);
                    AddDebugSetting("HaveAllSpells", false, SettingDataType.BoolSetting);
                    AddDebugSetting("AlwaysSucceedSpells", false, SettingDataType.BoolSetting);
                    AddDebugSetting("AllMapsCavern", false, SettingDataType.BoolSetting);
                    AddDebugSetting("AllMapsMaze", false, SettingDataType.BoolSetting);
                    AddDebugSetting("AllowStairsCommandAnywhere", false, SettingDataType.BoolSetting);
                    AddDebugSetting("Invincible", false, SettingDataType.BoolSetting);
                    AddDebugSetting("DungeonBranchesAtRoot", false, SettingDataType.BoolSetting);
                    AddDebugSetting("DumpUncompressedSaves", false, SettingDataType.BoolSetting);

                    AddSetting("EnableAnimations", true, SettingDataType.BoolSetting);
                    AddSetting("DiagnosticMode", false, SettingDataType.BoolSetting);
                    AddSetting("SingleTapMove", true, SettingDataType.BoolSetting);
                    AddSetting("PlayerClass", 0, SettingDataType.IntSetting);
                    AddSetting("ShowReviewCommand", false, SettingDataType.BoolSetting);
                    // The default must be a float literal: 1.0 without the f suffix would box a
                    // double, and the (float) cast in LevelZoom would then throw
                    // InvalidCastException.
                    AddSetting("LevelZoom", 1.0f, SettingDataType.FloatSetting);
                    AddSetting("AutoLootGold", true, SettingDataType.BoolSetting);
                    AddSetting("AutoLootScroll", true, SettingDataType.BoolSetting);
                    AddSetting("AutoLootPotion", true, SettingDataType.BoolSetting);
                    AddSetting("AutoLootBook", true, SettingDataType.BoolSetting);
                    AddSetting("AutoLootWand", true, SettingDataType.BoolSetting);
                    AddSetting("AutoLootArrows", true, SettingDataType.BoolSetting);

                    AddSetting("CompletedAchievements", 0, SettingDataType.IntSetting);
                    AddSetting("CompletedAchievements2", 0, SettingDataType.IntSetting);

                    AddSetting("FirstRunVer", 0, SettingDataType.IntSetting);

                    AddSetting("Premium", false, SettingDataType.BoolSetting);
                    AddSetting("HighContrast", false, SettingDataType.BoolSetting);
                    AddSetting("EnableSounds", true, SettingDataType.BoolSetting);
                }
                return _settings;
            }
        }

        public static bool EnableSounds
        {
            get
            {
                // A stored value or default of another boxed type makes this cast throw, so each
                // registered default must match its SettingDataType.
                return (bool)Settings["EnableSounds"].Value;
            }
            set
            {
                Settings["EnableSounds"].Value = value;
            }
        }

        public static bool ShowWholeMap
        {
            get
            {
                return (bool)Settings["ShowWholeMap"].Value;
            }
            set
            {
                Settings["ShowWholeMap"].Value = value;
            }
        }

        public static bool CreateExtraItems
        {
            get
            {
                return (bool)Settings["CreateExtraItems"].Value;
            }
            set
            {
                Settings["CreateExtraItems"].Value = value;
            }
        }

        public static bool CreateExtraTraps
        {
            get
            {
                return (bool)Settings["CreateExtraTraps"].Value;
            }
            set
            {
                Settings["CreateExtraTraps"].Value = value;
            }
        }

        public static bool CreateExtraShops
        {
            get
            {
                return (bool)Settings["CreateExtraShops"].Value;
            }
            set
            {
                Settings["CreateExtraShops"].Value = value;
            }
        }

        public static bool CreateExtraOrbs
        {
            get
            {
                return (bool)Settings["CreateExtraOrbs"].Value;
            }
            set
            {
                Settings["CreateExtraOrbs"].Value = value;
            }
        }

        public static bool CreateExtraFountains
        {
            get
            {
                return (bool)Settings["CreateExtraFountains"].Value;
            }
            set
            {
                Settings["CreateExtraFountains"].Value = value;
            }
        }

        public static bool CreateExtraZoos
        {
            get
            {
                return (bool)Settings["CreateExtraZoos"].Value;
            }
            set
            {
                Settings["CreateExtraZoos"].Value = value;
            }
        }

        public static bool CreateExtraNamedMobs
        {
            get
            {
                return (bool)Settings["CreateExtraNamedMobs"].Value;
            }
            set
            {
                Settings["CreateExtraNamedMobs"].Value = value;
            }
        }

        public static bool CreateExtraAttachments
        {
            get
            {
                return (bool)Settings["CreateExtraAttachments"].Value;
            }
            set
            {
                Settings["CreateExtraAttachments"].Value = value;
            }
        }

        public static bool HaveAllSpells
        {
            get
            {
                return (bool)Settings["HaveAllSpells"].Value;
            }
            set
            {
                Settings["HaveAllSpells"].Value = value;
            }
        }

        public static bool AlwaysSucceedSpells
        {
            get
            {
                return (bool)Settings["AlwaysSucceedSpells"].Value;
            }
            set
            {
                Settings["AlwaysSucceedSpells"].Value = value;
            }
        }

        public static bool AllMapsCavern
        {
            get
            {
                return (bool)Settings["AllMapsCavern"].Value;
            }
            set
            {
                Settings["AllMapsCavern"].Value = value;
            }
        }

        public static bool AllMapsMaze
        {
            get
            {
                return (bool)Settings["AllMapsMaze"].Value;
            }
            set
            {
                Settings["AllMapsMaze"].Value = value;
            }
        }

        public static bool AllowStairsCommandAnywhere
        {
            get
            {
                return (bool)Settings["AllowStairsCommandAnywhere"].Value;
            }
            set
            {
                Settings["AllowStairsCommandAnywhere"].Value = value;
            }
        }

        public static bool DumpUncompressedSaves
        {
            get
            {
                return (bool)Settings["DumpUncompressedSaves"].Value;
            }
            set
            {
                Settings["DumpUncompressedSaves"].Value = value;
            }
        }

        public static bool DiagnosticMode
        {
            get
            {
                return (bool)Settings["DiagnosticMode"].Value;
            }
            set
            {
                Settings["DiagnosticMode"].Value = value;
            }
        }

        public static int PlayerClass
        {
            get
            {
                return (int)Settings["PlayerClass"].Value;
            }
            set
            {
                Settings["PlayerClass"].Value = value;
            }
        }

        public static bool ShowReviewCommand
        {
            get
            {
                return (bool)Settings["ShowReviewCommand"].Value;
            }
            set
            {
                Settings["ShowReviewCommand"].Value = value;
            }
        }

        public static bool SingleTapMove
        {
            get
            {
                return (bool)Settings["SingleTapMove"].Value;
            }
            set
            {
                Settings["SingleTapMove"].Value = value;
            }
        }

        public static bool Invincible
        {
            get
            {
                return (bool)Settings["Invincible"].Value;
            }
            set
            {
                Settings["Invincible"].Value = value;
            }
        }

        public static bool DungeonBranchesAtRoot
        {
            get
            {
                return (bool)Settings["DungeonBranchesAtRoot"].Value;
            }
            set
            {
                Settings["DungeonBranchesAtRoot"].Value = value;
            }
        }

        public static bool EnableAnimations
        {
            get
            {
                return (bool)Settings["EnableAnimations"].Value;
            }
            set
            {
                Settings["EnableAnimations"].Value = value;
            }
        }

        public static bool AutoLootGold
        {
            get
            {
                return (bool)Settings["AutoLootGold"].Value;
            }
            set
            {
                Settings["AutoLootGold"].Value = value;
            }
        }

        public static bool AutoLootScroll
        {
            get
            {
                return (bool)Settings["AutoLootScroll"].Value;
            }
            set
            {
                Settings["AutoLootScroll"].Value = value;
            }
        }

        public static bool AutoLootPotion
        {
            get
            {
                return (bool)Settings["AutoLootPotion"].Value;
            }
            set
            {
                Settings["AutoLootPotion"].Value = value;
            }
        }

        public static bool AutoLootBook
        {
            get
            {
                return (bool)Settings["AutoLootBook"].Value;
            }
            set
            {
                Settings["AutoLootBook"].Value = value;
            }
        }

        public static bool AutoLootWand
        {
            get
            {
                return (bool)Settings["AutoLootWand"].Value;
            }
            set
            {
                Settings["AutoLootWand"].Value = value;
            }
        }

        public static bool AutoLootArrows
        {
            get
            {
                return (bool)Settings["AutoLootArrows"].Value;
            }
            set
            {
                Settings["AutoLootArrows"].Value = value;
            }
        }

        public static int CompletedAchievements
        {
            get
            {
                return (int)Settings["CompletedAchievements"].Value;
            }
            set
            {
                Settings["CompletedAchievements"].Value = value;
            }
        }

        public static int CompletedAchievements2
        {
            get
            {
                return (int)Settings["CompletedAchievements2"].Value;
            }
            set
            {
                Settings["CompletedAchievements2"].Value = value;
            }
        }

        public static int FirstRunVer
        {
            get
            {
                return (int)Settings["FirstRunVer"].Value;
            }
            set
            {
                Settings["FirstRunVer"].Value = value;
            }
        }

        public static bool HighContrast
        {
            get
            {
                return (bool)Settings["HighContrast"].Value;
            }
            set
            {
                Settings["HighContrast"].Value = value;
                // The event fires after the new value is stored, with a null sender, since the
                // property is static.
                if (HighContrastChanged != null)
                    HighContrastChanged(null, System.EventArgs.Empty);
            }
        }

        public static float LevelZoom
        {
            get
            {
                return (float)Settings["LevelZoom"].Value;
            }
            set
            {
                Settings["LevelZoom"].Value = value;
            }
        }

        private static void AddDebugSetting(string Name, object Default, SettingDataType Type)
        {
            // The key and the setting's Name are the same string, which is how typed properties
            // find their entry.
            Settings.Add(Name, new DebugSetting(Name, Default, Type));
        }

        private static void AddSetting(string Name, object Default, SettingDataType Type)
        {
            Settings.Add(Name, new Setting(Name, Default, Type));
        }

        //Either startup setting or we call it when they buy it.
        static bool m_playerClassesUnlocked = false;
        /// <summary>
        /// Every read passes through the one-time unlock check first, so merely asking whether
        /// Premium is set can change the player class table.
        /// </summary>
        public static bool Premium
        {
            get
            {
                if (!m_initPremium)
                {
                    // The flag is set before UnlockPlayerClasses runs, because that method reads
                    // Premium again; the nested read then skips this block instead of recursing.
                    m_initPremium = true;
                    UnlockPlayerClasses();
                }
                return (bool)Settings["Premium"].Value;
            }
            set
            {
                Settings["Premium"].Value = value;
                // Setting true unlocks the classes at once, as UnlockPlayerClasses reads back the
                // value just cached. Setting false leaves them unlocked, since
                // m_playerClassesUnlocked is never reset.
                UnlockPlayerClasses();
            }
        }

        /// <summary>
        /// Runs its loop at most once per process: it returns early once m_playerClassesUnlocked is
        /// true, and otherwise acts only when Premium reads true.
        /// </summary>
        static void UnlockPlayerClasses()
        {
            if (m_playerClassesUnlocked)
                return;

            if (Premium && !m_playerClassesUnlocked)
            {
                m_playerClassesUnlocked = true;
                // Clears IsPremiumNeeded on every entry of the player class table; each entry's
                // ExtraInfo is cast directly, so an entry whose ExtraInfo is not a PlayerExtraInfo
                // throws InvalidCastException.
                foreach (var info in Constants.Monsters.PlayerClassTable)
                {
                    PlayerExtraInfo pEI = ((PlayerExtraInfo)info.ExtraInfo);
                    pEI.IsPremiumNeeded = false;
                }
            }
        }

        /// <summary>
        /// Handlers are raised only from the HighContrast setter, with a null sender and
        /// EventArgs.Empty.
        /// </summary>
        public static event System.Action<object, System.EventArgs> HighContrastChanged;
    }
}
