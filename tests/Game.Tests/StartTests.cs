using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void TitleScreenGoesToMainMenuOnEnter()
        {
            using (var driver = new GameDriver())
            {
                Assert.Equal("splashscreen", driver.Game.Menus.CurrentMenu);
                driver.Tap(Keys.Enter);
                driver.Until(() => driver.Game.Menus.CurrentMenu == "mainmenu");
                driver.Until(() => driver.Game.DeviceHander.GotDevice == 2);
            }
        }

        [Fact]
        public void EasyStageLoadsIntoARace()
        {
            using (var driver = new GameDriver())
            {
                driver.Tap(Keys.Enter);
                driver.Until(() => driver.Game.Menus.CurrentMenu == "mainmenu");
                driver.Tap(Keys.Enter);
                driver.Tap(Keys.Enter);
                driver.Tap(Keys.Enter);
                Assert.Equal("timetriallevelselect", driver.Game.Menus.CurrentMenu);
                driver.Tap(Keys.Enter);
                driver.Until(() => driver.Game.GameMode && !driver.Game._Thread_Phyiscs_Prossesing_Load);
            }
        }
    }
}
