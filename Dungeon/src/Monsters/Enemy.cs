/*
 * Enemy is the base for hostile monsters. It scales experience level and armor class from the
 * level's difficulty, decides on each think call by lazily creating an AI, and rolls starting
 * inventory from monster flags, difficulty and experience level. When it dies it may leave a
 * corpse and a random drop, then drops everything it carries. AIDataBase holds the AI's remembered
 * coordinates in a form that can be saved.
 */
namespace Dungeon.Monsters
{
	using System.Runtime.Serialization;
	using System.Threading.Tasks;

	using Dungeon.Monsters.AI;

	/// <summary>
	/// These attributes let the data contract serializer accept each listed subclass wherever a
	/// value is typed as Enemy.
	/// </summary>
	[DataContract]
	[KnownType(typeof(SplittingEnemy))]
	[KnownType(typeof(BreathingEnemy))]
	[KnownType(typeof(SplittingEnemy))]
	[KnownType(typeof(QueenBee))]
	[KnownType(typeof(ExplodingEnemy))]
	[KnownType(typeof(Ogre))]
	[KnownType(typeof(Unicorn))]
	[KnownType(typeof(Hobbit))]
	[KnownType(typeof(Gnome))]
	[KnownType(typeof(RatKing))]
	[KnownType(typeof(MordorOrc))]
	[KnownType(typeof(HillOrc))]
	[KnownType(typeof(Goblin))]
	[KnownType(typeof(YellowLight))]
	[KnownType(typeof(HidingEnemy))]
	[KnownType(typeof(Solsavex))]
	[KnownType(typeof(KeystoneKop))]
	[KnownType(typeof(AcidBlob))]
	[KnownType(typeof(OrcShaman))]
	[KnownType(typeof(Dragon))]
	[KnownType(typeof(ShopKeeper))]

	public class Enemy : Monster
	{
		[DataMember(EmitDefaultValue = false)]
		public bool IsFriendly = false;

		/// <summary>
		/// The AI is not a data member, so a loaded enemy has none until MonsterThinkAsync creates
		/// one.
		/// </summary>
		private MonsterAI m_AI;

		public Enemy(MonsterInfo info, MonsterId id, Level level)
			: base(info, id, level)
		{
		}

		public override void Init()
		{
			base.Init();

			var monsterType = this.Info;

			// For example, if the current difficulty is 10 and the monster's difficulty is 4, the
			// difference of 6 becomes 6*3/4 = 4, and the experience level is the base level plus
			// 4. Levels easier than the monster add nothing.
			var difference = this.Level.CurrentDifficulty - monsterType.Difficulty;
			if (difference < 0)
				difference = 0;
			difference = (difference * 3) / 4;
			this.SetExperinceLevel(System.Math.Max(monsterType.ExpLevel + difference, monsterType.ExpLevel));
			// This maps the info value to 10 minus that value, so an info value of 7 gives an
			// armor class of 3.
			this.ArmorClass = -(monsterType.ArmorClass - 10);
		}

		[DataMember(EmitDefaultValue = false)]
		public int TurnsTillSpell { get; set; }

		protected override void OnTurnDone()
		{
			base.OnTurnDone();

			// The countdown stops at zero and never goes negative.
			if (this.TurnsTillSpell != 0)
				this.TurnsTillSpell--;
		}

		[DataMember(EmitDefaultValue = false)]
		public AIDataBase AIData { get; set; }

		/// <summary>
		/// Coord is not serialized directly. Each coordinate is packed into an int under the
		/// coordinate's own member name and unpacked again when the data is set on load.
		/// </summary>
		[DataContract]
		public class AIDataBase
		{
			public Coord ThinkPlayerCoord { get; set; }
			[DataMember(Name = "ThinkPlayerCoord", EmitDefaultValue = false)]
			public int SerializeThinkPlayerCoord { get { return Dungeon.Coord.ToSerialize(this.ThinkPlayerCoord); } set { this.ThinkPlayerCoord = Dungeon.Coord.FromSerialize(value); } }

