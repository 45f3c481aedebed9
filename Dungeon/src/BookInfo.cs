/*
 * Describes a spell book. Every book uses the Book1 tile, paper, weight 50 and no extra flags, and
 * is built as a Book whose BookExtraInfo carries the given spell type.
 */
using Dungeon.Items;
using Dungeon.Monsters.Spells;
using Dungeon.Items.Books;

namespace Dungeon
{
   public class BookInfo:ItemInfo
    {
       public BookInfo(string Name, int BaseCost , SpellType SpellType) : base(Name, ETile.Book1, Material.Paper, 50, BaseCost, ItemFlags.None, new ItemCon((ItemInfo info,ItemId id,Level level) => new Book(info,id,level)), new BookExtraInfo
       {
           SpellType = SpellType,
           
       })
       {
           
       }
    }
}
