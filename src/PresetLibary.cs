/*
 * Saves and loads the table of platform presets as XML. EnginPlatformPresetStru holds one preset
 * in a serializable form, with its tile grids flattened into 48-byte arrays, and Presets_Struct
 * holds the whole table along with its count. Save builds a Presets_Struct from
 * parent.Platform_Presents and writes it to the device's "presets" container. Load reads it back
 * and rebuilds each EnginPlatformPresetClass, setting to null every slot that was saved as empty.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.Storage;
using System.IO;

namespace The_Gravity_Effect_2_The_Rise_Of_The
{
   [Serializable]
    public struct EnginPlatformPresetStru
    {
        /// <summary>
        /// In Presets_Struct, -1 here marks an empty slot.
        /// </summary>
        public int imgid;
        public bool IsOneWay;
        public bool Hurt;
        public byte[] Tiles;
        public byte[] Tiles_Layer;

        /// <summary>
        /// Width and height of the grid stored flat in Tiles and Tiles_Layer; both stay 0 for ids
        /// without a tile size.
        /// </summary>
        public byte _Tiles_X;
        public byte _Tiles_Y;

        public Vector2[] Points;
        public int Number_Of_Points;
        /// <summary>
        /// Only imgid 0, 1 and 2 have tile sizes, 4x3, 6x5 and 8x6. Other ids copy no tiles. tiles and
        /// layers must be at least as large as the chosen size.
        /// </summary>
        public EnginPlatformPresetStru(Vector2[] points , int numberofpoints , byte idnumer , byte [,] tiles , byte [,] layers)
        {
            _Tiles_X = 0;
            _Tiles_Y = 0;
            // IsOneWay and Hurt both start true, whatever the preset.
            IsOneWay = true;
            Hurt = true;
            Tiles = new byte[48];
            Tiles_Layer = new byte[48];
            imgid = idnumer;
            Points = points ;
            Number_Of_Points = numberofpoints;
            if (imgid == 0)
            {
                _Tiles_X = 4;
                _Tiles_Y = 3;
            }
            else if (imgid == 1)
            {
                _Tiles_X = 6;
                _Tiles_Y = 5;
            }
            else if (imgid == 2)
            {
                _Tiles_X = 8;
                _Tiles_Y = 6;
            }
            // Tiles are flattened in order i then j with stride _Tiles_Y. For imgid 1, a 6 by 5
            // grid, tiles[2, 3] lands at index 2 * 5 + 3 = 13. The 8 by 6 grid fills all 48 bytes.
            int pointer = 0;
            for (int i = 0; i < _Tiles_X; i++)
            {
                for (int j = 0; j < _Tiles_Y; j++)
                {
                    Tiles[pointer]=tiles[i,j];
                    Tiles_Layer[pointer] = layers[i,j];
                    pointer++;
                }
            }
          
        }

    }
   [Serializable]
    public struct Presets_Struct
    {
        public EnginPlatformPresetStru[] pc;
        public int numberofpc;
        /// <summary>
        /// Copies each non-null preset field by field. A null preset gives a slot where only imgid
        /// is set, to -1, which Load turns back into null. numberofpresets must not exceed
        /// presets.Length.
        /// </summary>
        public Presets_Struct(EnginPlatformPresetClass[] presets , int numberofpresets)
        {
            pc = new EnginPlatformPresetStru[numberofpresets];
            for (int i = 0; i < numberofpresets; i++)
            {
                if (presets[i] != null)
                {
                    pc[i]._Tiles_X = presets[i]._Tiles_X;
                    pc[i]._Tiles_Y = presets[i]._Tiles_Y;
                    pc[i].Hurt = presets[i].Hurt;
                 
                    pc[i].imgid = presets[i].imgid;
                    pc[i].IsOneWay = presets[i].IsOneWay;
                    pc[i].Number_Of_Points = presets[i].Number_Of_Points;
                    pc[i].Points = presets[i].Points;
                    pc[i].Tiles = presets[i].Tiles;
                    pc[i].Tiles_Layer = presets[i].Tiles_Layer;

                }
                else
                {
                    pc[i].imgid = -1;
                }
            }
            numberofpc = numberofpresets;
        }
    }
   [Serializable]
    public class Presets_Saving_Loading_Class
    {
        /// <summary>
        /// Table last built by Save or last read by Load.
        /// </summary>
        public Presets_Struct data;
        public Game1 parent;
        public Presets_Saving_Loading_Class(Game1 TheParent)
        {
            parent = TheParent;
        }
        /// <summary>
        /// Reads presets from the presets container when a device is given, else from the title
        /// location.
        /// </summary>
        public void Load(string file, StorageDevice device)
        {
            if (file != null)
            {
                string filePath;
                StorageContainer container = null;
                if (device != null)
                {
                    container = device.OpenContainer("presets");
                }
                // With no device, the file is read from the title location.
                filePath = Path.Combine(container != null ? container.Path : StorageContainer.TitleLocation, file);
                parent.storageloc = StorageContainer.TitleLocation;
                // A missing file leaves Platform_Presents and its pointer as they were.
                if (File.Exists(filePath))
                {
                    using (FileStream fileStream = File.Open(filePath, FileMode.Open, FileAccess.Read))
                    {
                        try
                        {
                            XmlSerializer serializer = new XmlSerializer(typeof(Presets_Struct));
                            
                            data = new Presets_Struct();
                            data = (Presets_Struct)serializer.Deserialize(fileStream);
                            for (int i = 0; i < data.numberofpc; i++)
                            {
                                // Slots saved with imgid -1 come back empty.
                                if (data.pc[i].imgid != -1)
                                {
                                    // Each preset is built from the stored points and flat tile
                                    // arrays. Its grid size, Hurt, imgid and IsOneWay are then set
                                    // again from the saved values.
                                    parent.Platform_Presents[i] = new EnginPlatformPresetClass(data.pc[i].Points, data.pc[i].Number_Of_Points, (byte)data.pc[i].imgid, data.pc[i].Tiles, data.pc[i].Tiles_Layer);
                                    parent.Platform_Presents[i]._Tiles_X = data.pc[i]._Tiles_X;
                                    parent.Platform_Presents[i]._Tiles_Y = data.pc[i]._Tiles_Y;
                                    parent.Platform_Presents[i].Hurt = data.pc[i].Hurt;
                                    parent.Platform_Presents[i].imgid = data.pc[i].imgid;
                                    parent.Platform_Presents[i].IsOneWay = data.pc[i].IsOneWay;
                                }
                                else
                                {
                                    parent.Platform_Presents[i] = null;
                                }
                            }
                            // The pointer is set only after every slot is rebuilt. Because the
                            // catch below is empty, an exception while reading leaves the earlier
                            // slots replaced and the old pointer in place.
                            parent.Platform_Presents_Pointer = data.numberofpc;
                        }

                        catch
                        {
                        }
                        finally
                        {
                            fileStream.Close();
                        }
                    }
                }
                // The container is opened only when a device is given, so it is disposed under the
                // same condition.
                if (device != null)
                {
                    container.Dispose();
                }
            }
        }
        /// <summary>
        /// device must not be null. Writing uses the same 204800-byte free-space threshold as level
        /// saving, and the container is disposed in both branches.
        /// </summary>
        public void Save(string file, StorageDevice device)
        {
            StorageContainer container = device.OpenContainer("presets");
            string filepath = Path.Combine(container.Path, file);
            if (container.StorageDevice.FreeSpace > 204800)
            {
                using (FileStream filestream = File.Open(filepath, FileMode.Create))
                {
                    try
                    {
                        data = new Presets_Struct(parent.Platform_Presents, parent.Platform_Presents_Pointer);
                        XmlSerializer serializer = new XmlSerializer(typeof(Presets_Struct));
                        serializer.Serialize(filestream, data);

                    }
                    finally
                    {
                        filestream.Close();
                    }
                }

            }

            else
            {
                parent.MessageBoxHander.NewMsg("Error", "There is not enough free space", "to save the file");
            }
            container.Dispose();
        }
    }
}
