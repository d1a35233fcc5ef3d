/*
 * Keeps an on-screen message log. WriteMsg only adds to a pending queue. Each Update first applies
 * a pending Clear, then moves at most one pending message into the shown queue and drops at most
 * one expired one. Draw stacks shown messages that have no position below drawPos and draws the
 * others at their own screen positions.
 */
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    public class OutputMSGClass
    {
        /// <summary>
        /// Lifetime of a shown message in ms; TimerOffset adds to it, and an offset of
        /// PositiveInfinity keeps the message until Clear.
        /// </summary>
        float MessageDisplay = 15000f;
        /// <summary>
        /// Used only as starting capacities; the queues grow past them.
        /// </summary>
        int MaxMsgs = 15, MaxMsgsToQueue = 5;
        /// <summary>
        /// Timer is stamped when the message is written, not when it moves to the shown queue, so
        /// time spent pending counts toward its lifetime.
        /// </summary>
        struct MsgClass
        {
            public string Msg;
            public double Timer;
            public Color Col;
            public float TimerOffset;
            public Vector2 PosOffset;
            public bool HasShadow;
            /// <summary>
            /// The constructors differ only in which of offset, position and shadow are given; any
            /// not given default to zero offset, zero position and no shadow.
            /// </summary>
            public MsgClass(ref string text, ref GameTime time, ref Color incolor)
            {
                Msg = text;
                Timer = time.TotalGameTime.TotalMilliseconds;
                Col = incolor;
                TimerOffset = 0f;
                PosOffset = Vector2.Zero;
                HasShadow = false;
            }
            public MsgClass(ref string text, ref GameTime time, ref Color incolor, ref float timeroffset, bool shadow)
            {
                Msg = text;
                Timer = time.TotalGameTime.TotalMilliseconds;
                Col = incolor;
                TimerOffset = timeroffset;
                PosOffset = Vector2.Zero;
                HasShadow = shadow;
            }
            public MsgClass(ref string text, ref GameTime time, ref Color incolor, ref float timeroffset, ref Vector2 inpos, bool shadow)
            {
                Msg = text;
                Timer = time.TotalGameTime.TotalMilliseconds;
                Col = incolor;
                TimerOffset = timeroffset;
                PosOffset = inpos;
                HasShadow = shadow;
            }
            public MsgClass(ref string text, ref GameTime time, ref Color incolor, ref Vector2 inpos, bool shadow)
            {
                Msg = text;
                Timer = time.TotalGameTime.TotalMilliseconds;
                Col = incolor;
                TimerOffset = 0f;
                PosOffset = inpos;
                HasShadow = shadow;
            }
            public MsgClass(ref string text, ref GameTime time, ref Color incolor, bool shadow)
            {
                Msg = text;
                Timer = time.TotalGameTime.TotalMilliseconds;
                Col = incolor;
                TimerOffset = 0f;
                PosOffset = Vector2.Zero;
                HasShadow = shadow;
            }
        }
        Vector2 drawPos;

        Queue<MsgClass> Msgs;
        Queue<MsgClass> Msgs_To_Write;
        SpriteFont Font;

        bool ClearMsgs = false;

        public OutputMSGClass(SpriteFont inFont, Vector2 Location)
        {
            Font = inFont;
            drawPos = Location;

            Msgs = new Queue<MsgClass>(MaxMsgs);
            Msgs_To_Write = new Queue<MsgClass>(MaxMsgsToQueue);
        }

        /// <summary>
        /// The overloads without a Shadow argument never draw a shadow.
        /// </summary>
        public void WriteMsg(string text, ref GameTime time, Color color)
        {
            Msgs_To_Write.Enqueue(new MsgClass(ref text, ref time, ref color));
        }
        public void WriteMsg(string text, ref GameTime time, Color color, float timeroffset)
        {
            Msgs_To_Write.Enqueue(new MsgClass(ref text, ref time, ref color, ref timeroffset, false));
        }
        public void WriteMsg(string text, ref GameTime time, Color color, float timeroffset, Vector2 Pos)
        {
            Msgs_To_Write.Enqueue(new MsgClass(ref text, ref time, ref color, ref timeroffset, ref Pos, false));
        }
        public void WriteMsg(string text, ref GameTime time, Color color, Vector2 Pos)
        {
            Msgs_To_Write.Enqueue(new MsgClass(ref text, ref time, ref color, ref Pos, false));
        }
        public void WriteMsg(string text, ref GameTime time, Color color, float timeroffset, Vector2 Pos, bool Shadow)
        {
            Msgs_To_Write.Enqueue(new MsgClass(ref text, ref time, ref color, ref timeroffset, ref Pos, Shadow));
        }
        public void WriteMsg(string text, ref GameTime time, Color color, Vector2 Pos, bool Shadow)
        {
            Msgs_To_Write.Enqueue(new MsgClass(ref text, ref time, ref color, ref Pos, Shadow));
        }
        public void WriteMsg(string text, ref GameTime time, Color color, bool Shadow)
        {
            Msgs_To_Write.Enqueue(new MsgClass(ref text, ref time, ref color, Shadow));
        }

        public void Draw(ref SpriteBatch DrawBatch, ref GameTime time)
        {
            int rowOffset = 0;

            foreach (MsgClass Msg in Msgs)
            {
                // A zero PosOffset marks a stacked log row, so a message written with position (0,
                // 0) is stacked too.
                if (Msg.PosOffset == Vector2.Zero)
                {
                    if (Msg.HasShadow)
                        DrawBatch.DrawString(Font, Msg.Msg, drawPos + new Vector2(0, rowOffset) + new Vector2(2, 2), Color.Black);
                    DrawBatch.DrawString(Font, Msg.Msg, drawPos + new Vector2(0, rowOffset), Msg.Col);
                    // Rows are 25 px apart, e.g. the third stacked message draws at drawPos + (0,
                    // 50); positioned messages take no row.
                    rowOffset += 25;
                }
                else
                {
                    if (Msg.HasShadow)
                        DrawBatch.DrawString(Font, Msg.Msg, Msg.PosOffset + new Vector2(2, 2), Color.Black);
                    DrawBatch.DrawString(Font, Msg.Msg, Msg.PosOffset, Msg.Col);
                }
            }
        }

        public void Update(ref GameTime time)
        {
            // Clear empties only the shown queue; pending messages survive it and still appear
            // later.
            if (ClearMsgs == true)
            {
                Msgs.Clear();
                ClearMsgs = false;
            }

            // One message per Update, e.g. three writes in one frame show up over three Updates.
            if (Msgs_To_Write.Count > 0)
            {
                Msgs.Enqueue(Msgs_To_Write.Dequeue());
            }


            foreach (MsgClass Msg in Msgs)
            {
                if (Msg.TimerOffset != float.PositiveInfinity)
                {
                    // Expiry is checked in queue order, and the expired message is taken out
                    // wherever it sits in the queue.
                    if (Msg.Timer + MessageDisplay + Msg.TimerOffset < time.TotalGameTime.TotalMilliseconds)
                    {
                        MsgClass expired = Msg;
                        // Struct Equals compares every field, so any shown message equal to the
                        // expired one in all fields is removed with it.
                        Msgs = new Queue<MsgClass>(Msgs.Where(m => !m.Equals(expired)));
                        // The loop ends here, so at most one message expires per Update.
                        break;
                    }
                }
            }
        }
        public void Clear()
        {
            ClearMsgs = true;
        }
    }
}
