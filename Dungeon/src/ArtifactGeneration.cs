/*
 * Keeps a list of item info indices that have already been generated, so callers can avoid
 * generating the same one again. The list is saved and restored through the data-contract property
 * and created on first use.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Dungeon
{
	namespace Items
	{
		[DataContract]
		public class ArtifactGeneration
		{
			List<int> _hasBeenGenerated;
			/// <summary>
			/// Creates the list when first needed, because the field is null on a new object and
			/// after loading data that held no list.
			/// </summary>
			List<int> _HasBeenGenerated
			{
				get
				{
					if (_hasBeenGenerated == null)
						_hasBeenGenerated = new List<int>();
					return _hasBeenGenerated;
				}
			}
			[DataMember]
			public List<int> SerializeHasBeenGenerated
			{
				get { return _hasBeenGenerated; }
				set { _hasBeenGenerated = value; }
			}

			public void MarkGenerated(Item item)
			{
				// Marking the same index twice trips the assertion.
				Util.Assert(!_HasBeenGenerated.Contains(item.ItemInfoIndex));
				_HasBeenGenerated.Add(item.ItemInfoIndex);
			}

			public bool HasBeenGenerated(ItemInfo info) 
			{
				return _HasBeenGenerated.Contains(ItemGenerator.Instance.InfoToIndex(info));
			}
		}
	}
}
