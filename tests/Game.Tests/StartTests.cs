/*
 * Checks the title screen: Enter moves from "splashscreen" to "mainmenu", GotDevice reaches 2, and
 * a signed-in gamer exists on the profile's controller.
 */
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void TitleScreenGoesToMainMenuOnEnterWithTheProfileAndDevice()
        {
            using (var driver = new GameDriver())
            {
                Assert.Equal("splashscreen", driver.Game.Menus.CurrentMenu);
                driver.Tap(Keys.Enter);
                driver.Until(() => driver.Game.Menus.CurrentMenu == "mainmenu");
                driver.Until(() => driver.Game.DeviceHander.GotDevice == 2);
                Assert.NotNull(Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[driver.Game.ProfileOne.Controler]);
            }
        }
    }
}
