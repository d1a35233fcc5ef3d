/*
 * Races easy stage 2 and holds Accelerate until the first dust emitter has live particles. It then
 * follows particle slot 0 as it ages, moves and fades, and checks the emitter is empty once its
 * term has passed.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using ProjectMercury.Emitters;
using ProjectMercury.Particles;
using The_Gravity_Effect_2_The_Rise_Of_The;
using Xunit;

namespace Game.Tests
{
    /// <summary>The dust the back wheel throws up under Accelerate, on the particle stand-in.</summary>
    public class ParticleTests
    {
        [Fact]
        public void DustFromAcceleratingMovesFadesAndDiesByItsTerm()
        {
            using (var driver = new GameDriver())
            {
                driver.MainMenu();
                driver.RaceEasyStage(2);
                driver.SkipTutorial();
                Emitter dust = BuildEmiters.DustCloudEmitter[0];
                GameDriver.Keys(Keys.Up);
                driver.Until(() => dust.ActiveCount > 0);
                GameDriver.Keys();
                Particle first = dust.Particles[0];
                driver.Frames(10);
                Particle later = dust.Particles[0];
                // Slot 0 is read ten frames apart: its age has grown, it has moved and its opacity
                // has dropped.
                Assert.True(later.Age > first.Age);
                Assert.NotEqual(first.Position, later.Position);
                Assert.True(later.Opacity < first.Opacity);
                // Term is in seconds at 60 frames each, plus half a second to spare: a term of 2
                // waits 150 frames.
                driver.Frames((int)((dust.Term + 0.5f) * 60));
                Assert.Equal(0, dust.ActiveCount);
            }
        }
    }
}
