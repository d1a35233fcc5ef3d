// Stand-in for ProjectMercury 3 particles (not served by any registry): the modifiers the game
// uses, each applied to a live particle on every update by its age fraction (age / Term).
using Microsoft.Xna.Framework;
using System.Collections.Generic;
using ProjectMercury.Particles;

namespace ProjectMercury.Modifiers
{
    public abstract class Modifier
    {
        public abstract void Process(ref Particle particle, float age, float elapsedSeconds);
    }

    public class ModifierCollection : List<Modifier>
    {
    }

    public class ColourModifier : Modifier
    {
        public Vector3 InitialColour;
        public Vector3 UltimateColour;

        public override void Process(ref Particle particle, float age, float elapsedSeconds)
        {
            particle.Colour = Vector3.Lerp(InitialColour, UltimateColour, age);
        }
    }

    public class OpacityModifier : Modifier
    {
        public float Initial;
        public float Ultimate;

        public override void Process(ref Particle particle, float age, float elapsedSeconds)
        {
            particle.Opacity = MathHelper.Lerp(Initial, Ultimate, age);
        }
    }

    public class LinearGravityModifier : Modifier
    {
        public Vector2 Gravity;

        public override void Process(ref Particle particle, float age, float elapsedSeconds)
        {
            particle.Velocity += Gravity * elapsedSeconds;
        }
    }
}
