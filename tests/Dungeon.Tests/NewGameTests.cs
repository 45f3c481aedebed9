using Xunit;

namespace Dungeon.Tests
{
    public class NewGameTests : AppTest
    {
        [Fact]
        public void NewGameOpensTheGameScreenOnLevelOne()
        {
            StartNewGame();
            Assert.Equal(1, World.CurrentLevelID.Depth);
        }
    }
}
