/*
 * Holds a pair of integer X and Y grid coordinates, serialized as a data contract.
 */
using System.Runtime.Serialization;

namespace Dungeon
{
	[DataContract]
	public struct HomePos
	{
		[DataMember] public int X { get; set; }
		[DataMember] public int Y { get; set; }
	}
}
