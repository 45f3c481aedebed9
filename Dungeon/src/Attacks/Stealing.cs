/*
 * Lets a monster take an item from its target on a flat 50% chance that ignores combat stats. Gold
 * thieves take the first gold entry found, and item thieves pick one through a chain of fallbacks.
 * StealItem then moves the item into the attacker's inventory unless being wielded or worn keeps
 * it in place. A thief that is an Enemy then gains the Escaping buff.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Dungeon.Monsters;



namespace Dungeon.Attacks
{
	class Stealing : Attack
	{
		private readonly StealingType Type;
		public enum StealingType
		{
			Gold,
			Items,
			ItemsAndSeduces,
		}

		public Stealing(StealingType type)
		{
			Type = type;
		}

		public override bool HitRoll(Monster target)
		{
			return Util.PercentChance(50);
		}

		public override void Hit(Monster target)
		{
			// An empty inventory makes the hit do nothing.
			if (target.Items.FlatList.Count <= 0)
			{
				return;
			}

			switch (Type)
			{
				case StealingType.Gold:
					// Only the first gold entry in list order is taken.
					foreach (var entry in target.Items.FlatList)
					{
						if (entry is Items.Gold)
						{
							StealItem(entry, target);
							break;
						}
					}
					break;
				case StealingType.Items:
				case StealingType.ItemsAndSeduces:
					{
						Item targetedItem = null;
						// First - pick from equipment that isn't cursed
						// to encourage these sorts of creatures to steal things
						// that a player would get mad about losing
						if (Util.PercentChance(50))
						{
							var list = new List<Equipment>(from a in target.Equipment
														   where a.BUC != BUC.Cursed
														   select a);
							if (list.Count > 0)
							{
								targetedItem = list[Util.Random.Next(list.Count)];
							}
						}
						// Failing the above, try any item that isn't cursed
						if (targetedItem == null)
						{
							var list = new List<Item>(from a in target.Items.FlatList
													  where a.BUC != BUC.Cursed
													  select a);
							if (list.Count > 0)
							{
								targetedItem = list[Util.Random.Next(list.Count)];
							}
						}
						// Otherwise go after anything that isn't equipment
						if (targetedItem == null)
						{
							// This fallback does not filter curses, so a cursed non-equipment item
							// can be chosen here.
							var list = new List<Item>(from a in target.Items.FlatList
													  where !(a is Equipment)
													  select a);
							if (list.Count > 0)
							{
								targetedItem = list[Util.Random.Next(list.Count)];
							}
						}
						// Finally fall back to any piece of equipment
						if (targetedItem == null)
						{
							if (target.Equipment.Count > 0)
							{
								// The last resort picks any equipment, cursed or not. With no
								// equipment, nothing is stolen.
								targetedItem = target.Equipment[Util.Random.Next(target.Equipment.Count)];
							}
						}
						if (targetedItem != null)
						{
							StealItem(targetedItem, target);
						}
					}
					break;
			}
		}

		private void StealItem(Item stealme, Monster target)
		{
			Util.Assert(stealme != null, "Trying to steal null item?");
			// A wielded item is taken only when it is cursed, and the target is made to unwield it
			// first. An uncursed wielded item stays with the target.
			if (stealme.WieldedMonster != null)
			{
				if (stealme.BUC == BUC.Cursed)
				{
					target.Wield(null, true);
				}
				else
				{
					// Unable to steal because it's wielded
					return;
				}
			}
			// Worn equipment is taken only by a seducing thief, who makes the target remove it.
			if (stealme is Equipment && target.Equipment.Contains((Equipment)stealme))
			{
				if (Type == StealingType.ItemsAndSeduces)
				{
					Util.ShowMessage(string.Format("The beautiful {0} seduces you and you take off your {1}.", Attacker.Description, stealme.FullItemName));
				}
				else
				{
					// Unable to steal because it's worn, but we wouldn't take it off
					return;
				}
				target.TakeOff((Equipment)stealme, true);
				// After the item is taken off, 70% of the time the theft stops here and the target
				// keeps the removed item.
				if (Util.PercentChance(70))
				{
					return;
				}
			}
			target.RemoveItem(stealme);
			if (target is Player)
			{
				Util.ShowMessage(string.Format("{0} steals {1} from you.", Attacker.Description, stealme.FullItemName));
			}
			Attacker.Items.AddItem(stealme);
			// Escaping lasts between 50 and 100 turns, from Util.RandomBetween.
			if (Attacker is Monsters.Enemy)
			{
				(Attacker as Monsters.Enemy).Buffs.Escaping.Activate(Util.RandomBetween(50, 100));
			}
		}

		public override string ToString()
		{
			switch (Type)
			{
				case StealingType.Gold: return "Steals Gold";
				case StealingType.Items: return "Steals Items";
				case StealingType.ItemsAndSeduces: return "Steals Items and Seduces";
			}
			Util.Assert(false);
			throw new NotImplementedException("Unknown StealingType");
		}
	}
}