			[DataMember(Name = "TargetWanderCoord", EmitDefaultValue = false)]
			public int SerializeTargetWanderCoord { get { return Dungeon.Coord.ToSerialize(this.TargetWanderCoord); } set { this.TargetWanderCoord = Dungeon.Coord.FromSerialize(value); } }
			public Coord TargetWanderCoord { get; set; }
		}

		protected override Task<CommandCompletedArgs> MonsterThinkAsync()
		{
			if (this.m_AI == null)
				this.m_AI = this.CreateAI();

			return this.m_AI.Think();
		}

		protected virtual MonsterAI CreateAI()
		{
			return new MonsterAI(this);
		}

		/// <summary>
		/// A named mob gets a defensive item and an offensive item, one random death drop, a cursed
		/// weapon with two random attachments that it wields, and a cursed armor piece with one
		/// attachment that it wears. The casts skip the weapon or armor step when the generator
		/// returns another kind of item.
		/// </summary>
		public void GenerateNamedMobInventory()
		{
			this.GenerateInventoryDefensiveItem();
			this.GenerateInventoryOffensiveItem();

			this.Items.AddItem(Dungeon.Items.ItemGenerator.CreateRandomDeathDrop(this.Level, Item.ItemGenerationType.RandomBUCEnchant));

			var item = Dungeon.Items.ItemGenerator.Instance.CreateRandomWeapon(this.Level, Item.ItemGenerationType.UncursedZeroEnchant);

			var weapon = item as Dungeon.Items.Equipment.Weapons.Weapon;
			if (weapon != null)
			{
				weapon.AddAttachment(Attachments.Attachment.RandomAttachment(true, weapon));
				weapon.AddAttachment(Attachments.Attachment.RandomAttachment(true, weapon));
				weapon.BUC = BUC.Cursed;
				this.Items.AddItem(weapon);

				this.Wield(weapon, true);
			}

			item = Dungeon.Items.ItemGenerator.Instance.CreateRandomArmor(this.Level, Item.ItemGenerationType.UncursedOrOneBlessed);
			var armor = item as Equipment;
			if (armor != null)
			{
				armor.AddAttachment(Attachments.Attachment.RandomAttachment(true, armor));
				armor.BUC = BUC.Cursed;
				this.Items.AddItem(armor);

				this.Equip(armor);
			}
		}

		protected void GenerateInventoryMiscItem()
		{
		}

		protected void GenerateInventoryOffensiveItem()
		{
			// Monsters flagged UsesWeapons or Animal get no item from this table.
			if (this.Info.Flags.HasFlag(MonsterFlags.UsesWeapons))
				return;

			if (this.Info.Flags.HasFlag(MonsterFlags.Animal))
				return;

			// The item is given only when a DX(75) roll is at or below the experience level, so
			// higher-level enemies get one more often.
			if (Util.DX(75) <= this.ExperienceLevel)
			{
				if (this.Info.Difficulty >= 8 && Util.DX(35) == 1)
					return;

				// The upper bound limits which cases can come up. Difficulty 3 or less allows only
				// potions and magic missile, difficulty below 7 adds a second magic missile slot,
				// and higher difficulty opens up all the wands. Rolls 1 to 3 give nothing.
				var max = 13;
				if (this.Info.Difficulty <= 3) max = 8;
				else if (this.Info.Difficulty < 7) max = 9; //just basic wands

				switch (Util.DX(max))
				{
					case 1: case 2: case 3:
						break;
					case 4:
						this.Items.AddItem(Item.CreateItem(Constants.Items.Potions.Confusion, this.Level, Item.ItemGenerationType.RandomBUCEnchant));
						break;
					case 5:
						this.Items.AddItem(Item.CreateItem(Constants.Items.Potions.Blindness, this.Level, Item.ItemGenerationType.RandomBUCEnchant));
						break;
					case 6:
						this.Items.AddItem(Item.CreateItem(Constants.Items.Potions.Sleeping, this.Level, Item.ItemGenerationType.RandomBUCEnchant));
						break;
					case 7:
						this.Items.AddItem(Item.CreateItem(Constants.Items.Potions.Paralysis, this.Level, Item.ItemGenerationType.RandomBUCEnchant));
						break;
					case 8: case 9:
						this.Items.AddItem(Item.CreateItem(Constants.Items.Wands.MagicMissile, this.Level, Item.ItemGenerationType.RandomBUCEnchant));
						break;
					case 10:
						this.Items.AddItem(Item.CreateItem(Constants.Items.Wands.Sleep, this.Level, Item.ItemGenerationType.RandomBUCEnchant));
						break;
					case 11:
						this.Items.AddItem(Item.CreateItem(Constants.Items.Wands.Fire, this.Level, Item.ItemGenerationType.RandomBUCEnchant));
						break;
					case 12:
						this.Items.AddItem(Item.CreateItem(Constants.Items.Wands.Cold, this.Level, Item.ItemGenerationType.RandomBUCEnchant));
						break;
					case 13:
						this.Items.AddItem(Item.CreateItem(Constants.Items.Wands.Lightning, this.Level, Item.ItemGenerationType.RandomBUCEnchant));
						break;
				}
			}
		}

