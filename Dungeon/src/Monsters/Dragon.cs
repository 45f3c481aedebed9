/*
 * Dragon is an enemy that gets extra resistance to six damage types when initialized, starts with
 * dragon-scale body armor, uses its own DragonAI to decide its actions, and completes the
 * dragon-kill achievement when it dies, after the shared enemy death handling has run.
 */
namespace Dungeon.Monsters
{
	using System.Runtime.Serialization;

	using Dungeon.Monsters.AI;
	using static Dungeon.Resistances;

	[DataContract]
	public class Dragon : Enemy
	{
		public Dragon(MonsterInfo info, MonsterId id, Level level)
			: base(info, id, level)
		{
		}

		public override void Init()
		{
			base.Init();

			// Each of these six calls rolls its own amount between 25 and 75, so one dragon can
			// resist cold far better than it resists fire. They run after base.Init so the shared
			// setup is done first.
			this.Resistances.Increase(ERes.Cold, Util.RandomBetween(25, 75), false);
			this.Resistances.Increase(ERes.Fire, Util.RandomBetween(25, 75), false);
			this.Resistances.Increase(ERes.Magic, Util.RandomBetween(25, 75), false);
			this.Resistances.Increase(ERes.Poison, Util.RandomBetween(25, 75), false);
			this.Resistances.Increase(ERes.Shock, Util.RandomBetween(25, 75), false);
			this.Resistances.Increase(ERes.Sleep, Util.RandomBetween(25, 75), false);
		}

		protected override void GenerateInventory()
		{
			this.Items.AddItem(Item.CreateItem(Constants.Items.Armor.BodyArmor.GreenDragonScales, this.Level, Item.ItemGenerationType.RandomBUCEnchant));
		}

		protected override MonsterAI CreateAI()
		{
			return new DragonAI(this);
		}

		protected override void DieInternal(string cause, Monster killedBy)
		{
			base.DieInternal(cause, killedBy);
			Achievements.KillDragon.Complete();
		}
	}
}
