/*
 * Hands out six Typeface objects loaded from font files in the app's assets, each created on first
 * request and kept in a static field for reuse. Every getter follows one pattern: check its field,
 * load once through the given Context's AssetManager, then return the stored instance.
 */
using Android.Content;
using Android.Graphics;

namespace DungeonDroid
{
	public class FontUtils
	{
		private static Typeface _giantHeadFg;
		private static Typeface _giantHeadBg;
		private static Typeface _dungeon;
		private static Typeface _dungeonSolid;
		private static Typeface _dungeonShadow;
		private static Typeface _dungeonBloody;

		public static Typeface GetGiantHeadFg(Context context)
		{
			// The Context is used only on the first call; later calls return the stored Typeface
			// whatever Context they pass.
			if (_giantHeadFg == null) 
			{
				_giantHeadFg = Typeface.CreateFromAsset(context.Assets, "fonts/giant_head_regular_tt.ttf");
			}                
			return _giantHeadFg;
		}

		public static Typeface GetGiantHeadBg(Context context)
		{
			if (_giantHeadBg == null) 
			{
				_giantHeadBg = Typeface.CreateFromAsset(context.Assets, "fonts/giant_head_two_tt.ttf");
			}                
			return _giantHeadBg;
		}

		public static Typeface GetDungeon(Context context)
		{
			if (_dungeon == null) 
			{
				_dungeon = Typeface.CreateFromAsset(context.Assets, "fonts/28dayslater.ttf");
			}                
			return _dungeon;
		}

		public static Typeface GetDungeonSolid(Context context)
		{
			if (_dungeonSolid == null) 
			{
				_dungeonSolid = Typeface.CreateFromAsset(context.Assets, "fonts/londrinasolid-regular.ttf");
			}                
			return _dungeonSolid;
		}

		public static Typeface GetDungeonShadow(Context context)
		{
			if (_dungeonShadow == null) 
			{
				_dungeonShadow = Typeface.CreateFromAsset(context.Assets, "fonts/londrinashadow-regular.ttf");
			}                
			return _dungeonShadow;
		}

		public static Typeface GetDungeonBloody(Context context)
		{
			if (_dungeonBloody == null) 
			{
				_dungeonBloody = Typeface.CreateFromAsset(context.Assets, "fonts/bloody.ttf");
			}                
			return _dungeonBloody;
		}
	}
}
