/*
 * Tracks a monster's hunger as a point total, maps it to a hunger status, and drains it once per
 * finished turn and once per attack through handlers hooked to the monster's TurnDone and
 * BeforeAttack events. The monster link is not serialized, so after loading, PostSerializeFixUp
 * must reattach it, while the constructor does this for a new instance and starts at 900 points.
 * Every change goes through ModifyNutrition, which compares the old and new status to show
 * messages, kill by choking, raise notifications and interrupt auto-move. OnTurnDone also checks
 * for starvation and, every tenth world turn, exercises or abuses constitution.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;

namespace Dungeon.Monsters
{
	[DataContract]
	public class Nutrition : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		public void NotifyPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		int _points;

		// nutrition uses a kind of timer like the move count to affect
		// when it goes down.
		[DataMember]
		public int Tick;

		/// <summary>
		/// Writes the backing field directly, so restoring points during deserialization raises no
		/// PropertyChanged.
		/// </summary>
		[DataMember]
		public int SerializePoints
		{
			get
			{
				return _points;
			}
			set
			{
				_points = value;
			}
		}

		/// <summary>
		/// The setter raises "Points" on every assignment, even when the value is unchanged.
		/// </summary>
		public int Points
		{
			get
			{
				return _points;
			}
			set
			{
				_points = value;
				NotifyPropertyChanged("Points");
			}
		}

		/// <summary>
		/// Lower values mean better fed, and ModifyNutrition relies on this order when it compares
		/// statuses with "&lt;".
		/// </summary>
		public enum HungerStatus
		{
			Oversatiated,
			Satiated,
			NotHungry,
			Hungry,
			Weak,
			Fainting,
		}

		/// <summary>
		/// Worked thresholds: 900 gives NotHungry, 120 gives Hungry, 0 gives Weak, and -1 gives
		/// Fainting.
		/// </summary>
		private static HungerStatus StatusFromPoints(int points)
		{
			if (points >= 2000)
				return HungerStatus.Oversatiated;
			else if (points >= 1000)
				return HungerStatus.Satiated;
			else if (points >= 150)
				return HungerStatus.NotHungry;
			else if (points >= 50)
				return HungerStatus.Hungry;
			else if (points >= 0)
				return HungerStatus.Weak;
			else
				return HungerStatus.Fainting;
		}
		public HungerStatus Status 
		{ 
			get
			{
				return StatusFromPoints(Points); 
			}
		}

		Monster _monster;

		/// <summary>
		/// The asserts require this to be set once, with a non-null monster, so the event handlers
		/// are subscribed only once.
		/// </summary>
		Monster Monster
		{
			get
			{
				return _monster;
			}
			set
			{
				Util.Assert(_monster == null);
				Util.Assert(value != null);

				_monster = value;
				_monster.TurnDone += OnTurnDone;
				_monster.BeforeAttack += OnAttack;
			}
		}

		public Nutrition(Monster monster)
		{
			if (monster == null)
			{
				throw new ArgumentNullException("monster");
			}

			this.Monster = monster;
			Points = 900;
		}
		
		public void PostSerializeFixUp(Monster monster)
		{
			if (monster == null)
			{
				throw new ArgumentNullException("monster");
			}

			this.Monster = monster;
		}

		private bool IsStarvedToDeath()
		{
			// The death line sinks with constitution: with Constitution 10 the monster dies below
			// -400 points.
			if (Points < -200 - 20 * Monster.Attributes.Constitution.Current)
				return true;

			return false;
		}

		private void LoseTurnWorthOfHunger()
		{
			// Tick advances even when the turn is later skipped for sleep, so the every-second and
			// every-third tick rules count skipped turns as well.
			Tick++;

			int toLose = 1;

			int increasedHungerBoost = 0;

			foreach (var attach in Monster.AllAttachments().OfType<Dungeon.Monsters.Attachments.ReducedHunger>())
			{
				// Each ReducedHunger attachment adds 1 if it increases hunger and subtracts 1
				// otherwise, and the net is clamped to -3..3.
				increasedHungerBoost += attach.IncreasedHunger ? 1 : -1;
			}

			if (increasedHungerBoost > 3)
			{
				increasedHungerBoost = 3;
			}

			if (increasedHungerBoost < -3)
			{
				increasedHungerBoost = -3;
			}

			// The modulus is 4 minus the size of the boost: at boost 0, every fourth turn the loss
			// drops to 0; at +3, every turn costs 2; at -3, every turn costs 0.
			if (Monster.Level.World.Turn % (4 - (increasedHungerBoost > 0 ? increasedHungerBoost : -increasedHungerBoost)) == 0)
			{
				toLose += (increasedHungerBoost > 0 ? 1 : -1);
			}

			if (Monster.IsSleeping && Util.PercentChance(90))
			{
				// sleeping usually skips losing nutrition this turn.
				return;
			}

			if (Monster.IsPlayer)
			{
				Player player = (Player)Monster;
				// Stressed or heavier players lose one extra point on even ticks.
				if (player.Encumbrance.Current >= Encumbrance.State.Stressed)
				{
					if (Tick % 2 == 0)
					{
						++toLose;
					}
				}
			}

			if (toLose < 0)
				toLose = 0;

			// when nothing is to be lost, only digest every third tick
			if (toLose == 0)
			{
				// For example, at boost -3 the loss is always 0, so a point is still taken on
				// ticks 3, 6, 9, and so on.
				if (Tick % 3 != 0)
				{
					return;
				}
			}

			// The negative amount passes through ApplyNutritionModifier unchanged, and false
			// suppresses the floating overlay text.
			ModifyNutrition(-toLose, false);
		}

		public bool WarnStuffedBeforeEating(NutritionInfo info)
		{
			// Tests the raw info.Nutrition, while ModifyNutrition would add only about two thirds
			// of it.
			var newStatus = StatusFromPoints(this.Points + info.Nutrition);
			return newStatus == HungerStatus.Oversatiated;
		}

		/// <summary>
		/// Positive gains are cut to two thirds with integer division and a floor of 1: 300 gives
		/// 200, 100 gives 66, and 2 gives 1. Zero and losses are returned unchanged.
		/// </summary>
		public static int ApplyNutritionModifier(int nutrition)
		{
			if (nutrition <= 0)
			{
				return nutrition;
			}

			return Math.Max((nutrition / 3) * 2, 1);
		}

		public void ModifyNutrition(int nutrition, bool showEffect = true)
		{
			nutrition = ApplyNutritionModifier(nutrition);

			// Both statuses are taken before Points changes, so the transition can be compared.
			var newStatus = StatusFromPoints(this.Points + nutrition);
			var oldStatus = this.Status;

			if (newStatus != oldStatus)
			{
				if (newStatus < oldStatus)
				{
					// chocked to death
					if (newStatus == HungerStatus.Oversatiated && (oldStatus == HungerStatus.Satiated || oldStatus == HungerStatus.Oversatiated))
					{
						// Death happens only when eating pushes Satiated into Oversatiated. A
						// hungrier status that jumps straight to Oversatiated gets the gag message
						// instead.
						Monster.Kill("choking to death");
						
						if (Monster.IsPlayer)
						{
							Dungeon.Achievements.Gluttony.Complete();
						}
					}
					else if (Monster.IsPlayer)
					{
						switch (newStatus)
						{
							case HungerStatus.Oversatiated:
								Util.ShowMessage("You are completely stuffed, you gag a little.");
								break;

							case HungerStatus.Satiated:
								Util.ShowMessage("You are completely stuffed");
								break;

							case HungerStatus.NotHungry:
								Util.ShowMessage("You are no longer hungry.");
								break;

							case HungerStatus.Hungry:
								Util.ShowMessage("You are now just hungry.");
								break;

							case HungerStatus.Weak:
								// Reaching Weak by eating is only possible when coming from
								// Fainting.
								Util.ShowMessage("You are no longer fainting.");
								break;
						}
					}
				}
				else
				{
					// This branch means the monster got hungrier. Oversatiated cannot be reached
					// here because it is the lowest value.
					if (Monster.IsPlayer)
					{
						switch (newStatus)
						{
							case HungerStatus.Satiated:
								// nothing
								break;

							case HungerStatus.NotHungry:
								// nothing
								break;

							case HungerStatus.Hungry:
								Util.ShowMessage("You feel hungry.");
								break;

							case HungerStatus.Weak:
								Util.ShowMessage("You feel weak from lack of food.");
								break;

							case HungerStatus.Fainting:
								Util.ShowMessage("You are fainting from lack of food.");
								break;
						}
					}
				}
			}

			// Points is updated after the messages and any choking kill have already run.
			Points += nutrition;

			if (showEffect && nutrition != 0)
			{
				// Shows, for example, "+200 Nutrition" or "-3 Nutrition".
				Monster.Level.OverlayString(Monster.Coord, String.Format("{0}{1} Nutrition", nutrition > 0 ? "+" : "", nutrition));
			}

			if (newStatus != oldStatus)
			{
				NotifyPropertyChanged("Status");

				// Any new status other than NotHungry, including Satiated, stops auto-movement.
				if (this.Status != HungerStatus.NotHungry)
				{
					Monster.InteruptAutoMove();
				}
			}
		}

		/// <summary>
		/// An attack costs hunger like an extra turn.
		/// </summary>
		public void OnAttack(Monster target)
		{
			this.LoseTurnWorthOfHunger();
		}

		public void OnTurnDone()
		{
			this.LoseTurnWorthOfHunger();

			if (IsStarvedToDeath())
			{
				Monster.Kill("starved to death");

				if (Monster.IsPlayer)
				{
					Dungeon.Achievements.Starved.Complete();
				}
			}

			// Uses the world turn rather than Tick, so the check runs on the same turns for every
			// monster.
			if (Monster.Level.World.Turn % 10 == 0)
			{
				switch (this.Status)
				{
					case HungerStatus.Oversatiated:
					case HungerStatus.Satiated:
					case HungerStatus.Hungry:
					case HungerStatus.Weak:
						// noop
						break;

					case HungerStatus.NotHungry:
						Monster.Attributes.Constitution.Exercise();
						break;

					case HungerStatus.Fainting:
						Monster.Attributes.Constitution.Abuse();
						break;
				}
			}
		}
	}
}
