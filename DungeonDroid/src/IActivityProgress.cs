/*
 * Lets an activity show a progress message given as text.
 */
namespace DungeonDroid
{
	interface IActivityProgress
	{
		void SetProgress(string message);
	}
}
