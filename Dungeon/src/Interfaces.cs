/*
 * Declares the small contracts and delegates shared across the game: id access, path-finding
 * walkability, index slots, turn ticks, square effects, level loaders, spell construction, attack
 * hooks, positions, settings and score lists. Each square-effect interface pairs an Is* query with
 * an action on a Square, so callers can check a capability before applying it.
 */
using Dungeon.Monsters.Spells;
using System;
using System.ComponentModel;

namespace Dungeon
{
    public interface IId<TID>
    {
        TID GetId();
    }

    public interface IID
    {
        bool IsEmpty { get; }
    }

    /// <summary>
    /// AStarOptions is a generic type parameter here, not a concrete type, so any context type can
    /// be passed to IsWalkable.
    /// </summary>
    public interface IPathNode<AStarOptions>
    {
        bool IsWalkable(AStarOptions inContext);
    }

    public interface IIndexedObject
    {
        int Index { get; set; }
    }

    public interface ITurnTick
    {
        void OnTurnTick();
    }
}

namespace Dungeon.Affects
{
    public interface IBurnable
    {
        bool IsBurnable { get; }
        void Burn(Square sq);
    }

    public interface IDamageable
    {
        bool IsDamageable { get; }
        void Damage(Square sq);
    }

    public interface IFreezable
    {
        bool IsFreezable { get; }
        void Freeze(Square sq);
    }

    public interface IUpgradable
    {
        ItemInfo UpgradesTo { get; }
    }

    /// <summary>
    /// A square effect receives the target square together with a magic-resistance level for that
    /// application.
    /// </summary>
    public delegate void SquareAffect(Square sq, MagicResLevel mrLevel);
}

namespace Dungeon.MapGenerators
{
    public delegate void LevelLoaderFunc(Level level);
}

namespace Dungeon.Monsters.Spells
{
    public delegate Spell SpellConstructor(Monster monster);

    public enum SpellType
    {
        None,
        MagicMissile,
        ForceBolt,
        Fire,
        Cold,
        CreateMonster,
        Healing,
        CureBlindness,
        Light,
        SelfHaste,
        RemoveCurse,
        ExtraHealing,
        CureSickness,
        Identify,
        Protection,
        Blink,
        Dark,

        /// <summary>
        /// End takes the value 17, one past Dark, so it counts the members before it.
        /// </summary>
        End,
    }
}

namespace Dungeon.Monsters.Attachments
{
    public interface IHitBonus
    {
        int HitBonus(Monster attacker, Monster target);
    }

    public interface IOnHit
    {
        int OnHit(Monster attacker, Monster target);
    }

    /// <summary>
    /// Without an access modifier this interface is internal to its assembly.
    /// </summary>
    interface IResistenceBonus
    {
        int GetResistanceBonus(Resistances.ERes res);
    }
}

namespace Dungeon
{
    // IPos is a convenience interface for positions and currently just holds X and Y properties.
    public interface IPos
    {
        int X { get; }
        int Y { get; }
    }

    // ISetting represents a setting object that can be saved via the ISettings interface.
    public interface ISetting
    {
        string Name { get; }
        /// <summary>
        /// Value is an untyped object, so Type says which of the four SettingDataType kinds it
        /// holds.
        /// </summary>
        Object Value { get; set; }
        SettingDataType Type { get; }
    }

    /// <summary>
    /// Inheriting INotifyPropertyChanged lets listeners observe changes such as State moving
    /// between load states.
    /// </summary>
    public interface IScoreList : INotifyPropertyChanged
    {
        bool IsFastest { get; }

        ScoreClient.LoadState State { get; set; }
    }
}
