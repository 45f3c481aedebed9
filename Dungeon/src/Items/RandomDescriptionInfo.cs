/*
 * Serializable record of an item's randomized tile and description and whether it is identified,
 * raising KnownStateChanged on every Known assignment, even one that leaves the value unchanged.
 */
using System;
using System.Runtime.Serialization;

namespace Dungeon.Items
{
	[DataContract]
	public class RandomDescriptionInfo
	{
		[DataMember]
		public ETile Tile { get; set; }

		[DataMember]
		public string Description { get; set; }

		/// <summary>
		/// It has no DataMember attribute, so it is not saved with the contract.
		/// </summary>
		public UnknownDescriptionTable.RandomGroup RandomGroup;

		private bool _known;
		[DataMember(EmitDefaultValue = false)]
		public bool Known
		{
			get { return _known; }
			set
			{
				_known = value;
				if (KnownStateChanged != null) {
					KnownStateChanged();
				}
			}
		}

		[DataMember(EmitDefaultValue = false)]
		public string KnownName { get; set; }

		public event Action KnownStateChanged;
	}
}
