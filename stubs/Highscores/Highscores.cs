// Stand-in for the Highscores leaderboard component (not served by any registry): it kept scores
// and shared them between consoles. This one keeps this machine's scores, best first, in
// highscores.xml in a container of the Storage stand-in's local device; nothing is shared.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;

namespace Highscores
{
    // A higher Score is better: the game stores race times negated.
    public class Highscore
    {
        public string Gamer;
        public long Score;
        public string Message;
    }

    public class HighscoreComponent : GameComponent
    {
        // Each level (Message) keeps its best 50, the size of the game's top-50 table.
        const int KeptPerLevel = 50;
        const string FileName = "highscores.xml";

        // The game sets this to ask for the scores to be read from the file on the next update.
        public bool userWantsToLoad_;

        readonly string containerName;
        List<Highscore> scores = new List<Highscore>();
        bool loaded;

        public HighscoreComponent(Game game, object unused, string containerName, Game owner)
            : base(game)
        {
            this.containerName = containerName;
        }

        public override void Update(GameTime gameTime)
        {
            if (userWantsToLoad_)
            {
                userWantsToLoad_ = false;
                Load();
            }
            base.Update(gameTime);
        }

        // Records the signed-in gamer's score for the level named by message, if it makes that
        // level's best 50, and writes the file.
        public void SetNewScore(PlayerIndex player, long score, string message)
        {
            SignedInGamer gamer = Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[player];
            if (gamer == null)
            {
                return;
            }
            if (!loaded)
            {
                Load();
            }
            Highscore entry = new Highscore();
            entry.Gamer = gamer.Gamertag;
            entry.Score = score;
            entry.Message = message;
            int index = scores.FindIndex(s => s.Score < score);
            scores.Insert(index < 0 ? scores.Count : index, entry);
            List<Highscore> level = scores.Where(s => s.Message == message).ToList();
            for (int i = KeptPerLevel; i < level.Count; i++)
            {
                scores.Remove(level[i]);
            }
            Save();
        }

        public int GetHighscores(Highscore[] buffer)
        {
            return Fill(buffer, null);
        }

        public int GetHighscores(Highscore[] buffer, string gamertag)
        {
            return Fill(buffer, gamertag);
        }

        int Fill(Highscore[] buffer, string gamertag)
        {
            if (!loaded)
            {
                Load();
            }
            int count = 0;
            foreach (Highscore s in scores)
            {
                if (count == buffer.Length)
                {
                    break;
                }
                if (gamertag == null || s.Gamer == gamertag)
                {
                    buffer[count++] = s;
                }
            }
            return count;
        }

        string FilePath
        {
            get { return Path.Combine(StorageDevice.Local.OpenContainer(containerName).Path, FileName); }
        }

        void Load()
        {
            loaded = true;
            string path = FilePath;
            if (!File.Exists(path))
            {
                scores = new List<Highscore>();
                return;
            }
            try
            {
                using (FileStream stream = File.OpenRead(path))
                {
                    Highscore[] read = (Highscore[])new XmlSerializer(typeof(Highscore[])).Deserialize(stream);
                    scores = read.Where(s => s != null).OrderByDescending(s => s.Score).ToList();
                }
            }
            catch (InvalidOperationException)
            {
                // An unreadable file counts as no scores; the next score written replaces it.
                scores = new List<Highscore>();
            }
        }

        void Save()
        {
            string path = FilePath;
            string temp = path + ".tmp";
            using (FileStream stream = File.Create(temp))
            {
                new XmlSerializer(typeof(Highscore[])).Serialize(stream, scores.ToArray());
            }
            File.Move(temp, path, true);
        }
    }
}
