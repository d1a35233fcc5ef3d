using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void TitleScreenGoesToMainMenuOnA()
        {
            using (var driver = new GameDriver())
            {
                Assert.Equal("splashscreen", driver.Game.Menus.CurrentMenu);
                driver.Press(Buttons.A);
                driver.Until(() => driver.Game.Menus.CurrentMenu == "mainmenu");
            }
        }

        [Fact]
        public void SecondGameInstance()
        {
            using (var driver = new GameDriver())
            {
                Assert.Equal("splashscreen", driver.Game.Menus.CurrentMenu);
            }
        }
    }
}
