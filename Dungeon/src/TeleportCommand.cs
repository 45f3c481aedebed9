/*
 * Moves a teleport-capable monster to a random square on its level, then gives it a teleport
 * fatigue buff. While that fatigue lasts, further attempts fail. A message appears when the
 * monster is the player or the player can see it before it leaves.
 */
using System;
using System.Threading.Tasks;

namespace Dungeon
{
  public class TeleportCommand : Command
  {
    public override string CommandName
    {
      get
      {
        return "Teleport";
      }
    }

    public TeleportCommand(Monster source) : base(source)
    {
      NeedsTarget = false;
    }

    protected override async Task<CommandCompletedArgs> ActivateInternalAsync(Square sq)
    {
      try
      {
        // Only monsters whose info carries the CanTeleport flag are expected to issue this; the
        // assertion checks that bit.
        Util.Assert((Monster.Info.Flags & MonsterFlags.CanTeleport) == MonsterFlags.CanTeleport);

        if (Monster.HasTeleportFatigue)
        {
          if (Monster.IsPlayer)
          {
            Util.ShowMessage("You momentarialy feel in two places.");
          }

          return CommandCompletedArgs.Failed;
        }

        // The visibility check runs before the move, so it uses the monster's old position.
        if (Monster.IsPlayer || Monster.Level.World.Player.CanSee(Monster.Coord))
        {
          Util.ShowMessage("{0} away!", Strings.YouVerb(Monster, "teleport"));
        }

        Monster.TeleportToRandomSquareOnLevel();
        // The fatigue length is drawn from Util.RandomBetween(50, 100), so each teleport blocks
        // the next one for a varying span.
        Monster.Buffs.TeleportFatigue.Activate(Util.RandomBetween(50, 100));

        return CommandCompletedArgs.Completed;
      }
      catch (Exception ex)
      {
        Util.Assert(false, ex.ToString());
        throw;
      }
    }
  }
}
