/*
 * A corpse ties a monster type to a food item and ages it every turn. SetMonsterInfo picks the
 * monster type and starts the rot and revival timers. OnTurnTick then counts those timers down. It
 * either brings the monster back to life near the corpse, even when the corpse is inside a
 * container or a monster's inventory, or raises the rottenness until the corpse rots away.
 * NutritionInfo reads that rottenness to decide what eating the corpse does. The timers and the
 * monster index are saved through the Serialize properties.
 */
using System;
using System.Linq;
using Dungeon.Items.Tools;
using Dungeon.Monsters;

namespace Dungeon
{	
	namespace Items.Comestibles
	{
		[System.Runtime.Serialization.DataContract]
		public class Corpse : Comestible, ITurnTick
		{
			int _monsterInfoIndex;

			[System.Runtime.Serialization.DataMember]
			public int SerializeMonsterInfoIndex
			{
				get { return _monsterInfoIndex; }
				// On load the index is turned back into the monster info. The private
				// CorpseTypeInfo setter does the reverse lookup, so the two always agree.
				set 
				{ 
					_monsterInfoIndex = value;
					_info = Constants.Monsters.MonsterChanceTable[value];
				}
			}

			public override NutritionInfo NutritionInfo
			{
				get 
				{ 
					// Rottenness 6 or more is always deadly. Rottenness 4 or 5 adds the rotten
					// effect with 20% chance, or 5% if that roll fails (0.2 + 0.8 × 0.05 = 24% in
					// all). Rottenness 2 or 3 adds it with 5% chance. The rolls happen on every
					// read, so two reads can give different results.
					if (Rottenness >= 6)
						return new NutritionInfo(0, ComestibleFlags.None, Monster.FoodEffects.DeadlyPoisonous);
					else if ((Rottenness >= 4 && Util.PercentChance(20)) || (Rottenness >= 2 && Util.PercentChance(5)))
						return NutritionInfo.CreateNutritionInfoFromExistingWithAdditionalEffect(CorpseTypeInfo.NutritionInfo, Monster.FoodEffects.Rotten);
					return CorpseTypeInfo.NutritionInfo;
				}
			}

			MonsterInfo _info;
			public MonsterInfo CorpseTypeInfo
			{
				get { return _info; }
				private set
				{
					_monsterInfoIndex = Constants.Monsters.MonsterChanceTable.IndexOf(value);
					_info = value;
				}
			}

			public override int Weight
			{
				get { return CorpseTypeInfo.Weight * Count; }
			}

			/// <summary>
			/// With EmitDefaultValue false, zero timers are left out of the saved data and read
			/// back as zero.
			/// </summary>
			[System.Runtime.Serialization.DataMember(EmitDefaultValue=false, Name="TTFR")]
			public int SerializeTurnsTillFullyRot
			{
				get { return TurnsTillFullyRot; }
				set { TurnsTillFullyRot = value; }
			}
			int TurnsTillFullyRot { get; set; }

			[System.Runtime.Serialization.DataMember(EmitDefaultValue=false, Name="Rot")]
			public int SerializeRotternness
			{
				get { return Rottenness; }
				set { Rottenness = value; }
			}
			int Rottenness { get; set; }

			[System.Runtime.Serialization.DataMember(EmitDefaultValue=false, Name="TTR")]
			public int SerializeTurnsTillRot
			{
				get { return TurnsTillRot; }
				set { TurnsTillRot = value; }
			}
			int TurnsTillRot { get; set; }

			[System.Runtime.Serialization.DataMember(EmitDefaultValue=false, Name="TTL")]
			public int SerializeTurnsTillLife
			{
				get { return TurnsTillLife; }
				set { TurnsTillLife = value; }
			}
			int TurnsTillLife { get; set; }

			[System.Runtime.Serialization.DataMember(EmitDefaultValue=false, Name="ReviveXP")]
			public int SerializeReviveXP
			{
				get { return ReviveXP; }
				set { ReviveXP = value; }
			}
			int ReviveXP { get; set; }
	
			public Corpse(ItemInfo info, ItemId id, Level level) : base(info, id, level) { }

			bool Revives
			{
				get { return (CorpseTypeInfo.NutritionInfo.ComestibleFlags & ComestibleFlags.Revives) == ComestibleFlags.Revives; }
			}

			public void SetMonsterInfo(MonsterInfo info, int reviveXP)
			{
				CorpseTypeInfo = info;
				ReviveXP = reviveXP;
				// Corpses flagged NoRot keep zero rot timers, and OnTurnTick returns before it
				// decrements them.
				if ((CorpseTypeInfo.NutritionInfo.ComestibleFlags & ComestibleFlags.NoRot) != ComestibleFlags.NoRot)
				{
					// The corpse rots away after 235 to 265 turns. Rottenness rises by one every
					// 10 to 29 turns.
					TurnsTillFullyRot = Util.RandomBetween(235,265);
					TurnsTillRot = Util.RandomBetween(10,29);
				}
				if (Revives)
					TurnsTillLife = Util.RandomBetween(15,35);
			}

			bool IsInItems(System.Collections.Generic.IEnumerable<Item> items)
			{
				foreach (var item in items)
				{
					if (item == this)
						return true;
					
					var container = item as Container;
					if (container != null)
						if (container.Items.ContainsIncludingContainers(this))
							return true;
				}
				return false;
			}

