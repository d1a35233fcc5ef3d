using System;
using Microsoft.Xna.Framework;

namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    /// <summary>
    /// The editor's platform preset, the reference-type twin of EnginPlatformPresetStru: an empty
    /// slot of Game1.Platform_Presents is null.
    /// </summary>
    public class EnginPlatformPresetClass
    {
        public int imgid;
        public bool IsOneWay;
        public bool Hurt;
        public byte[] Tiles;
        public byte[] Tiles_Layer;

        public byte _Tiles_X;
        public byte _Tiles_Y;

        public Vector2[] Points;
        public int Number_Of_Points;

        /// <summary>
        /// From a platform's tile grids, flattened as the struct does.
        /// </summary>
        public EnginPlatformPresetClass(Vector2[] points, int numberofpoints, byte idnumer, byte[,] tiles, byte[,] layers)
            : this(new EnginPlatformPresetStru(points, numberofpoints, idnumer, tiles, layers))
        {
        }

        /// <summary>
        /// From tile arrays already flattened, as read back from the preset file.
        /// </summary>
        public EnginPlatformPresetClass(Vector2[] points, int numberofpoints, byte idnumer, byte[] tiles, byte[] layers)
        {
            IsOneWay = true;
            Hurt = true;
            imgid = idnumer;
            Points = points;
            Number_Of_Points = numberofpoints;
            Tiles = tiles;
            Tiles_Layer = layers;
        }

        EnginPlatformPresetClass(EnginPlatformPresetStru preset)
            : this(preset.Points, preset.Number_Of_Points, (byte)preset.imgid, preset.Tiles, preset.Tiles_Layer)
        {
            _Tiles_X = preset._Tiles_X;
            _Tiles_Y = preset._Tiles_Y;
        }
    }
}
