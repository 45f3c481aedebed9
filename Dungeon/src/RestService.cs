/*
 * Wraps a game web service that takes JSON in POST requests. Each public async method fills a
 * private data-contract parameter object and hands it, with a resource path, to
 * CallWebInvokeMethod or CallVoidWebInvokeMethod. Unlock codes flow from AttemptCode through
 * AttemptCodeAsync and UseCodeAsync to DoCode, which either flips a GlobalSettings flag or
 * schedules a save dump or load. DumpSaveAsync and LoadSaveAsync are a pair: the dump uploads
 * parallel name and data lists under the prefix "Save_1_82_" plus the platform name, and the load
 * fetches by that same prefix and writes each entry into the Save_1_82 folder. Static fields carry
 * progress handles from SetProgress to ClearProgress.
 */
namespace Dungeon {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Runtime.Serialization.Json;
    using System.Runtime.Serialization;
    
    
    public partial class RestService {
        
        /// <summary>
        /// Base address of the service; every resource path used in this class starts with a slash.
        /// </summary>
        private const string ServiceUri = "http://game-api.example//DungeonAPI.svc";
        
        /// <summary>
        /// Handle returned by SetProgress in DumpSaveAsync and given back to ClearProgress once the
        /// upload call has returned.
        /// </summary>
        private static Int32 m_dumpSaveProgId;
        
        /// <summary>
        /// Handle returned by SetProgress in LoadSaveAsync and cleared after all downloaded entries
        /// have been written.
        /// </summary>
        private static Int32 m_dumpLoadProgId;
        
        /// <summary>
        /// Set to the prefix passed to LoadSaveAsync before the request is sent.
        /// </summary>
        private static String m_dumpLoadName;
        
        /// <summary>
        /// Serializes obj to JSON with the data-contract serializer for the static type T, writing
        /// into a memory stream and returning its bytes.
        /// </summary>
        private static byte[] ToByteArrayUsingJsonContractSer<T>(T obj) {
            byte[] result = null;
            DataContractJsonSerializer dataContractJsonSerializer = new DataContractJsonSerializer(typeof(T));
            MemoryStream ms = new MemoryStream();
            dataContractJsonSerializer.WriteObject(ms, obj);
            ms.Position = 0;
            StreamReader streamReader = new StreamReader(ms);
            // ToArray copies the stream's whole contents whatever Position is, so resetting
            // Position does not change the result.
            result = ms.ToArray();
            return result;
        }
        
        /// <summary>
        /// Posts crash details as one JSON object whose keys are the ReportErrorParams property
        /// names; nothing is read back from the response.
        /// </summary>
        public static async Task ReportErrorAsync(string name, int minorversion, string versionStartedOn, string platform, string title, string details, string crashlog, bool premium, bool trial, string stack) {
            string resourceUrl = "/ReportError";
            string method = "POST";
            ReportErrorParams parameters = new ReportErrorParams();
            parameters.name = name;
            parameters.minorversion = minorversion;
            parameters.versionStartedOn = versionStartedOn;
            parameters.details = details;
            parameters.platform = platform;
            parameters.title = title;
            parameters.crashlog = crashlog;
            parameters.premium = premium;
            parameters.stack = stack;
            parameters.trial = trial;
            await CallVoidWebInvokeMethod(resourceUrl, method, parameters);
        }
        
        /// <summary>
        /// Asks the service to validate a code and maps the returned text to an UnlockCodeType,
        /// falling back to None.
        /// </summary>
        public static async Task<UnlockCodeType> UseCodeAsync(string code) {
            string resourceUrl = "/UseCode";
            string method = "POST";
            UseCodeParams parameters = new UseCodeParams();
            parameters.code = code;
            string response = await CallWebInvokeMethod<string, UseCodeParams>(resourceUrl, method, parameters);
            UnlockCodeType codeType = UnlockCodeType.None;
            // IsDefined matches member names case-sensitively, so a response of "Premium" yields
            // Premium while "premium" or any other text falls through to None.
            if (Enum.IsDefined(typeof(UnlockCodeType), response)) {
                return (UnlockCodeType)Enum.Parse(typeof(UnlockCodeType), response, true);
            }
            return codeType;
        }
        
