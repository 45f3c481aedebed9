/*
 * Wraps a Spell as a command: its name and description come from the spell, it needs a target only
 * when the spell does, and both target validation and casting go to the spell. When the player
 * casts at a living non-player monster, the command checks afterwards whether that monster died
 * and, if it did, completes the NewbieCaster achievement.
 */
using Dungeon.Monsters.Spells;
using System;
using System.Threading.Tasks;

namespace Dungeon
{
  public class SpellCommand : Command
  {
    Spell Spell;

    public override string CommandName
    {
      get
      {
        return Spell.Name;
      }
    }

    public override string FullCommandDescription
    {
      get
      {
        return string.Format("Cast {0}", Spell.Name);
      }
    }

    public SpellCommand(Monster monster, Spell spell) : base(monster)
    {
      Spell = spell;
      NeedsTarget = spell.NeedsTarget;
    }

    protected override async Task<CommandCompletedArgs> ActivateInternalAsync(Square sq)
    {
      try
      {
        Monster monsterHitBeforeCast = null;
        // The monster is recorded before the cast, because afterwards the square may no longer
        // hold it.
        if (Monster.IsPlayer && sq != null && sq.Monster != null && !sq.Monster.IsPlayer && sq.Monster.IsAlive)
        {
          monsterHitBeforeCast = sq.Monster;
        }

        await Spell.Cast(sq);

        // Example: the player targets a living goblin with 5 health; if the spell kills it, the
        // achievement completes, and if it survives or the square was empty, nothing happens.
        if (monsterHitBeforeCast != null && !monsterHitBeforeCast.IsAlive)
        {
          Achievements.NewbieCaster.Complete();
        }

        return CommandCompletedArgs.Completed;
      }
      catch (Exception ex)
      {
        Util.Assert(false, ex.ToString());
        throw;
      }
    }

    public override bool IsValidTarget(Square sq)
    {
      return Spell.IsValidTarget(sq);
    }
  }
}
