/*
 * Wraps an integer key that identifies an item in a level's ItemLookup, with key 0 meaning no
 * item. Only the key is serialized; GetItem resolves the item through the lookup and caches it.
 */
using System.Runtime.Serialization;
namespace Dungeon.Items
{
    [DataContract]
    public struct ItemId : IID
    {
        public static ItemId Empty = new ItemId(0);

        [DataMember(EmitDefaultValue = false)]
        public int key { get; set; }

        public override bool Equals(object obj)
        {
            return ((ItemId)obj).key == key;
        }

        public override int GetHashCode()
        {
            return key.GetHashCode();
        }

        /// <summary>
        /// This field is not a DataMember, so it is not serialized. Because ItemId is a struct, the
        /// cached item stays only in the copy that GetItem was called on.
        /// </summary>
        private Item _item;
        public Item GetItem(Level level)
        {
            if (_item == null && !IsEmpty)
                _item = level.ItemLookup[this];
            return _item;
        }

        public bool IsEmpty
        {
            get { return key == 0; }
        }

        public ItemId(int key)
            : this()
        {
            this.key = key;
        }

        public override string ToString()
        {
            return key.ToString();
        }

        #region Serializer Helpers

        public static ItemId Serialize(int i)
        {
            if (i == 0)
                return ItemId.Empty;
            return new ItemId(i);
        }

        public static int Serialize(ItemId id)
        {
            return id.key;
        }

        #endregion
    }
}
