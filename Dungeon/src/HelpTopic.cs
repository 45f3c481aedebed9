/*
 * Data for one help page: title, body text and linked topics.
 */
using System.Collections.Generic;

namespace Dungeon
{
    public class HelpTopic
    {
        public string Title { get; set; }
        public string Text { get; set; }
        public List<EHelpTopic> Links { get; set; }
    }
}
