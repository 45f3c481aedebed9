using System;

namespace Dungeon.Platform
{
    public class LocalNameImpl : IName
    {
        public string Name
        {
            get
            {
                // Null means there is no preference and we don't want to have something like that.
                // If people really want an empty name, well it is stored on the client so they can modify it anyway
                string retVal = Platform.Instance.GetSettings().GetString("Name");
                // A missing setting comes back as an empty string, so callers never receive null.
                return retVal ?? "";
            }
        }
        public event EventHandler NameChanged;

        public void UpdateName(string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }
            // Names are cut to 30 characters before the comparison, so a longer name whose first
            // 30 characters match the stored one changes nothing.
            if (name.Length > 30)
            {
                name = name.Substring(0, 30);
            }
            if (this.Name.Equals(name))
            {
                return;
            }
            Platform.Instance.GetSettings().SetString("Name", name);
            // Raised only when the stored name really changes, and only when a handler has subscribed.
            EventHandler handler = this.NameChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
