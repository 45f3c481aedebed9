/*
 * Identifies a monster by an integer key, with 0 meaning empty, and resolves it to a Monster
 * through a level's MonsterLookup, caching the result inside this struct value.
 */
using System;
using System.Runtime.Serialization;

namespace Dungeon.Monsters
{

	[DataContract]
	public struct MonsterId : IID
	{
		public static MonsterId Empty = new MonsterId(0);

		/// <summary>
		/// Filled by GetMonster or TryGetMonster; since MonsterId is a struct, only the copy the
		/// call is made on keeps the cached monster.
		/// </summary>
		Monster _monster;

		public override bool Equals(Object obj)
		{
			return ((MonsterId)obj).key == this.key;
		}
		
		public override int GetHashCode()
		{

			return key.GetHashCode();
		}

		public bool IsEmpty
		{
			get
			{
				return key == 0;
			}
		}

		/// <summary>
		/// With EmitDefaultValue off, an empty key of 0 is left out of the serialized data.
		/// </summary>
		[DataMember(Name = "Key", EmitDefaultValue = false)]
		public int SerializeKey
		{
			get
			{
				return key;
			}
			set
			{
				key = value;
			}
		}
		
		int key
		{
			get;
			set;
		}

		public Monster GetMonster(Level level)
		{
			if (_monster == null && !IsEmpty)
				_monster = level.MonsterLookup[this];
			return _monster;
		}

        /// <summary>
        /// Unlike GetMonster, which uses the indexer, this leaves the result null when the key is
        /// absent.
        /// </summary>
        public Monster TryGetMonster(Level level)
        {
            if (_monster == null && !IsEmpty)
            {
                level.MonsterLookup.TryGetValue(this, out _monster);
            }
            return _monster;
        }
		
		public MonsterId(int key)
			: this()
		{
			this.key = key;
		}

		public override string ToString()
		{
			return key.ToString();
		}

		// Of use for the deserialzer.
		public static MonsterId Serialize(int i)
		{
			if (i == 0)
				return Empty;
			return new MonsterId(i);
		}

		public static int Serialize(MonsterId id)
		{
			return id.key;
		}

		/// <summary>
		/// Returns the other key minus this one, so larger keys sort first.
		/// </summary>
		public int CompareTo(Object obj)
		{
			return ((MonsterId)obj).key - key;
		}
	}
}
