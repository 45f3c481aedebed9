/*
 * Gives the game one shared IPlatform and routes sound playback and compressed save-file reads and
 * writes through it. InitPlatform must set Instance before any other member here is used, because
 * the file and audio paths dereference it. Each public load or save method wraps its private
 * worker in a closure and hands it to FileQueue.DoOp. Loading reads the file stream, unzips it,
 * passes it through a CrcStream and deserializes it with DataContractSerializer. Saving serializes
 * into memory first, then copies the bytes through a zip stream and a CrcStream into the file, and
 * records the resulting CRC in CRCCache under the file name.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using System.Xml;

namespace Dungeon.Platform
{
    public class Platform
    {
        public static IPlatform Instance { get; private set;}

        /// <summary>
        /// This is just a task queue that forces sequential running.
        /// </summary>
        private static TaskQueue _filequeue;
        public static TaskQueue FileQueue
        {
            get{
                // The queue is created on first access rather than at type initialization.
                if(_filequeue == null){
                    _filequeue = new TaskQueue();
                }	
                return _filequeue;
            }
        }

        public static void InitPlatform(IPlatform instance){
            // The assertion expects Instance to be unset, so a second InitPlatform call would trip
            // it.
            Util.Assert(Platform.Instance == null);
            Platform.Instance = instance;
        }

        public static void PlayRandomSound(ESoundSet set, Coord coord, Player player){
            // The None and SoundNeeded sets play nothing.
            if (set == ESoundSet.None) { return ;}
            if (set == ESoundSet.SoundNeeded) { return ;}
            var sounds = set.Sounds();
            if (sounds.Length == 0) { return ; }
            // Random.Next(n) returns an index from 0 to n-1, so a set of 3 sounds picks index 0, 1
            // or 2.
            PlaySound(sounds[Util.Random.Next(set.Sounds().Length)], coord, player);

        }

        public static void PlaySound (ESound sound, Coord coord, Player player){
            if (!GlobalSettings.EnableSounds) {return ;}
            // A platform that does not implement IAudio plays no sound.
            var AudioInstance = Instance as IAudio;
            if (AudioInstance == null) { return ;}


            // Sound plays when there is no player, when the player can see the spot, or when
            // DumbDistance is under 5. An unseen sound at distance 4 plays; at distance 5 it does
            // not.
            if (player == null || player.CanSee(coord) || player.Coord.DumbDistance(coord) < 5){
                AudioInstance.PlaySound(sound, coord, player);
            }
        }


        /// <summary>
        /// Loads a compressed object of given type T.  The CRC of the read data is stored on the object if it implements ICRC.
        /// </summary>
        /// <param name="name">Name.</param>
        /// <typeparam name="T">The 1st type parameter.</typeparam>
        static async public Task<T> LoadObjectAsync<T> (string name) where T: class
        {
            T result = null;
            // The closure stores the deserialized object in result so this method can return it
            // after the queued operation finishes.
            Func<Task> call = async () => {
                result = await LoadObjectAsyncInternal<T> (name);
            };
            await FileQueue.DoOp(call);
            return result;
        }

        static async private Task<T> LoadObjectAsyncInternal<T> (string name) where T: class
        {
            using (var fileStreamIn = await Platform.Instance.LoadFileStream (name)) {
                // A missing stream returns null without deserializing.
                if(fileStreamIn == null) return default(T);
                uint crcIn = 0;
                T result;
                using (var zippedStream = Platform.Instance.UnzipStream (fileStreamIn)) {
                    using (var crcStreamIn = new CrcStream (zippedStream)){
                        var serializer =  new DataContractSerializer(typeof(T));
                        result = serializer.ReadObject (crcStreamIn) as T;
                        // The CRC is taken after deserialization, so it covers the decompressed
                        // bytes the serializer consumed.
                        crcIn = crcStreamIn.ReadCrc;
                    }
                }
                Logging.Log (Logging.Component.LoadSave, "LoadObjectAsync {0} Completed", name);

                var crcEntry = result as ICRC;
                if (crcEntry != null) {
                    // The CRC is stored as a decimal string.
                    crcEntry.CRC = crcIn.ToString ();
                }

                return result;
            }
        }

        async static public Task SaveObjectAsync (string name, object obj)
        {
            Func<Task> call = async () => {
                await SaveObjectAsyncInternal(name, obj);
            };
            // Logging happens before queuing, so the request is logged even while it waits behind
            // other file operations.
            Logging.Log (Logging.Component.LoadSave, "SaveObject Async: {0}", name);
            await FileQueue.DoOp(call);
        }

        async static private Task SaveObjectAsyncInternal (string name, object obj)
        {
			// Serializing into memory first means the save file is opened only after serialization
			// has succeeded.
			using (var memString = new MemoryStream (1000)) {
				var serializer = new DataContractSerializer(obj.GetType());
				using(var writer = XmlWriter.Create(memString)){
					serializer.WriteStartObject(writer, obj);
					// Called between the root start element and its content, so whatever it writes
					// lands on the root element.
					Util.WriteNamspaces(writer);
					serializer.WriteObjectContent(writer, obj);
					serializer.WriteEndObject(writer);
				}
					
				Logging.Log(Logging.Component.LoadSave, "SaveObject Aync: memString.Length: {0}", memString.Length);
				uint crc = 0;
				// Writing left the position at the end; without rewinding, CopyToAsync would copy
				// nothing.
				memString.Seek(0, SeekOrigin.Begin); //From beginning.
				using (var fileStreamOut = await Platform.Instance.SaveFileStream (name)) {
					using (var zippedStream = Platform.Instance.ZipStream (fileStreamOut)) {
						using (var crcStreamOut = new CrcStream (zippedStream)) {
							await memString.CopyToAsync (crcStreamOut);
							// The CrcStream sits above the zip stream, so this CRC covers the
							// uncompressed bytes, the same bytes LoadObjectAsyncInternal checksums
							// after unzipping.
							crc = crcStreamOut.WriteCrc;
						}
					}
				}
				CRCCache.SetString(name, crc.ToString());
			}
        }

        async static public Task SaveObjectFromStringAsync(string name, string data){
            Func<Task> call = async () => {
                await SaveObjectFromStringAsyncInternal(name, data);
            };
            await FileQueue.DoOp(call);
        }

        /// <summary>
        /// For savefiles, the whole point of this is to avoid deserializing/reserializing the Memo.
        /// </summary>
        async private static Task SaveObjectFromStringAsyncInternal(string name, string data){
            // The input must be valid Base64, otherwise FromBase64String throws a FormatException.
            byte[] byteArray = Convert.FromBase64String(data);
            using (var memString = new MemoryStream(byteArray, false)) {
                uint crc = 0;
                using (var fileStreamOut = await Platform.Instance.SaveFileStream(name)) {
                    // No ZipStream is applied, so the decoded bytes reach the file unchanged and
                    // the CRC covers exactly those bytes.
                    using (var crcStreamOut = new CrcStream(fileStreamOut)) {
                            await memString.CopyToAsync (crcStreamOut);
                            crc = crcStreamOut.WriteCrc;
                    }
                }
                CRCCache.SetString(name, crc.ToString());
            }
        }
    }
}
