/*
 * Copies a level's platform points and two 8-by-6 byte grids into flat arrays inside a
 * serializable struct, so the whole level layout can be stored as one value.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using ProjectMercury;
using ProjectMercury.Renderers;
using Microsoft.Xna.Framework.Storage;
using System.Xml.Serialization;
using The_Gravity_Effect_2_The_Rise_Of_The;
namespace Level_Saving_And_Loading
{
    /// <summary>
    /// class for saving the platforms in a level
    /// </summary>
    [Serializable]
    public struct pointd
    {
        public Vector2[] pointdata;
        /// <summary>
        /// Holds 48 entries, one per cell of the 8-by-6 tile grid; ImgLayer below uses the same
        /// layout.
        /// </summary>
        public byte[] ImgTiles;
        public byte[] ImgLayer;
        public pointd(Vector2[] points, int numberofpoints,byte[,] tiles,byte[,] layers)
        {
            // Only the first numberofpoints points are copied, so points must hold at least that many.
            pointdata = new Vector2[numberofpoints];
            ImgTiles = new byte[8 * 6];
            ImgLayer = new byte[8 * 6];
            for (int i = 0; i < numberofpoints; i++)
            {
                pointdata[i] = points[i];
            }
            // Counter runs through the flat arrays as i, then j, advance, so cell [i, j] lands at
            // i * 6 + j; for example, [2, 3] goes to index 15. Both grids must be at least 8 by 6,
            // or the indexing throws.
            int Counter = 0;
            for (int i = 0; i < 8; i++)
            {
                for (int j = 0; j < 6; j++)
                {
                    ImgTiles[Counter] = tiles[i, j];
                    ImgLayer[Counter] = layers[i, j];
                    Counter += 1;
                }
            }
        }
    }
}
