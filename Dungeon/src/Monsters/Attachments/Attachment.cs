/*
 * Base for enchantments that live on items and act on the monster wearing them. Subclasses are
 * built by their Create factories, linked to an item through OnItemAttached and to a wearer
 * through OnEquiped, and unlinked from the wearer by OnRemoved. Only the identified flag is
 * serialized here, so after loading PostSerializeFixup must restore both links.
 */
using System;
using System.Runtime.Serialization;
using Dungeon;
namespace Dungeon.Monsters.Attachments
{
	[DataContract, KnownType(typeof(Attribute)), KnownType(typeof(WeaponDamage)), KnownType(typeof(ReducedHunger)), KnownType(typeof(Accuracy)), KnownType(typeof(Resistence))]
	public abstract class Attachment
	{
		private bool _identified;
		public abstract string Description
		{
			get;
		}
		protected Monster Monster
		{
			get;
			private set;
		}
		protected Item Item
		{
			get;
			private set;
		}
		/// <summary>
		/// Serializer access that sets the flag without notifying the item.
		/// </summary>
		[DataMember]
		public bool SerializedIdentified
		{
			get
			{
				return this._identified;
			}
			set
			{
				this._identified = value;
			}
		}
		/// <summary>
		/// Only a real change notifies the owning item, so its displayed full name can refresh.
		/// </summary>
		public bool Identified
		{
			get
			{
				return this._identified;
			}
			set
			{
				if (this._identified == value)
				{
					return;
				}
				this._identified = value;
				if (this.Item != null)
				{
					this.Item.NotifyPropertyChanged("FullItemName");
				}
			}
		}
		public virtual void PostSerializeFixup(Monster monster, Item item)
		{
			this.Monster = monster;
			this.Item = item;
		}
		public virtual void OnItemAttached(Item item)
		{
			this.Item = item;
		}
		public virtual void OnEquiped(Monster monster)
		{
			this.Monster = monster;
		}
		public virtual void OnRemoved(Monster monster)
		{
			this.Monster = null;
		}
		/// <summary>
		/// Roll 0 to 99: 0–24 resistance, 25–49 weapon damage, 50–74 attribute, 75–89 accuracy,
		/// 90–99 a hunger change that increases hunger when the item is bad.
		/// </summary>
		public static Attachment RandomAttachment(bool good, Item item)
		{
			int value = Util.Random.Next(100);
			if (value < 25)
			{
				return Resistence.Create(good, item);
			}
			if (value < 50)
			{
				return WeaponDamage.Create(good, item);
			}
			if (value < 75)
			{
				return Attribute.Create(good, item);
			}
			if (value < 90)
			{
				return Accuracy.Create(good, item);
			}
			return new ReducedHunger
			{
				IncreasedHunger = !good
			};
		}

		protected Attachment()
		{
		}
	}
}
