using System;
using System.Collections.Generic;
using System.Linq;
namespace Dungeon.Items
{
	#region ItemChance

	/// <summary>
	/// Exactly one of Info or Table is set, depending on the constructor used.
	/// </summary>
	public struct ItemChance
	{
		public readonly int Chance;
		public readonly ItemInfo Info;
		public readonly ChanceTable Table;
		public ItemChance(int chance, ItemInfo info)
		{
			Chance = chance;
			Info = info;
			Table = null;
		}
		public ItemChance(int chance, ChanceTable table)
		{
			Chance = chance;
			Info = null;
			Table = table;
		}
	}
	#endregion

	public class ChanceTable
	{
		private readonly ItemChance[] m_chances;
		public int TotalChance { get; private set; }
		public ChanceTable(params ItemChance[] chances)
		{
			this.m_chances = chances;
			// Weights are summed once; later changes to the array are not reflected in the total.
			foreach (ItemChance itemChance in chances) TotalChance += itemChance.Chance;
		}
		/// <summary>Gets a randome ItemInfo from this chance table, using recursive chance tables.</summary>
		public ItemInfo GetRandomInfo()
		{
			// Picks in 0 to TotalChance-1; subtracting weights in order lands on an entry with
			// probability weight/total. E.g. weights 3 and 1: values 0-2 pick the first, 3 the
			// second.
			int total = Util.Random.Next(TotalChance);
			foreach (ItemChance chance in m_chances)
			{
				total -= chance.Chance;
				// Zero-weight entries are never chosen, since subtracting zero cannot push the
				// value below zero for the first time.
				if (total < 0)
				{
					// A nested table rolls its own weights, so the final chance is the product of
					// both levels.
					if (chance.Info != null) return chance.Info;
					else return chance.Table.GetRandomInfo();
				}
			}
			Util.Assert(false, "Issue getting info from ChanceTable.m_chances"); return null;
		}
		/// <summary>Gets every possible ItemInfo from this chance table, using recursive chance tables.</summary>
		/// <remarks>
		/// This function is expensive and so should be cached if used frequently.
		/// </remarks>
		internal IEnumerable<ItemInfo> CollectAllInfos_Expensive()
		{
			// Lists every reachable info, flattening nested tables recursively, ignoring weights.
			return m_chances.SelectMany(chance =>
			{
				if (chance.Info != null) return new ItemInfo[] { chance.Info };
				else return chance.Table.CollectAllInfos_Expensive();
			});
		}
	}
}