        /// <summary>
        /// Posts one score record; every argument is copied unchanged into a same-named
        /// SaveScoreParams property, which becomes its JSON key.
        /// </summary>
        public static async Task SaveScoreAsync(int points, string name, int playerclass, string date, int level, int maxlevel, string reason, string version, string platform, int turns, int killcount, int achievements1, string killedby, int achievements2, string monsterdescription, string playerstatus, int ss) {
            string resourceUrl = "/SaveScore";
            string method = "POST";
            SaveScoreParams parameters = new SaveScoreParams();
            parameters.points = points;
            parameters.name = name;
            parameters.playerclass = playerclass;
            parameters.date = date;
            parameters.level = level;
            parameters.maxlevel = maxlevel;
            parameters.reason = reason;
            parameters.version = version;
            parameters.platform = platform;
            parameters.turns = turns;
            parameters.killcount = killcount;
            parameters.achievements1 = achievements1;
            parameters.killedby = killedby;
            parameters.achievements2 = achievements2;
            parameters.monsterdescription = monsterdescription;
            parameters.playerstatus = playerstatus;
            parameters.ss = ss;
            await CallVoidWebInvokeMethod(resourceUrl, method, parameters);
        }
        
        public static async Task<List<Score>> GetScoresAsync(ScoresType type) {
            // The body is just the enum's integer, for example 101 for Fastest, and the reply is
            // unwrapped from its "GetScoresResult" key by GetScoresResult.
            GetScoresResult scoresResult = await CallWebInvokeMethod<GetScoresResult, int>("/GetScores", "POST", (int)type);
            return scoresResult.Scores;
        }
        
        /// <summary>
        /// Collects the world save file and the current slot file of each mapped level as debug
        /// strings, then uploads them as parallel lists under a per-platform prefix.
        /// </summary>
        public static async Task DumpSaveAsync() {
            m_dumpSaveProgId = Dungeon.Platform.Progress.SetProgress("Uploading save game");
            List<string> names = new List<string>();
            List<string> data = new List<string>();
            names.Add("WorldA");
            // WorldA is added before the try block, so it is always the first entry and is sent
            // even if loading the world fails.
            data.Add(Dungeon.Platform.Platform.Instance.GetDebugObjectString(Constants.WorldDataFile(CRCCache.WorldSaveVersion)));
            // Any exception while loading the world or reading level files is swallowed, so the
            // upload still goes ahead with the entries gathered so far.
            try {
                World world = await Dungeon.Platform.Platform.LoadObjectAsync<World>(Constants.WorldDataFile(CRCCache.WorldSaveVersion));
                if (world != null) {
                    List<LevelMapVM> mapVMs = world.WorldMap.GetMapVM();
                    foreach (LevelId id in world.WorldMap.GetAllLevels()) {
                        // Only levels that have a map view model whose Name equals the level id's
                        // string form are included.
                        if (mapVMs.Any(map => map.Name.Equals(id.ToString()))) {
                            // The slot letter is "A" for LevelSaveState.SaveA and "B" for any
                            // other state; for example, level 3 in slot B is labelled "Level3B"
                            // and read from LevelDataFile(id) plus "B".
                            string saveSlot = world.GetLevelSaveSate(id) == World.LevelSaveState.SaveA ? "A" : "B";
                            names.Add("Level" + id.ID + saveSlot);
                            string levelSaveFileName = Constants.LevelDataFile(id) + saveSlot;
                            data.Add(Dungeon.Platform.Platform.Instance.GetDebugObjectString(levelSaveFileName));
                        }
                    }
                }
            }
            catch (Exception) {
            }
            string resourceUrl = "/DumpSave";
            string method = "POST";
            DumpSaveParams parameters = new DumpSaveParams();
            // Gives "Save_1_82_" followed by the platform name, the same prefix DoCode passes to
            // LoadSaveAsync for DumpLoad.
            parameters.prefix = string.Format("{0}_{1}", "Save_1_82", Dungeon.Platform.Platform.Instance.GetName().Name);
            parameters.names = names;
            parameters.data = data;
            await CallVoidWebInvokeMethod(resourceUrl, method, parameters);
            Dungeon.Platform.Progress.ClearProgress(m_dumpSaveProgId);
        }
        
        /// <summary>
        /// Starts the async attempt without awaiting it; its task is handed to LogErrors.
        /// </summary>
        public static void AttemptCode(string code) {
            MyTaskExtensions.LogErrors(AttemptCodeAsync(code));
        }
        
