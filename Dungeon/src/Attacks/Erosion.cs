/*
 * Turns a hit into an attempt to erode the target with the stored erosion type, and it keeps the
 * inherited Combat hit roll.
 */
namespace Dungeon.Attacks
{
	class Erosion : Attack
	{

		#region - Fields (1) -

		private readonly ErosionType Type;

		#endregion - Fields -

		#region - Constructors (1) -

		public Erosion(ErosionType type)
		{
			Type = type;
		}

		#endregion - Constructors -

		#region - Public Methods (2) -

		public override void Hit(Monster target)
		{
			Util.AttemptCorrodeErosionOn(target, Type);
		}

		public override string ToString()
		{
			return Type.ToString();
		}

		#endregion - Methods (2) -
	}
}
