// A stand-in for the Android host: options, popup and context menus, their items and submenus.
// An open menu is shown to the user by the device (Device.OpenMenu) until an item is chosen.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Widget;

namespace Android.Views
{
    public enum ShowAsAction { Always = 2 }

    public interface IMenu
    {
        IMenuItem Add(int groupId, int itemId, int order, string title);
        IMenuItem GetItem(int index);
        IMenuItem FindItem(int id);
    }
    public interface ISubMenu : IMenu { }
    public interface IContextMenu : IMenu { }

    public interface IMenuItem
    {
        int ItemId { get; }
        int GroupId { get; }
        Java.Lang.ICharSequence TitleFormatted { get; }
        ISubMenu SubMenu { get; }
        bool IsChecked { get; }
        IMenuItem SetTitle(string title);
        IMenuItem SetCheckable(bool checkable);
        IMenuItem SetChecked(bool @checked);
        void SetShowAsAction(ShowAsAction actionEnum);
        IMenuItem SetOnMenuItemClickListener(IMenuItemOnMenuItemClickListener menuItemClickListener);
    }

    public interface IMenuItemOnMenuItemClickListener { bool OnMenuItemClick(IMenuItem item); }

    /// <summary>A menu of any kind; the kind says who hears a chosen item.</summary>
    sealed class Menu : Java.Lang.Object, ISubMenu, IContextMenu
    {
        internal enum Kind { Options, Popup, Context, Sub }
        internal readonly Kind MenuKind;
        internal readonly List<Item> Items = new();
        internal Activity Activity;
        internal PopupMenu Popup;
        internal Menu Parent;

        internal Menu(Kind kind, Activity activity) { MenuKind = kind; Activity = activity; }

        public IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            var item = new Item { ItemId = itemId, GroupId = groupId, Order = order, Title = title };
            int at = Items.FindIndex(i => i.Order > order);
            Items.Insert(at < 0 ? Items.Count : at, item);
            return item;
        }
        public IMenuItem GetItem(int index) => Items[index];
        public IMenuItem FindItem(int id)
        {
            foreach (var i in Items)
            {
                if (i.ItemId == id) return i;
                var inSub = i.Sub?.FindItem(id);
                if (inSub != null) return inSub;
            }
            return null;
        }

        /// <summary>Choosing an item: its own listener, else whoever owns the menu.</summary>
        internal bool Perform(Item item)
        {
            if (item.Listener?.OnMenuItemClick(item) == true) return true;
            var root = this;
            while (root.Parent != null) root = root.Parent;
            return root.MenuKind switch
            {
                Kind.Options => root.Activity.OnOptionsItemSelected(item),
                Kind.Popup => root.Popup.Raise(item),
                _ => root.Activity?.OnContextItemSelected(item) ?? false,
            };
        }

        internal sealed class Item : Java.Lang.Object, IMenuItem
        {
            internal string Title;
            internal int Order;
            internal Menu Sub;
            internal IMenuItemOnMenuItemClickListener Listener;
            public int ItemId { get; internal set; }
            public int GroupId { get; internal set; }
            public Java.Lang.ICharSequence TitleFormatted => new Java.Lang.String(Title);
            public ISubMenu SubMenu => Sub;
            public bool IsCheckable { get; private set; }
            public bool IsChecked { get; private set; }
            public IMenuItem SetTitle(string title) { Title = title; return this; }
            public IMenuItem SetCheckable(bool checkable) { IsCheckable = checkable; return this; }
            public IMenuItem SetChecked(bool @checked) { IsChecked = @checked; return this; }
            /// <summary>
            /// Ignored here: there is no action bar, so every item stays in the menu.
            /// </summary>
            public void SetShowAsAction(ShowAsAction actionEnum) { }
            public IMenuItem SetOnMenuItemClickListener(IMenuItemOnMenuItemClickListener l) { Listener = l; return this; }
        }
    }

    /// <summary>Fills a menu from Resources/menu/NAME.xml.</summary>
    public class MenuInflater : Java.Lang.Object
    {
        internal MenuInflater() { }
        public void Inflate(int menuRes, IMenu menu) => Fill((Menu)menu, XmlAttributes.Load("menu", menuRes).Root);

        static void Fill(Menu menu, System.Xml.Linq.XElement parent)
        {
            foreach (var e in parent.Elements())
            {
                var a = new XmlAttributes(e);
                // Every child element becomes an item with group 0 and order 0, and only its id,
                // title and checkable attributes are read. A group element therefore becomes an
                // item, and a @string title stays literal text, whereas Android's MenuInflater
                // reads groups, order, visibility, enabling and string resources.
                var item = (Menu.Item)menu.Add(0, a.Id, 0, a["title"]);
                item.SetCheckable(a["checkable"] == "true");
                var sub = e.Elements().FirstOrDefault(x => x.Name.LocalName == "menu");
                if (sub != null) { item.Sub = new Menu(Menu.Kind.Sub, menu.Activity) { Parent = menu, Popup = menu.Popup }; Fill(item.Sub, sub); }
            }
        }
    }
}