		protected void GenerateInventoryDefensiveItem()
		{
			if (this.Info.Flags.HasFlag(MonsterFlags.UsesWeapons))
				return;

			if (this.Info.Flags.HasFlag(MonsterFlags.Animal))
				return;

			// This is the same gate as for offensive items but rolls DX(50), so at a given level
			// defensive items are more likely.
			if (Util.DX(50) <= this.ExperienceLevel)
			{
				// Difficulty 3 or less gives a bound of 8, 4 to 6 gives 9, 7 to 8 gives 10, and
				// higher gives 11. Cases 10 and 11 can therefore only come up for higher
				// difficulties.
				var max = 11;
				if (this.Info.Difficulty <= 3) max = 8;
				else if (this.Info.Difficulty <= 6) max = 9;
				else if (this.Info.Difficulty <= 8) max = 10;

				switch (Util.DX(max))
				{
					case 1: case 2: break;
					case 3:
						this.Items.AddItem(Item.CreateItem(Constants.Items.Scrolls.Teleportation, this.Level, Item.ItemGenerationType.RandomBUCEnchant));
						break;
					case 4:
						this.Items.AddItem(Item.CreateItem(Constants.Items.Scrolls.CreateMonster, this.Level, Item.ItemGenerationType.RandomBUCEnchant));
						break;
					case 5:
						this.Items.AddItem(Item.CreateItem(Constants.Items.Potions.Healing, this.Level, Item.ItemGenerationType.RandomBUCEnchant));
						break;
					case 6:
						this.Items.AddItem(Item.CreateItem(Constants.Items.Potions.ExtraHealing, this.Level, Item.ItemGenerationType.RandomBUCEnchant));
						break;
					case 7:
						this.Items.AddItem(Item.CreateItem(Constants.Items.Potions.FullHealing, this.Level, Item.ItemGenerationType.RandomBUCEnchant));
						break;
					// A wand is chosen one time in three; otherwise the scroll with the same
					// effect is given.
					case 8: case 10:
						if (Util.PercentChance(33))
							this.Items.AddItem(Item.CreateItem(Constants.Items.Wands.Teleport, this.Level, Item.ItemGenerationType.RandomBUCEnchant));
						else
							this.Items.AddItem(Item.CreateItem(Constants.Items.Scrolls.Teleportation, this.Level, Item.ItemGenerationType.RandomBUCEnchant));
						break;
					case 9: case 11:
						if (Util.PercentChance(33))
							this.Items.AddItem(Item.CreateItem(Constants.Items.Wands.CreateMonster, this.Level, Item.ItemGenerationType.RandomBUCEnchant));
						else
							this.Items.AddItem(Item.CreateItem(Constants.Items.Scrolls.CreateMonster, this.Level, Item.ItemGenerationType.RandomBUCEnchant));
						break;
				}
			}
		}

