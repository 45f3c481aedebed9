/*
 * A spider web trap that holds non-spider monsters. Entering sets a trapped-turn counter, and each
 * attempt to move out increases it until it passes a limit that falls as Strength rises. A wielder
 * of Sting cuts the web away instead. The web becomes known once it involves the player or happens
 * where the player can see.
 */
using System;
using System.Runtime.Serialization;
using Dungeon.Monsters;

namespace Dungeon.Features
{
   [DataContract]
   public class Web : Trap
   {
      private int _turnsTrapped;

      [DataMember(Name = "Turns", EmitDefaultValue = false)]
      public int SerializeTurnsTrapped { get { return _turnsTrapped; } set { _turnsTrapped = value; } }
      protected int TurnsTrapped
      {
         get
         {
            return _turnsTrapped;
         }
         set
         {
            _turnsTrapped = value;
         }
      }

      public override string Description
      {
         get { return "a spider web"; }
      }
      protected override ETile TrapTile { get { return ETile.Web; } }

      public Web(Square sq, Level level)
         : base(sq, level) { }

      public override void MonsterEntered()
      {
         base.MonsterEntered();

         var monster = this.Square.Monster;

         // spiders are immune
         if ((monster.Info.Flags & MonsterFlags.Spider) == MonsterFlags.Spider)
         {
            // Spiders reset the counter, so an earlier victim's count does not carry over.
            TurnsTrapped = 0;
            return;
         }

         // Every non-spider entry restarts the count at 1, even if the web was already known.
         TurnsTrapped = 1;

         if (!PlayerKnown)
         {
            if (monster.IsPlayer || Level.World.Player.CanSee(Coord))
            {
               PlayerKnown = true;
               Util.ShowMessage(string.Format("{0} into a spider web.",
                  Strings.YouVerb(monster, "stumble")));
            }
         }
      }

      public override bool AttemptMoveOutOf()
      {
         // If the base class refuses the move, the counter is left unchanged.
         bool ret = base.AttemptMoveOutOf();
         if (!ret)
         {
            return false;
         }

         // The counter rises before any check, so the first attempt after entering brings it to 2.
         TurnsTrapped++;
         var monster = this.Square.Monster;

         // spiders are immune
         if ((monster.Info.Flags & MonsterFlags.Spider) == MonsterFlags.Spider)
         {
            return true;
         }

         if (monster.MainWeapon != null &&
            monster.MainWeapon.Info == Constants.Items.Weapons.Sting)
         {
            if (monster.IsPlayer || Level.World.Player.CanSee(Coord))
            {
               PlayerKnown = true;
               Util.ShowMessage("Sting cuts through the spider web.");
            }
            Util.Assert(
               monster.Square.Feature != null &&
               monster.Square.Feature == this);
            // Removing the feature destroys the web, so the monster moves out this turn.
            monster.Square.Feature = null;

            return true;
         }

         // The limit is (25 - current Strength) / 2, using integer division. At Strength 16 the
         // limit is 4, so the counter must reach 5, which takes the fourth attempt. At Strength 24
         // or more the limit is 0 or below, so the first attempt succeeds.
         if (TurnsTrapped > ((25 - monster.Attributes.Strength.Current) / 2))
         {
            return true;
         }

         // The struggle is shown and the web revealed only when the player is involved or can see
         // it. The attempt fails either way.
         if (monster.IsPlayer || Level.World.Player.CanSee(Coord))
         {
            PlayerKnown = true;
            monster.RaiseStruggle();
         }

         return false;
      }
   }
}
