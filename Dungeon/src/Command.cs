/*
 * Defines the result values every command reports and the base class that all commands derive
 * from. Callers run a command through ActivateAsync, which logs the call and asserts that it is
 * the acting monster's turn and that any required target is valid. It then cancels item commands
 * whose item is empty or rejected, and only after that passes the square to the subclass's
 * ActivateInternalAsync. The outcome is one of the shared CommandCompletedArgs instances, whose
 * flags say whether the action failed, was canceled, is still in progress, or cost no movement.
 */
#region Using Directives

using System;
using Dungeon.Platform;
using System.Threading.Tasks;

#endregion

namespace Dungeon
{
    /// <summary>
    /// Each static property builds its instance on first access and returns that same object on
    /// every later call, so one instance stands for every result of its kind.
    /// </summary>
    public class CommandCompletedArgs
    {
        private static CommandCompletedArgs _failed;
        public static CommandCompletedArgs Failed
        {
            get
            {
                if (_failed == null)
                {
                    _failed = new CommandCompletedArgs() 
                    {
                        CommandFailed = true,
                    };
                }
                return _failed;
            }
        }

        private static CommandCompletedArgs _continue;
        /// <summary>
        /// Movement returns this when a step was taken but the destination has not yet been
        /// reached.
        /// </summary>
        public static CommandCompletedArgs Continue
        {
            get
            {
                if (_continue == null)
                {
                    _continue = new CommandCompletedArgs()
                    {
                        InProgress = true,
                    };
                }
                return _continue;
            }
        }

        private static CommandCompletedArgs _completed;
        public static CommandCompletedArgs Completed
        {
            get
            {
                if (_completed == null)
                {
                    // All flags are false: the action succeeded and did not waive its movement
                    // cost.
                    _completed = new CommandCompletedArgs();
                }
                return _completed;
            }
        }


        private static CommandCompletedArgs _completedNoCost;
        public static CommandCompletedArgs CompletedNoMovementCost
        {
            get
            {
                if (_completedNoCost == null)
                {
                    _completedNoCost = new CommandCompletedArgs()
                    {
                        NoMovementCost = true,
                    };
                }
                return _completedNoCost;
            }
        }


        private static CommandCompletedArgs _canceled;
        public static CommandCompletedArgs Canceled
        {
            get
            {
                if (_canceled == null)
                {
                    // Canceled also sets NoMovementCost, so a canceled command is reported as
                    // costing no movement.
                    _canceled = new CommandCompletedArgs()
                    {
                        NoMovementCost = true,
                        CommandCanceled = true,
                    };
                }
                return _canceled;
            }
        }

        public bool CommandFailed = false;
        public bool CommandCanceled = false;
        public bool NoMovementCost = false;
        public bool InProgress = false;
    }



    /// <summary>
    /// Subclasses supply CommandName and ActivateInternalAsync. Callers go through ActivateAsync so
    /// that the checks there run before the subclass code.
    /// </summary>
    public abstract class Command
    {

        public abstract string CommandName { get; } 
        protected abstract Task<CommandCompletedArgs> ActivateInternalAsync(Square sq);

        public virtual string FullCommandDescription
        {
            get
            {
                return this.CommandName;
            }
        }

        public Monster Monster
        {
            get;
            protected set;
        }

        protected Command(Monster source)
        {
            this.Monster = source;
        }

        /// <summary>
        /// Set by subclass constructors. When it is true, activation asserts that a non-null square
        /// is passed and that IsValidTarget accepts it.
        /// </summary>
        public bool NeedsTarget { get; protected set; }

        /// <summary>
        /// Rejects every square by default, so a subclass that sets NeedsTarget must override this,
        /// or every activation fails the target assertion.
        /// </summary>
        public virtual bool IsValidTarget(Square sq)
        {
            return false;
        }

        public virtual bool IsAvailiableWhileDead
        {
            get
            {
                return false;
            }
        }

        public virtual bool AllowWhileIncapacited
        {
            get
            {
                return false;
            }
        }

        public virtual string ExtraLoggedInfo
        {
            get
            {
                return "";
            }
        }


        protected void VerifyActivateConditions(Square sq)
        {
            Logging.LogWithCrashInfo(Logging.Component.GameLoop, "{0} - {1} - {2}", this.Monster.Description, this.CommandName, this.ExtraLoggedInfo);

            Util.Assert(this.Monster != null, "Null Monster Exception");
            // The turn assertions are skipped only for a dead monster running a command that is
            // available while dead. In every other case the monster must be the level's current
            // acting monster.
            if (this.Monster.IsAlive || !this.IsAvailiableWhileDead)
            {
                Util.Assert(this.Monster.Level.State.CurrentEntityAsMonster != null, "Command activated when no player is active");
                Util.Assert(this.Monster == this.Monster.Level.State.CurrentEntityAsMonster, "Command activated on monster who's turn it isn't");
                Util.Assert(this.Monster.IsActive || this.IsAvailiableWhileDead, "Command activated on dead monster");
            }
            Util.Assert(!this.NeedsTarget || sq != null, "Need target for this command");
            Util.Assert(!this.NeedsTarget || this.IsValidTarget(sq), "Invalid Target");
        }

        public async Task<CommandCompletedArgs> ActivateAsync(Square sq)
        {
            this.VerifyActivateConditions(sq);


            //This is WAY TOO HACKY
            ItemCommand itemCommand = this as ItemCommand;
            // An empty item stack cancels, with a message only when the actor is the player. An
            // item the command rejects cancels silently. Both paths return Canceled, which costs
            // no movement.
            if (itemCommand != null && itemCommand.Item != null)
            {
                if (itemCommand.Item.Count == 0)
                {
                    if (this.Monster.IsPlayer)
                    {
                        Util.ShowMessage("There doesn't appear to be anything here.");
                    }
                    return CommandCompletedArgs.Canceled;
                }

                if (!itemCommand.IsValidItem(itemCommand.Item))
                {
                    return CommandCompletedArgs.Canceled;
                }
            }

            return await this.ActivateInternalAsync(sq);
        }
    }
}
