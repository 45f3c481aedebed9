/*
 * Serializable monster attachment whose single flag switches its name and description between
 * faster hunger and slow digestion.
 */
using System.Runtime.Serialization;

namespace Dungeon.Monsters.Attachments
{
    [DataContract]
    public class ReducedHunger : Attachment
    {
        /// <summary>
        /// True means hunger grows faster; false, the default, means it grows slower.
        /// </summary>
        [DataMember]
        public bool IncreasedHunger { get; set; }

        public override string ToString()
        {
            return IncreasedHunger ? "Hunger" : "Slow Digestion";
        }

        public override string Description
        {
            get
            {
                if (IncreasedHunger)
                {
                    return "Increases the rate at which you get hungry";
                }
                else
                {
                    return "Decreases the rate at which you get hungry";
                }
            }
        }
    }
}