			/// <summary>
			/// Used when the corpse has no coordinate of its own. It scans every square for the
			/// corpse, either among the square's items (including inside containers) or in the
			/// inventory of the monster standing there. It returns Nil if nothing matches.
			/// </summary>
			Coord GetPosEvenIfInventoryOrContainer()
			{
				if (!Coord.IsNil())
					return Coord;

				foreach (var square in Level.Squares)
				{
					if (IsInItems(square.Items))
						return square.Coord;

					if (square.Monster != null && square.Monster.Items.ContainsIncludingContainers(this))
						return square.Coord;
				}
				return Coord.Nil;
			}

			/// <summary>
			/// A corpse lying directly on a square is removed there. Otherwise the search only
			/// covers containers on squares and monster inventories. Count is set to zero whenever
			/// the corpse is removed.
			/// </summary>
			void RemoveCorpseFromSquareOrInventory()
			{
				if (!Coord.IsNil())
				{
					Level.GetExistingSquare(Coord).RemoveItem(this);
					Count = 0;
					return;
				}

				foreach (var square in Level.Squares)
				{
					foreach (var item in square.Items)
					{
						var container = item as Container;
						if (container != null && RemoveCorpseFromItemCollection(container.Items))
							return;
					}
					if (square.Monster != null && RemoveCorpseFromItemCollection(square.Monster.Items))
						return;
				}
				Util.Assert(false);
			}

			/// <summary>
			/// Searches nested containers depth first and stops at the first collection that holds
			/// the corpse.
			/// </summary>
			bool RemoveCorpseFromItemCollection(ItemCollection items)
			{
				if (items.Contains(this))
				{
					items.RemoveItem(this);
					Count = 0;
					return true;
				}
				else
				{
					foreach (var container in items.FlatList.OfType<Container>())
					{
						if (RemoveCorpseFromItemCollection(container.Items))
							return true;
					}
				}
				return false;
			}

			public void OnTurnTick()
			{
				if (Revives)
				{
					// Revival is checked before rotting. A reviving corpse that is not NoRot still
					// rots in the same turn.
					TurnsTillLife--;
					if (TurnsTillLife == 0)
					{
						Coord pos = GetPosEvenIfInventoryOrContainer();
						Util.Assert(!pos.IsNil(), "Nil pos reviving corpse?");
						if (pos.IsNil())
							return;

						var monster = Monster.CreateMonster(CorpseTypeInfo, Level);
						Square sq = Level.GetExistingSquare(pos);
						// If the corpse's square cannot be entered, each try moves to the nearest
						// empty square to the previous one, for at most 20 tries. If every try
						// fails, the corpse stays where it is.
						for (int i = 0; i < 20; i++)
						{
							if (sq.CanMoveInto)
							{
								if (CorpseTypeInfo == Constants.Monsters.RockTroll && ReviveXP == CorpseTypeInfo.ExpLevel + 25)
									Achievements.TrollHunter.Complete();

								// The revived monster keeps the higher of its rolled level and the
								// stored ReviveXP.
								monster.SetExperinceLevel(Math.Max(monster.ExperienceLevel, ReviveXP));
								monster.Create(sq.Coord, Level, Monster.MonsterGenerationType.NoGroups);
								if (Level.World.Player.CanSee(pos) || Level.World.Player.CanSee(Coord))
								{
									// A Nil coordinate means the corpse is being carried or is
									// inside a container.
									if (Coord.IsNil())
										Util.ShowMessage("You feel squirming in your backpack!");
									else
										Util.ShowMessage("The {0} rises from the dead!", ItemName);
								}

								RemoveCorpseFromSquareOrInventory();
								return;
							}
							sq = Level.RandomClosestEmptySquare(sq.Coord);
						}
					}
				}

				if ((CorpseTypeInfo.NutritionInfo.ComestibleFlags & ComestibleFlags.NoRot) == ComestibleFlags.NoRot)
					return;

				TurnsTillFullyRot--;
				TurnsTillRot--;
				// Rotting away fully wins over a rottenness step that falls on the same turn.
				if (TurnsTillFullyRot == 0)
				{
					if (!Coord.IsNil() && Level.World.Player.CanSee(Coord))
						Util.ShowMessage("You see the {0} rots away to nothing.", ItemName);
					else if (Coord.IsNil() && Level.World.Player.Items.Contains(this))
						Util.ShowMessage("Your {0} rots away to nothing.", ItemName);

					RemoveCorpseFromSquareOrInventory();
				}
				else if (TurnsTillRot == 0)
				{
					Rottenness++;
					TurnsTillRot = Util.RandomBetween(10,29);
					// Blessing shortens the next interval by 2 turns and cursing lengthens it by
					// 2. For example, a roll of 10 becomes 8 or 12.
					if (BUC == BUC.Blessed)
						TurnsTillRot -= 2;
					else if (BUC == BUC.Cursed)
						TurnsTillRot += 2;
				}
			}

			public override Item Clone()
			{
				// The monster type and the rot and revival timers are copied onto the clone made
				// by the base class.
				var corpse = (Corpse)base.Clone();
				corpse.CorpseTypeInfo = CorpseTypeInfo;
				corpse.TurnsTillFullyRot = TurnsTillFullyRot;
				corpse.Rottenness = Rottenness;
				corpse.TurnsTillRot = TurnsTillRot;
				corpse.TurnsTillLife = TurnsTillLife;
				return corpse;
			}

			public override string ItemName
			{
				get { return string.Format("{0} corpse", CorpseTypeInfo.Name); }
			}

			public override bool StacksWith(Item item)
			{
				if (!base.StacksWith(item))
					return false;
				// Reviving corpses never stack. Other corpses stack only when their monster
				// indices match.
				if (Revives)
					return false;
				var corpse = (Corpse)item;
				return _monsterInfoIndex == corpse._monsterInfoIndex;
			}
		}
	}
}