        /// <summary>
        /// Normalizes the code, then resolves it locally when a debugger is attached or through the
        /// service otherwise.
        /// </summary>
        private static async Task AttemptCodeAsync(string code) {
            if (code == null) {
                return;
            }
            code = code.Trim();
            // Whitespace is trimmed first and then surrounding quotes, so an input of  'abc123'
            // with spaces outside the quotes becomes abc123.
            code = code.Trim(new char[] {
                    '\'',
                    '\"'});
            // Only codes of exactly six characters go further; "abc12" is dropped with no call to
            // the service.
            if (code.Length != 6) {
                return;
            }
            // With a debugger attached the four fixed codes act at once with no request, and any
            // other code is ignored.
            if (System.Diagnostics.Debugger.IsAttached) {
                if (code == "saveme") {
                    DoCode(UnlockCodeType.DumpSave);
                    return;
                }
                if (code == "loadme") {
                    DoCode(UnlockCodeType.DumpLoad);
                    return;
                }
                if (code == "diagme") {
                    DoCode(UnlockCodeType.Diag);
                    return;
                }
                if (code == "freeme") {
                    DoCode(UnlockCodeType.Premium);
                }
                return;
            }
            // Without a debugger, the service decides; a rejected code comes back as None, which
            // DoCode ignores.
            UnlockCodeType codeType = await UseCodeAsync(code);
            DoCode(codeType);
        }
        
        /// <summary>
        /// Applies an unlock result; Premium and Diag set global flags, and the two dump types are
        /// queued through BeginInvoke; None matches no case and does nothing.
        /// </summary>
        private static void DoCode(UnlockCodeType type) {
            switch (type) {
                case UnlockCodeType.Premium:
                    GlobalSettings.Premium = true;
                    break;
                case UnlockCodeType.Diag:
                    GlobalSettings.DiagnosticMode = true;
                    break;
                case UnlockCodeType.DumpSave:
                    Dungeon.Platform.Platform.Instance.BeginInvoke(delegate {
                        // The task from DumpSaveAsync is not awaited here; the delegate returns
                        // once the dump has started.
                        DumpSaveAsync();
                    });
                    break;
                case UnlockCodeType.DumpLoad:
                    Dungeon.Platform.Platform.Instance.BeginInvoke(delegate {
                        // Uses the same "Save_1_82_" plus platform name prefix that DumpSaveAsync
                        // uploads under, so this loads back this device's own dump.
                        LoadSaveAsync((("Save_1_82_" + Dungeon.Platform.Platform.Instance.GetName().Name) + ""));
                    });
                    break;
            }
        }
        
        /// <summary>
        /// Accepts a name only if it is non-empty, has no '/', '\\' or ':' and is not "." or "..",
        /// so the combined path stays a single entry in the Save_1_82 folder.
        /// </summary>
        private static bool IsPlainFileName(string fileName) {
            return !string.IsNullOrEmpty(fileName)
                && fileName.IndexOfAny(new char[] { '/', '\\', ':' }) < 0
                && fileName != "."
                && fileName != "..";
        }
        
        /// <summary>
        /// Downloads a dump by prefix, clears the current world's save when anything came back, and
        /// writes each returned entry to a file in the Save_1_82 folder.
        /// </summary>
        public static async Task<LoadSavePayload> LoadSaveAsync(string prefix) {
            m_dumpLoadProgId = Dungeon.Platform.Progress.SetProgress("Downloading save game");
            m_dumpLoadName = prefix;
            string resourceUrl = "/LoadSave";
            string method = "POST";
            LoadSaveParams parameters = new LoadSaveParams();
            parameters.prefix = prefix;
            LoadSaveResult loadResult = await CallWebInvokeMethod<LoadSaveResult, LoadSaveParams>(resourceUrl, method, parameters);
            // The existing save is deleted only when the service returned at least one name, so an
            // empty result leaves the current save untouched.
            if ((World.CurrentWorld != null) && loadResult.Result.Names.Count > 0) {
                World.CurrentWorld.DeleteSavedWorld();
            }
            for (int index = 0; index < loadResult.Result.Names.Count; index++) {
                // Each written entry sets the world save version to "A", matching the WorldA file
                // written here.
                CRCCache.WorldSaveVersion = "A";
                string name = loadResult.Result.Names[index];
                // The first character of each name is dropped; an entry named "_WorldA.xml"
                // becomes "WorldA.xml" and is written as "WorldA.dat".
                string fileName = name.Substring(1);
                if (fileName == "WorldA.xml") {
                    fileName = "WorldA.dat";
                }
                else {
                    // This takes name.Length minus 6 characters from fileName, which is already
                    // one shorter than name; for the 12-character "_Level3A.xml", fileName
                    // "Level3A.xml" becomes "Level3".
                    fileName = fileName.Substring(0, name.Length - 6);
                    // The slot letter is the character five from the end of name, so
                    // "_Level3A.xml" gives "A" and the file written is "Level3.datA".
                    string saveSlot = name.Substring(name.Length - 5, 1);
                    fileName = fileName + ".dat" + saveSlot;
                }
                // Names that fail IsPlainFileName are skipped without writing anything, and the
                // loop moves on to the next entry.
                if (!IsPlainFileName(fileName)) {
                    continue;
                }
                // Data is read at the same index as Names, so the two lists must line up one to
                // one.
                await Dungeon.Platform.Platform.SaveObjectFromStringAsync("Save_1_82" + Dungeon.Platform.Platform.Instance.DirectorySeperator() + fileName, loadResult.Result.Data[index]);
            }
            Dungeon.Platform.Progress.ClearProgress(m_dumpLoadProgId);
            return loadResult.Result;
        }
        
