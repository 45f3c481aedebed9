/*
 * A staff that may carry a school of spells, stored as SkillType, with CONST_MAX meaning no
 * school. Blessed generation gives it a school 35% of the time. The school appears in the name and
 * description only once it is identified, either when the player wields the staff or through
 * Identify. Identification also sends change notices to bound views.
 */
using static Dungeon.Skills;

namespace Dungeon.Items.Equipment.Weapons
{
	[System.Runtime.Serialization.DataContract]
	public class Staff : Weapon
	{
		public Staff(ItemInfo info, ItemId id, Level level) : base(info, id, level)
		{
			// CONST_MAX means a plain staff. A loaded staff gets its value from the saved
			// SkillType.
			SkillType = ESkill.CONST_MAX;
		}

		public ESkill SkillType { get; private set; }
		[System.Runtime.Serialization.DataMember(Name="SkillType")]
		public ESkill SerializeSkillType
		{
			get { return SkillType; }
			set { SkillType = value; }
		}

		public bool SkillTypeIdentified { get; private set; }
		[System.Runtime.Serialization.DataMember(EmitDefaultValue=false, Name="SkillTypeIdentified")]
		public bool SerializeSkillTypeIdentified
		{
			get { return SkillTypeIdentified; }
			set { SkillTypeIdentified = value; }
		}

		bool IsSpellStaff
		{
			get { return SkillType != ESkill.CONST_MAX; }
		}

		protected override void GenerateBlessed(ItemGenerationType type)
		{
			// Picks uniformly among the six entries, so each has about a 5.8% chance overall (35%
			// / 6).
			var types = new[] {default(ESkill), ESkill.SpellClerical, ESkill.SpellDivination, ESkill.SpellEscape, ESkill.SpellHealing, ESkill.SpellMatter};
			if (Util.PercentChance(35))
				SkillType = types[Util.Random.Next(types.Length)];

			OnGenerated();
		}

		void MarkSkillTypeIdentified()
		{
			// Change notices go out only the first time the staff is identified.
			if (!SkillTypeIdentified)
			{
				SkillTypeIdentified = true;

				NotifyPropertyChanged("ItemName");
				NotifyPropertyChanged("FullItemName");
				NotifyPropertyChanged("ExtraDescription");
			}
		}

		public override void OnWield(Monster monster)
		{
			if (monster.IsPlayer)
				MarkSkillTypeIdentified();

			base.OnWield(monster);
		}

		public override void Identify()
		{
			MarkSkillTypeIdentified();

			base.Identify();
		}

		public override string ItemName
		{
			get
			{
				if (SkillTypeIdentified && IsSpellStaff)
					return string.Format("{0} of {1} spells", base.ItemName, global::Dungeon.Skill.GetSkillDescription(SkillType));
				return base.ItemName;
			}
		}

		public override string ExtraDescription
		{
			get
			{
				if (SkillTypeIdentified && IsSpellStaff)
					return string.Format("Increases chance of casting {0} spells.\nReduces casting cost of {0} spells.\n{1}", Dungeon.Skill.GetSkillDescription(SkillType), base.ExtraDescription);
				return base.ExtraDescription;
			}
		}
	}
}
