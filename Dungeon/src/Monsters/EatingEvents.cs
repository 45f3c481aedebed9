/*
 * Defines the data passed through eating effects and the nutrition record of a comestible.
 * NutritionInfo.OnEat creates one EatingEventArgs per meal and runs every stored effect handler on
 * it in order; handlers can change Taste or append effect text. It then reports the result to the
 * player and applies the nutrition to the eater.
 * CreateNutritionInfoFromExistingWithAdditionalEffect layers effects by copying a record and
 * putting the new handler first.
 */
using System;
using System.Collections.Generic;
using Dungeon.Items.Comestibles;

namespace Dungeon.Monsters
{
	public class EatingEventArgs : EventArgs
	{
		public EatingEventArgs(Monster monster, Comestible comestible)
		{
			Monster = monster;
			AdditionalEffects = "";
			// Every meal starts with a random neutral taste, which handlers may overwrite.
			Taste = RandomNeutralTaste();
            Comestible = comestible;
		}

		public Monster Monster
		{
			get;
			private set;
		}

        public Comestible Comestible
        {
            get;
            private set;
        }

		public string Taste
		{
			get;
			set;
		}

		public string AdditionalEffects
		{
			get;
			private set;
		}

		/// <summary>
		/// Joins texts with one space and no leading space: adding "x" then "y" gives "x y".
		/// </summary>
		public void AddEffect(string str)
		{
			if (string.IsNullOrEmpty(AdditionalEffects))
				AdditionalEffects = str;
			else
				AdditionalEffects = string.Format("{0} {1}", AdditionalEffects, str);
		}

		public string RandomNeutralTaste()
		{
			// The first four entries appear twice, so under a uniform pick each has a 2 in 10
			// chance and the last two 1 in 10.
			string[] tastes = new string[]
			{
				"great",
				"ok",
				"bland",
				"kinda gross",
				"great",
				"ok",
				"bland",
				"kinda gross",
				"like chicken",
				"like dogfood",
			};
			return tastes[Util.Random.Next(tastes.Length)];
		}
	}

	public struct NutritionInfo
	{
		public static EventHandler<EatingEventArgs>[] EmptyEatingEffects = new EventHandler<EatingEventArgs>[0];
		/// <summary>
		/// Builds a one-handler array that sets Taste to the given text.
		/// </summary>
		public static EventHandler<EatingEventArgs>[] BasicEatEffect(string taste)
		{
			return new EventHandler<EatingEventArgs>[]
			{
				new EventHandler<EatingEventArgs>
				(
					delegate(object s, EatingEventArgs args)
					{
						args.Taste = taste;
					}
				),
			};
		}

		IEnumerable<EventHandler<EatingEventArgs>> Effects;
		public int Nutrition;
		public ComestibleFlags ComestibleFlags;

		/// <summary>
		/// The params array itself is stored as the effect list.
		/// </summary>
		public NutritionInfo(int nutrition, ComestibleFlags comestibleFlags, params EventHandler<EatingEventArgs>[] effects)
		{
			Nutrition = nutrition;
			ComestibleFlags = comestibleFlags;
			Effects = effects;
		}

		public void OnEat(Monster monster, Items.Comestibles.Comestible comestible)
		{
			EatingEventArgs args = new EatingEventArgs(monster, comestible);
			// Handlers run in list order on the same args, so the last one to set Taste wins.
			foreach (EventHandler<EatingEventArgs> func in Effects)
			{
				func(this, args);
			}
			if (monster.IsPlayer)
			{
				// A Nutrition of 0 leaves out the bracket; otherwise the shown number passes
				// through ApplyNutritionModifier, while ModifyNutrition below gets the raw value.
				Util.GameLogMessage(string.Format("This {0} tastes {1}!{2}", comestible.ItemName, args.Taste, Nutrition == 0 ? "" : string.Format(" [+{0} Nutrition]", Dungeon.Monsters.Nutrition.ApplyNutritionModifier(Nutrition))));
				if (!string.IsNullOrEmpty(args.AdditionalEffects))
					Util.ShowMessage(args.AdditionalEffects);
			}
			Util.Assert(monster.Nutrition != null, "Why is a monster without Nutrition eating?");
			// This check still skips the change when the monster has no Nutrition object.
			if (monster.Nutrition != null)
				monster.Nutrition.ModifyNutrition(Nutrition, true);
		}



		public static NutritionInfo CreateNutritionInfoFromExistingWithAdditionalEffect(NutritionInfo oldNutritionalInfo, EventHandler<EatingEventArgs> effect)
		{
			List<EventHandler<EatingEventArgs>> effects = new List<EventHandler<EatingEventArgs>>(oldNutritionalInfo.Effects);
			// Inserted at index 0, so it runs before the copied handlers and they can overwrite
			// its Taste; the old record's list is left unchanged.
			effects.Insert(0, effect);
			return new NutritionInfo
			{ 
				ComestibleFlags = oldNutritionalInfo.ComestibleFlags, 
				Nutrition = oldNutritionalInfo.Nutrition,
				Effects = effects,
			};
		}

		public override string ToString()
		{
			string are = "";
			// Only the NoRot flag is reported; without it the result is empty.
			if ((ComestibleFlags & ComestibleFlags.NoRot) == ComestibleFlags.NoRot)
			{
				are += "Does not rot.\n";
			}
			return are;
		}
	}
}
