/*
 * Handles the two ways the player uses a fountain: dipping an item into it and drinking from it.
 * ItemDropped first checks a narrow case that turns a long sword into Excalibur. Otherwise it runs
 * the base Feature drop handling, wets the item and rolls one of thirty outcomes. DrinkFrom either
 * spends the one-time magic flag or rolls its own thirty outcomes, rerolling on some of them.
 * Several outcomes in both handlers end with a 30 percent roll that calls DryUp, which removes the
 * fountain from its square. GenerateSnakes serves both roll tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Dungeon;
using Dungeon.Items;
using Dungeon.Items.Potions;
using Dungeon.Model;
using Dungeon.Monsters;
using Dungeon.Platform;

namespace Dungeon.Features
{
   [DataContract]
   public class Fountain : Feature
   {
      /// <summary>
      /// Rolled once in the constructor and cleared only after a magic drink restores and raises
      /// attributes. It reaches saves through SerializeIsMagic.
      /// </summary>
      bool IsMagic;

      /// <summary>
      /// Wraps the private flag so the DataContract serializer can save and restore whether this
      /// fountain is still magic.
      /// </summary>
      [DataMember]
      public bool SerializeIsMagic { get { return IsMagic; } set { IsMagic = value; } }

      /// <summary>
      /// DryUp uses this same value to remove the fountain from the world map's interests.
      /// </summary>
      protected override WorldMap.Interest Interest
      {
         get { return WorldMap.Interest.Fountain; }
      }

      public Fountain(Square sq, Level level)
         : base(ETile.Fountain, sq, level)
      {
         // Roughly one new fountain in seven starts out magic.
         IsMagic = Util.PercentChance(14);
      }

      public override string Description
      {
         get { return "a fountain"; }
      }

      public override IEnumerable<NameAndIconCommand> GetContextualCommands()
      {
         // Binds the world's drink command to the D accelerator while the player stands on this
         // fountain.
         yield return new NameAndIconCommand()
         {
            Command = Level.World.DrinkHereCommand,
            Name = "Drink Fountain",
            Tile = ETile.CmdFountain,
            Accelerator = "D"
         };
      }

      /// <summary>
      /// Returns the item the caller should keep using. This is either the wetted dropped item or,
      /// in the Excalibur case, a new sword that replaces it.
      /// </summary>
      public override Item ItemDropped(Item item, Monster dropper)
      {
         if (!dropper.IsPlayer)
         {
            item = base.ItemDropped(item, dropper);
         }
         // The conditions short-circuit from left to right. The 15 percent roll only consumes a
         // random number once the dropper is a player of experience level 5 or more. Excalibur can
         // appear only if the world's artifact tracker says it has not been generated yet.
         if (dropper.IsPlayer &&
             dropper.ExperienceLevel >= 5 &&
             Util.PercentChance(15) &&
             item.Info == Constants.Items.Weapons.LongSword &&
             dropper.Info == Constants.Monsters.Knight &&
             !Level.World.ArtifactGeneration.HasBeenGenerated(Constants.Items.Weapons.Excalibur))
         {
            // The long sword's count goes to zero and Excalibur is returned in its place. The new
            // sword takes the old one's enchantment and BUC-identified state, but is always
            // blessed and erode-proof. This path returns before the base drop handling, the
            // wetting and the dry-up roll.
            item.Count = 0;
            Item excalibur = Item.CreateItem(
               Constants.Items.Weapons.Excalibur,
               Level,
               Item.ItemGenerationType.UncursedZeroEnchant);
            excalibur.AddEnchantment(item.Enchantment);
            excalibur.BUC = BUC.Blessed;
            excalibur.BUCIdentified = item.BUCIdentified;
            excalibur.ErodeProof = true;
            dropper.Attributes.Wisdom.Exercise();
            Util.ShowMessage(
               "As the long sword sinks into the fountain, a hand rises up clutching the sword.");
            return excalibur;
         }

         var oldItem = item;
         item = base.ItemDropped(item, dropper);
         // The code after this keeps working on the reference the base call returned, so that call
         // must hand back the same item here.
         Util.Assert(oldItem == item);
         // GetWet may return a different item, so its result replaces the local. The BUC changes
         // below then apply to the wetted item, and that item is the one returned.
         item = item.GetWet(true);

         // Next(30) yields 0 to 29. Rolls 0 to 16 (17 of 30) return at once. Rolls 17 to 29 fall
         // through to the dry-up roll, including 23 and 25, which do nothing else.
         switch (Util.Random.Next(30))
         {
            case 0:
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
            case 6:
            case 7:
            case 8:
            case 9:
            case 10:
            case 11:
            case 12:
            case 13:
            case 14:
            case 15:
            case 16:
               // This early return skips the dry-up roll at the end, so these rolls can never dry
               // the fountain.
               return item;
            case 17:
            case 18:
            case 19:
            case 20:
               // Only a cursed item is uncursed. The glow message needs the player to see the
               // fountain square, but the uncursing happens either way.
               if (item.BUC == BUC.Cursed)
               {
                  if (Level.World.Player.CanSee(Square.Coord))
                  {
                     Util.ShowMessage("The water glows for a moment");
                  }
                  item.BUC = BUC.Uncursed;
               }
               break;
            case 21:
               // Curses the item whatever its current state, and shows no message.
               item.BUC = BUC.Cursed;
               break;
            case 22:
               GenerateSnakes();
               break;
            case 23:
               break;
            case 24:
               // The nymph appears on the empty square closest to the fountain and is woken if it
               // spawned asleep. The message depends on whether the player can see the nymph's
               // square, not the fountain.
               var water = Level.RandomClosestEmptySquare(Square.Coord);
               var nymph = Monster.CreateMonster(Constants.Monsters.WaterNymph, Level);
               nymph.Create(water.Coord, Level, Monster.MonsterGenerationType.NoGroups);
               if (nymph.IsSleeping)
               {
                  nymph.Buffs.Sleep.Cure();
               }
               if (Level.World.Player.CanSee(water.Coord))
               {
                  Util.ShowMessage("You attract a water nymph!");
               }
               break;
            case 25:
               break;
            case 26:
               if (dropper.IsPlayer)
               {
                  dropper.Attributes.Wisdom.Exercise();
               }
               break;
            case 27:
               if (dropper.IsPlayer)
               {
                  // Takes the first gold stack in the dropper's flattened inventory. Without one,
                  // nothing happens and no message is shown.
                  var gold = dropper.Items.FlatList.FirstOrDefault(i => i.Info == Constants.Items.Gold);
                  if (gold != null)
                  {
                     // The loss is tiered by stack size, using integer division. Under 10 coins
                     // nothing is lost, though both messages still show "-0". From 10 to 99 the
                     // loss is a tenth: 57 coins lose 5. From 100 to 9999 it is a DX roll on the
                     // count, divided by 10. At 10000 or more the roll is capped at DX(10000).
                     int amountToRemove = 0;
                     if (gold.Count < 10)
                     {
                        amountToRemove = 0;
                     }
                     else if (gold.Count < 100)
                     {
                        amountToRemove = gold.Count / 10;
                     }
                     else if (gold.Count < 10000)
                     {
                        amountToRemove = Util.DX(gold.Count) / 10;
                     }
                     else
                     {
                        amountToRemove = Util.DX(10000) / 10;
                     }
                     gold.Count -= amountToRemove;
                     Util.ShowMessage("An urge to take a bath overwhelms you.");
                     Util.ShowMessage("You lost some of your gold in the fountain! [-{0} gold]", amountToRemove);
                  }
               }
               break;
            case 28:
            case 29:
               // The amount is 2 × DX(depth + 1) + 5, so a roll of 3 gives 11 coins. This case has
               // no player check: the coins go straight into the dropper's inventory and the
               // message is always shown.
               Item fountainGold = Item.CreateItem(Constants.Items.Gold, Level, Item.ItemGenerationType.UncursedZeroEnchant);
               fountainGold.Count = 2 * Util.DX(Level.ID.Depth + 1) + 5;
               Util.ShowMessage("Far below you, you see coins glistening in the water. [+{0} gold]",
                  fountainGold.Count);
               dropper.Items.AddItem(fountainGold);
               break;
         }

         // Reached only by rolls 17 to 29. It gives a 30 percent chance that the fountain
         // disappears after the drop.
         if (Util.PercentChance(30))
         {
            DryUp();
         }
         return item;
      }

      /// <summary>
      /// Clears the square's feature and always shows the message. The world-map interest is
      /// removed only when the square is already explored.
      /// </summary>
      void DryUp()
      {
         Square.Feature = null;
         Util.ShowMessage("The fountain dries up!");
         if (Square.IsExplored)
         {
            Level.World.WorldMap.RemoveInterest(Level, Interest);
         }
      }

      void GenerateSnakes()
      {
         // Spawns D4 + 1 snakes, so a D4 of 3 gives 4. Each one is placed on the empty square
         // nearest the fountain.
         for (int i = Util.D4() + 1; i > 0; i--)
         {
            var snakeSquare = Level.RandomClosestEmptySquare(Square.Coord);
            var snake = Monster.CreateMonster(Constants.Monsters.Snake, Level);
            snake.Create(snakeSquare.Coord, Level, Monster.MonsterGenerationType.NoGroups);
         }
         // A single message follows all the spawns, and only if the player can see the fountain
         // square.
         if (Level.World.Player.CanSee(Square.Coord))
         {
            Util.ShowMessage("A stream of snakes pour forth!");
         }
      }

      /// <summary>
      /// Awaitable because one outcome makes the drinker drink a potion asynchronously. Only the
      /// player is expected here.
      /// </summary>
      public async Task DrinkFrom(Monster monster)
      {
         Util.Assert(monster.IsPlayer, "Nonplayer drinking from fountain?");

         // A levitating drinker gets only a message. There is no sound, no effect and no dry-up
         // roll.
         if (monster.IsLevitating)
         {
            Util.ShowMessage("You cannot reach the fountain.");
            return;
         }
         Platform.Platform.PlayRandomSound(ESoundSet.Potions, Coord, Level.World.Player);

         // A magic fountain never reaches the normal table or the dry-up roll. 30 percent of the
         // time it only adds 0 to 9 nutrition and stays magic. Otherwise it exercises Wisdom,
         // restores all attributes, raises a random one, and stops being magic from then on.
         if (IsMagic)
         {
            if (Util.PercentChance(30))
            {
               int nutrition = Util.Random.Next(10);
               monster.Nutrition.ModifyNutrition(nutrition, true);
               // The message shows the value after Nutrition.ApplyNutritionModifier, so it can
               // differ from the raw 0 to 9 roll.
               Util.ShowMessage("The cool water refreshed you. [+{0} Nutrition]", Nutrition.ApplyNutritionModifier(nutrition));
               return;
            }
            else
            {
               monster.Attributes.Wisdom.Exercise();
               monster.Attributes.RestoreAllAttributes(monster.IsPlayer);
               monster.Attributes.IncreaseRandomAttribute(monster.IsPlayer);
               IsMagic = false;
               return;
            }
         }

         // Rolls 18, 22, 25, 26, 27 and 29 set recurse, so each pass has a 6 in 30 (20 percent)
         // chance to reroll. The loop ends at the first roll with a real effect, so exactly one
         // effect applies per drink.
         bool recurse = true;
         while (recurse)
         {
            recurse = false;

            switch (Util.Random.Next(30))
            {
               case 0:
               case 1:
               case 2:
               case 3:
               case 4:
               case 5:
               case 6:
               case 7:
               case 8:
                  // Nine of the thirty rolls give this mild nutrition boost, the most likely
                  // outcome.
                  int nutrition = Util.Random.Next(10);
                  monster.Nutrition.ModifyNutrition(nutrition, true);
                  Util.ShowMessage("The cool water refreshed you. [+{0} Nutrition]", Nutrition.ApplyNutritionModifier(nutrition));
                  break;
               case 9:
                  // Blind drinkers get a vaguer message. The rat spawns on the empty square
                  // nearest the fountain, on the drinker's level.
                  Util.ShowMessage(monster.IsBlind ? "Eek! There's something squirmy in the foutain!" : "Eek! There's a sewer rat in the fountain! ");
                  Square ratsq = monster.Level.RandomClosestEmptySquare(Coord);
                  Monster rat = Monster.CreateMonster(Constants.Monsters.SewerRat, monster.Level);
                  rat.Create(ratsq.Coord, monster.Level, Monster.MonsterGenerationType.NoGroups);
                  break;
               case 10:
                  Square potionsq = monster.Level.RandomClosestEmptySquare(Coord);
                  // A random potion type is created with random BUC and enchantment, then drunk at
                  // once by the drinker. Awaiting it finishes the potion's effects before the loop
                  // and dry-up roll continue. Blind drinkers see "odd" instead of the potion's
                  // description.
                  ItemInfo potionInfo = ItemGenerator.Instance.PotionTable.GetRandomInfo();
                  var potionId = monster.Level.ItemLookup.CreateItem(potionInfo, monster.Level, Item.ItemGenerationType.RandomBUCEnchant);
                  var potion = (Potion)(potionId.GetItem(monster.Level));
                  Util.ShowMessage("Some {0} liquid flows from the fountain.", 
                     monster.IsBlind ? "odd" : potion.PotionInfo.Description);
                  await potion.OnDrinkAsync(monster);
                  break;
               case 11:
               case 12:
               case 13:
               case 14:
               case 15:
               case 16:
               case 17:
                  // Seven of thirty rolls are a visible no-op.
                  Util.ShowMessage("This tepid water is tasteless. (no effect)");
                  break;
               case 18:
                  recurse = true;
                  break;
               case 19:
                  // The penalty falls between -20 and -10 nutrition. The message shows the value
                  // after ApplyNutritionModifier.
                  int nutmod = Util.RandomBetween(-20, -10);
                  monster.Nutrition.ModifyNutrition(nutmod, true);
                  Util.ShowMessage("The water is foul! You gag and vomit. [{0} Nutrition]", Nutrition.ApplyNutritionModifier(nutmod));
                  break;
               case 20:
                  // When ResistanceRoll returns true, the drinker takes only DX(4) unblockable
                  // damage. Otherwise Constitution is abused, Strength drops by 3 to 6 and DX(10)
                  // damage follows. Both paths have no source and report death as "poisoned
                  // fountain".
                  if (monster.Resistances.ResistanceRoll(Resistances.ERes.Poison))
                  {
                     var damageTaken = Util.DX(4);
                     Util.ShowMessage("The water is contaminated! Perhaps it is runoff from the nearby slime mold farm (-{0} HP)", damageTaken);
                     monster.TakeDamage(new Damage(
                        damage:       damageTaken,
                        damagetype:   DamageType.Unblockable,
                        attacktype:   AttackType.Unblockable,
                        source:       null,
                        weapon:       null,
                        deathDesc:    "poisoned fountain",
                        magicResLevel: MagicResLevel.ForPotion()));
                  }
                  else
                  {
                     int strloss = Util.RandomBetween(3, 6);
                     int hploss = Util.DX(10);
                     monster.Attributes.Constitution.Abuse();
                     monster.Attributes.Strength.DecreaseIntrinsic(strloss,
                        string.Format("The water is contaminated! (-{0} Strength, -{1} HP)", strloss, hploss));
                     monster.TakeDamage(new Damage(
                        damage:       hploss,
                        damagetype:   DamageType.Unblockable,
                        attacktype:   AttackType.Unblockable,
                        source:       null,
                        weapon:       null,
                        deathDesc:    "poisoned fountain",
                        magicResLevel: MagicResLevel.ForPotion()));
                  }
                  break;
               case 21:
                  GenerateSnakes();
                  break;
               case 22:
                  recurse = true;
                  break;
               case 23:
                  Util.ShowMessage(monster.IsBlind ? "You hear a seductive voice." : "You attract a water nymph!");
                  Square nymphsq = monster.Level.RandomClosestEmptySquare(Coord);
                  Monster nymph = Monster.CreateMonster(Constants.Monsters.WaterNymph, monster.Level);
                  nymph.Create(nymphsq.Coord, monster.Level, Monster.MonsterGenerationType.NoGroups);
                  if (nymph.IsSleeping)
                  {
                     nymph.Buffs.Sleep.Cure();
                  }
                  break;
               case 24:
                  {
                     int nutmod2 = Util.RandomBetween(-20, -10);
                     monster.Nutrition.ModifyNutrition(nutmod2, true);
                     monster.Attributes.Constitution.Abuse();
                     // Each item in the flattened inventory is cursed on its own 20 percent roll.
                     // The message appears even if nothing was cursed.
                     foreach (var itm in monster.Items.FlatList)
                     {
                        if (Util.PercentChance(20))
                        {
                           itm.Curse();
                        }
                     }
                     Util.ShowMessage("The water is no good! (Random items cursed)");
                  }
                  break;
               case 25:
                  recurse = true;
                  break;
               case 26:
                  recurse = true;
                  break;
               case 27:
                  recurse = true;
                  break;
               case 28:
                  // Every living non-player monster on the drinker's level whose
                  // CheckMagicResistance returns true starts escaping for 0 to 39 turns.
                  foreach (Monster m in monster.Level.MonsterLookup.Values)
                  {
                     if (m.IsAlive && !m.IsPlayer)
                     {
                        if (m.CheckMagicResistance(MagicResLevel.ForSpell(monster)))
                        {
                           m.Buffs.Escaping.Activate(Util.Random.Next(40));
                        }
                     }
                  }
                  Util.ShowMessage("This water gives you bad breath! (Causes monsters to run flee for a time)");
                  break;
               case 29:
                  recurse = true;
                  break;
            }
         }

         // Applies after every non-magic drink, whatever the outcome was.
         if (Util.PercentChance(30))
         {
            DryUp();
         }
      }
   }
}
