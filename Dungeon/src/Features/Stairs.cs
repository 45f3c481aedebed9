/*
 * Stairs between levels: a Feature wrapping a serialized LevelLink. The link's type chooses the up
 * or down tile at construction and the matching description, and the stairs offer a Use stairs
 * command on U.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Dungeon.Model;

namespace Dungeon.Features
{
   [DataContract]
   public class Stairs : Feature
   {
      [DataMember]
      public LevelLink LevelLink { get; set; }
      protected override WorldMap.Interest Interest
      {
         get { return WorldMap.Interest.None; }
      }

      /// <summary>
      /// Only the Downstairs connection type gets the DownStairs tile. Every other type is treated
      /// as up, matching Description.
      /// </summary>
      public Stairs(Square sq, LevelLink link, Level level)
         : base((link.Type == LevelLink.ConnectionType.Downstairs
                    ? ETile.DownStairs
                    : ETile.UpStairs), sq, level)
      {
         this.LevelLink = link;
      }

      public override string Description
      {
         get { 
            if (this.LevelLink.Type != LevelLink.ConnectionType.Downstairs)
            {
               return "a set of stairs up";   
            }

            return "a set of stairs down";
         }
      }

      public override IEnumerable<NameAndIconCommand> GetContextualCommands()
      {
         yield return new NameAndIconCommand()
         {
            Command = Level.World.DefaultStairsCommand,
            Name = "Use stairs",
            Tile = ETile.CmdStairs,
            Accelerator = "U"
         };
      }
   }
}
