using System.Runtime.Serialization;

namespace Dungeon.Affects
{
    /// <summary>
    /// Summons monsters around a square. The world keeps one instance (saved with it) holding the
    /// "dark rift" counter: each summoning by the player raises it, every turn lowers it, and a
    /// summoning while it is high brings many more creatures than asked for.
    /// </summary>
    [DataContract]
    public class CreateMonster
    {
        public enum CreateMonsterType { WandOrSpell, SolsavexInvigorate, BlessedScroll, UnCursedScroll, CursedScroll, ConfusedScroll }

        // Two summonings within a few dozen turns of each other fill the counter past the
        // threshold, so the third opens the rift.
        const int RiftPerUse = 50;
        const int RiftThreshold = 100;

        [DataMember(Name = "Rift", EmitDefaultValue = false)]
        int _rift;

        public void OnTurn()
        {
            if (_rift > 0)
                _rift--;
        }

        public static void SquareAffect(CreateMonsterType type, Square sq, bool byPlayer)
        {
            int count = 1;
            MonsterInfo info = null;
            switch (type)
            {
                case CreateMonsterType.UnCursedScroll:
                    if (Util.PercentChance(10))
                        count += Util.D4();
                    break;
                case CreateMonsterType.CursedScroll:
                    count = Util.RandomBetween(4, 8);
                    break;
                case CreateMonsterType.ConfusedScroll:
                    count = Util.RandomBetween(4, 8);
                    info = Constants.Monsters.AcidBlob;
                    break;
                case CreateMonsterType.SolsavexInvigorate:
                    count = Util.RandomBetween(2, 4);
                    break;
            }

            if (byPlayer)
            {
                var state = sq.Level.World.CreateMonster;
                if (state._rift > RiftThreshold)
                {
                    Util.ShowMessage("A dark rift tears open and creatures pour through!");
                    count += Util.XDX(2, 4);
                }
                state._rift += RiftPerUse;
            }

            CreateMonsters(count, sq, info);
        }

        /// <summary>
        /// Places count monsters of the given kind (random ones for the level when null) on the
        /// free squares closest to sq; stops early when no free square is left nearby.
        /// </summary>
        public static void CreateMonsters(int count, Square sq, MonsterInfo info)
        {
            var level = sq.Level;
            for (int i = 0; i < count; i++)
            {
                var target = level.RandomClosestEmptySquare(sq.Coord);
                if (target == null)
                    return;
                var monster = info == null ? level.NewRandomMonster() : Monster.CreateMonster(info, level);
                monster.Create(target.Coord, level, Monster.MonsterGenerationType.NoGroups);
            }
        }
    }
}
