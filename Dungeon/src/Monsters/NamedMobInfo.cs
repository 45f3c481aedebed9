/*
 * Gives a named monster a random display name made of one entry from each of two fixed lists.
 */
using System;
using System.Runtime.Serialization;

namespace Dungeon.Monsters
{
	[DataContract]
	public class NamedMobInfo
	{
		[DataMember]
		public string Name { get; set; }
	
		public NamedMobInfo()
		{
			// Titles begin with a space, so the result reads like "Bane the Strong"; each part is
			// picked independently by index through Util.Random.
			Name = _names[Util.Random.Next(_names.Length)] + _titles[Util.Random.Next(_titles.Length)];
		}

		static readonly string[] _names = new string[] {
			"Eshme", "Ghorybus", "Zairumible", "Gerased", "Wrules", "Oru", "Tenebrir",
			"Gerasai", "Mamymosesh", "Blackthorne", "Ociris", "Madner", "Bane",
			"Darkstorm", "Fattee", "Tancred", "Kifka", "Horstmann",
		};

		static readonly string[] _titles = new string[] {
			" the Great", " the Conqueror", " the Destroyer", " the Strong", " the Tough", " the Awful", " the Great", " the Beast",
		};
	}
}