		protected override void GenerateInventory()
		{
			this.GenerateInventoryOffensiveItem();
			this.GenerateInventoryDefensiveItem();
			this.GenerateInventoryMiscItem();

			// Gold-loving monsters have a 20% chance of carrying gold. The count is XDX(depth, 10)
			// when they carry nothing else and XDX(depth, 5) otherwise, for example XDX(3, 10) at
			// depth 3 with an empty inventory.
			if ((this.Info.Flags & MonsterFlags.LovesGold) == MonsterFlags.LovesGold && Util.PercentChance(20))
			{
				var m = Item.CreateItem(Constants.Items.Gold, this.Level, Item.ItemGenerationType.UncursedZeroEnchant);
				m.Count = (Util.XDX(this.LevelId.Depth, this.Items.FlatList.Count == 0 ? 10 : 5));
				this.Items.AddItem(m);
			}
		}

		protected void GenerateDeathDrop()
		{
			if (Util.PercentChance(17))
				this.Items.AddItem(Dungeon.Items.ItemGenerator.CreateRandomDeathDrop(this.Level, Item.ItemGenerationType.RandomBUCEnchant));

			// A corpse is always added, and it records the monster's info and its experience level
			// plus one.
			var corpse = (Dungeon.Items.Comestibles.Corpse)this.Level.ItemLookup.CreateItem(Constants.Items.Comestibles.Corpse, this.Level, Item.ItemGenerationType.RandomBUCEnchant).GetItem(this.Level);
			corpse.SetMonsterInfo(this.Info, this.ExperienceLevel + 1);
			this.Items.AddItem(corpse);
		}

		/// <summary>
		/// NeverCorpse is checked before AlwaysCorpse, so it wins when both are set. Monsters
		/// bigger than Medium always leave a corpse. Otherwise the chance is one in val, where val
		/// starts at 2 and gains 1 for Tiny size and 1 for Rare or VeryRare, so a rare tiny monster
		/// uses DX(4).
		/// </summary>
		protected bool ShouldLeaveCorpse()
		{
			if ((this.Info.Flags & MonsterFlags.NeverCorpse) == MonsterFlags.NeverCorpse)
				return false;

			if ((this.Info.Flags & MonsterFlags.AlwaysCorpse) == MonsterFlags.AlwaysCorpse)
				return true;

			if ((int)this.Info.Size > (int)MonsterSize.Medium)
				return true;

			var val = 2;

			if (this.Info.Size == MonsterSize.Tiny)
				val += 1;

			if (this.Info.Rarity == GenerationRarity.Rare || this.Info.Rarity == GenerationRarity.VeryRare)
				val += 1;

			return Util.DX(val) == 1;
		}

		protected override void DieInternal(string cause, Monster killedBy)
		{
			base.DieInternal(cause, killedBy);

			this.Equipment.Clear();

			if (this.ShouldLeaveCorpse())
				this.GenerateDeathDrop();

			// The loop always takes the first item. It ends only because DropItem removes that
			// item from FlatList.
			while (this.Items.FlatList.Count != 0) {
				var item = this.Items.FlatList[0];
				this.DropItem(item);
			}

			// The kill goes into the player's kill log after the items have been dropped.
			this.Level.World.Player.KillLog.RecordKill(this);
		}

		public override void OnMovedToSquare()
		{
			base.OnMovedToSquare();

			// Automatic movement is interrupted only when a player exists, the player can see this
			// square, the monster is visible to the player, and the monster's interrupt flag is
			// set.
			if (this.Level.World.Player != null && this.Level.World.Player.CanSee(this.Coord) && this.CanBeSeenBy(this.Level.World.Player) && this.InterruptPlayerMoveWhenSeen)
				this.Level.World.Player.InteruptAutoMove();
		}

		protected override void OnBeforePickup(Item item)
		{
			// Any unpaid mark is removed before the base pickup logic runs.
			item.RemoveUnpaid();

			base.OnBeforePickup(item);
		}
	}
}