        /// <summary>
        /// Sent to the service as its integer value, so these numbers are part of the request and
        /// changing them changes which scores come back.
        /// </summary>
        public enum ScoresType {
            
            All = 0,
            
            Fighter = 1,
            
            Mage = 2,
            
            Paladin = 3,
            
            Ranger = 4,
            
            Priest = 5,
            
            ScoresRecent = 100,
            
            Fastest = 101,
        }
        
        /// <summary>
        /// Member names are matched against the text the service returns in UseCodeAsync, so
        /// renaming a member changes which responses map to it.
        /// </summary>
        public enum UnlockCodeType {
            
            None = 0,
            
            Premium = 1,
            
            Diag = 2,
            
            DumpSave = 3,
            
            DumpLoad = 4,
        }
        
        /// <summary>
        /// Serializes as a JSON object with a single "input" key.
        /// </summary>
        [System.Runtime.Serialization.DataContractAttribute()]
        private class TestingInvokeParams {
            
            [System.Runtime.Serialization.DataMemberAttribute()]
            public string input {
                get;
                set;
            }
        }
        
        /// <summary>
        /// Data-contract serialization uses each property name as the JSON key, so renaming a
        /// property changes the request the service receives.
        /// </summary>
        [System.Runtime.Serialization.DataContractAttribute()]
        private class ReportErrorParams {
            
            [System.Runtime.Serialization.DataMemberAttribute()]
            public string name {
                get;
                set;
            }
            
            [System.Runtime.Serialization.DataMemberAttribute()]
            public int minorversion {
                get;
                set;
            }
            
            [System.Runtime.Serialization.DataMemberAttribute()]
            public string versionStartedOn {
                get;
                set;
            }
            
            [System.Runtime.Serialization.DataMemberAttribute()]
            public string platform {
                get;
                set;
            }
            
            [System.Runtime.Serialization.DataMemberAttribute()]
            public string title {
                get;
                set;
            }
            
            [System.Runtime.Serialization.DataMemberAttribute()]
            public string details {
                get;
                set;
            }
            
            [System.Runtime.Serialization.DataMemberAttribute()]
            public string crashlog {
                get;
                set;
            }
            
            [System.Runtime.Serialization.DataMemberAttribute()]
            public string stack {
                get;
                set;
            }
            
            [System.Runtime.Serialization.DataMemberAttribute()]
            public bool premium {
                get;
                set;
            }
            
            [System.Runtime.Serialization.DataMemberAttribute()]
            public bool trial {
                get;
                set;
            }
        }
        
        /// <summary>
        /// Sends the code under a "code" key as it is after trimming.
        /// </summary>
        [System.Runtime.Serialization.DataContractAttribute()]
        private class UseCodeParams {
            
            [System.Runtime.Serialization.DataMemberAttribute()]
            public string code {
                get;
                set;
            }
        }
        
        /// <summary>
        /// Property names are the JSON keys of a SaveScore request and are filled one for one by
        /// SaveScoreAsync.
        /// </summary>
        [System.Runtime.Serialization.DataContractAttribute()]
        private class SaveScoreParams {
            
            [System.Runtime.Serialization.DataMemberAttribute()]
            public int points {
                get;
                set;
            }
            
            [System.Runtime.Serialization.DataMemberAttribute()]
            public string name {
                get;
                set;
            }
            
