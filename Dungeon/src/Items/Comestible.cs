/*
 * The base food item: its name and nutrition come from its ItemInfo, and eating passes the monster
 * and item on to that nutrition info. Corpse is registered as a known type so it saves and loads
 * through this contract.
 */
using Dungeon.Monsters;

namespace Dungeon.Items
{
	namespace Comestibles
	{
		[System.Runtime.Serialization.KnownType(typeof(Corpse))]
		[System.Runtime.Serialization.DataContract]
		public class Comestible : Item
		{
			public override string ItemName
			{
				get { return Info.Name; }
			}

			public override InventoryCategory InventoryCategory
			{
				get { return InventoryCategory.Food; }
			}

			/// <summary>
			/// Virtual so that Corpse can change the nutrition based on rottenness. The base
			/// version requires Info to be a ComestibleInfo.
			/// </summary>
			public virtual NutritionInfo NutritionInfo
			{
				get { return ((ComestibleInfo)Info).NutritionInfo; }
			}

			public Comestible(ItemInfo info, ItemId id, Level level) : base(info, id, level) { }

			public void OnEat(Monster monster)
			{
				NutritionInfo.OnEat(monster, this);
			}

			public bool WarnStuffedBeforeEating(Monster monster)
			{
				// Monsters with no Nutrition never get a stuffed warning.
				if (monster.Nutrition == null)
					return false; // monster does not eat

				return monster.Nutrition.WarnStuffedBeforeEating(NutritionInfo);
			}

			/// <summary>
			/// These empty overrides replace the base class's work for each blessing status during
			/// generation.
			/// </summary>
			protected override void GenerateBlessed(ItemGenerationType type) {}
			protected override void GenerateUncursed(ItemGenerationType type) {}
			protected override void GenerateZeroUncursed(ItemGenerationType type) {}
			protected override void GenerateOneBlessed(ItemGenerationType type) {}
			protected override void GenerateCursed(ItemGenerationType type) {}
		}
	}
}
