/*
 * Describes one stair connection between two levels and packs it into a single 64-bit number for
 * compact saving, with a matching unpack and value-based equality. A null level end is written as
 * 0 and read back as null.
 */
using System;

using System.Runtime.Serialization;

namespace Dungeon
{
    [DataContract]
    public class LevelLink
    {
        public enum ConnectionType : int
        {
            Upstairs,
            Downstairs
        }

        [DataMember(EmitDefaultValue = false)]
        public LevelId ToLevel;

        [DataMember(EmitDefaultValue = false)]
        public LevelId FromLevel;

        [DataMember]
        public ConnectionType Type { get; set; }

        /// <summary>
        /// Final layout, high to low: ToLevel in bits 40-63, FromLevel in bits 8-39, Type in bits
        /// 0-7.
        /// </summary>
        public ulong Serialize()
        {
            ulong val = (uint)(ToLevel == null ? 0 : ToLevel.Serialize());
            val <<= 32;
            val ^= (uint)(FromLevel == null ? 0 : FromLevel.Serialize());

            // After the first shift ToLevel fills bits 32-63, so its top byte must be zero or the
            // 8-bit shift below would push it out of the value; ToLevel must fit in 24 bits.
            if ((val & 0xFF00000000000000) != 0)
                throw new Exception("LevelLink Serailize Excep");

            val <<= 8;
            val ^= (byte)Type;

            return val;
        }


        public static LevelLink Deserialize(ulong val)
        {
            LevelLink toReturn = new LevelLink();

            // Unpacks in the reverse order of Serialize: Type, then FromLevel, then ToLevel, each
            // field shifted off before the next is read.
            toReturn.Type = (ConnectionType)(val & 0xFF);

            val >>= 8;
            int bit32 = (int)(val & 0xFFFFFFFF);

            if (bit32 != 0)
            {
                toReturn.FromLevel = LevelId.Deserialize(bit32);
            }

            val >>= 32;
            bit32 = (int)(val & 0xFFFFFFFF);

            if (bit32 != 0)
            {
                toReturn.ToLevel = LevelId.Deserialize(bit32);
            }

            return toReturn;
        }

        public override bool Equals(object obj)
        {
            LevelLink ll = obj as LevelLink;

            if (ll == null) return false;

            // Equal when the type and both ends match; GetHashCode sums the same three parts, so
            // equal links hash alike.
            return this.Type == ll.Type && LevelId.AreEqual(this.ToLevel, ll.ToLevel) && LevelId.AreEqual(this.FromLevel, ll.FromLevel);
        }

        public override int GetHashCode()
        {
            int toReturn = Type.GetHashCode();
            toReturn += ToLevel != null ? ToLevel.GetHashCode() : 0;
            toReturn += FromLevel != null ? FromLevel.GetHashCode() : 0;
            return toReturn;
        }
    }


}