            [System.Runtime.Serialization.DataMemberAttribute()]
            public int playerclass {
                get;
                set;
            }
            
            [System.Runtime.Serialization.DataMemberAttribute()]
            public string date {
                get;
                set;
            }
            
            [System.Runtime.Serialization.DataMemberAttribute()]
            public int level {
                get;
                set;
            }
            
            [System.Runtime.Serialization.DataMemberAttribute()]
            public int maxlevel {
                get;
                set;
            }
            
            [System.Runtime.Serialization.DataMemberAttribute()]
            public string reason {
                get;
                set;
            }
            
            [System.Runtime.Serialization.DataMemberAttribute()]
            public string version {
                get;
                set;
            }
            
            [System.Runtime.Serialization.DataMemberAttribute()]
            public string platform {
                get;
                set;
            }
            
            [System.Runtime.Serialization.DataMemberAttribute()]
            public int turns {
                get;
                set;
            }
            
            [System.Runtime.Serialization.DataMemberAttribute()]
            public int killcount {
                get;
                set;
            }
            
            [System.Runtime.Serialization.DataMemberAttribute()]
            public int achievements1 {
                get;
                set;
            }
            
            [System.Runtime.Serialization.DataMemberAttribute()]
            public string killedby {
                get;
                set;
            }
            
            [System.Runtime.Serialization.DataMemberAttribute()]
            public int achievements2 {
                get;
                set;
            }
            
            [System.Runtime.Serialization.DataMemberAttribute()]
            public string monsterdescription {
                get;
                set;
            }
            
            [System.Runtime.Serialization.DataMemberAttribute()]
            public string playerstatus {
                get;
                set;
            }
            
            [System.Runtime.Serialization.DataMemberAttribute()]
            public int ss {
                get;
                set;
            }
        }
        
        /// <summary>
        /// The reply holds the list under a "GetScoresResult" key, which the DataMember Name maps
        /// onto Scores.
        /// </summary>
        [System.Runtime.Serialization.DataContractAttribute()]
        private class GetScoresResult {
            
            [System.Runtime.Serialization.DataMemberAttribute(Name="GetScoresResult")]
            public List<Score> Scores {
                get;
                set;
            }
        }
        
        /// <summary>
        /// Serializes as an object with "scoreType" and "version" keys.
        /// </summary>
        [System.Runtime.Serialization.DataContractAttribute()]
        private class GetScoreParams {
            
            [System.Runtime.Serialization.DataMemberAttribute()]
            public int scoreType {
                get;
                set;
            }
            
            [System.Runtime.Serialization.DataMemberAttribute()]
            public string version {
                get;
                set;
            }
        }
        
        /// <summary>
        /// names[i] labels data[i]; DumpSaveAsync always puts "WorldA" first, then one entry per
        /// included level.
        /// </summary>
        [System.Runtime.Serialization.DataContractAttribute()]
        private class DumpSaveParams {
            
            [System.Runtime.Serialization.DataMemberAttribute()]
            public string prefix {
                get;
                set;
            }
            
            [System.Runtime.Serialization.DataMemberAttribute()]
            public List<string> names {
                get;
                set;
            }
            
            [System.Runtime.Serialization.DataMemberAttribute()]
            public List<string> data {
                get;
                set;
            }
        }
        
        /// <summary>
        /// Public fields holding parallel lists, where Names[i] is the stored name for Data[i];
        /// returned to callers of LoadSaveAsync.
        /// </summary>
        [System.Runtime.Serialization.DataContractAttribute()]
        public class LoadSavePayload {
            
            [System.Runtime.Serialization.DataMemberAttribute()]
            public List<string> Names;
            
            [System.Runtime.Serialization.DataMemberAttribute()]
            public List<string> Data;
        }
        
        /// <summary>
        /// The reply wraps the payload under a "LoadSaveResult" key, which is mapped onto Result.
        /// </summary>
        [System.Runtime.Serialization.DataContractAttribute()]
        private class LoadSaveResult {
            
            [System.Runtime.Serialization.DataMemberAttribute(Name="LoadSaveResult")]
            public LoadSavePayload Result {
                get;
                set;
            }
        }
        
        /// <summary>
        /// Sends the prefix whose dump should be returned under a "prefix" key.
        /// </summary>
        [System.Runtime.Serialization.DataContractAttribute()]
        private class LoadSaveParams {
            
            [System.Runtime.Serialization.DataMemberAttribute()]
            public string prefix {
                get;
                set;
            }
        }
    }
}
