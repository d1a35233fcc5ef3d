/*
 * Holds the camera's position, rotation and pan state. Update either follows a target point,
 * clamping to bounds, shaking and easing rotation, or runs a pan started by PanTo; while a pan
 * runs, following, shaking and turning all pause.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System;



namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    public class CameraClass
    {
        /// <summary>
        /// Top-left corner of the view, not its centre, since Update subtracts half the viewport
        /// from the followed point.
        /// </summary>
        public Vector2 pos;
        public float Rotation;
        public float NewRotation;
        private float _Rotation_Speed;
        public Rectangle ViewPort;
        /// <summary>
        /// A pan closes 1/20 of the remaining gap per Update; for example, 400 px away gives a
        /// first step of 20 px.
        /// </summary>
        private float PanningSpeed = 20.0f;
        /// <summary>
        /// Updates to wait at the pan target; PanTo overwrites this with 150 or 30.
        /// </summary>
        private int PanHold = 150;
        private bool IsPaning;
        private Vector2 PanLoc;
        public bool Panning {
            get {
                
                return IsPaning; 
            }
        }
        private Vector2 Originalpos=Vector2.Zero;
        public float TheNewAngle = 0;
        public int CamaraBoundryLeft = int.MinValue;
        public int CamaraBoundryUp = int.MinValue;
        public int CamaraBoundryRight = int.MaxValue;
        public int CamaraBoundryDown = int.MaxValue;
        private bool SnapBack = false;
        Random rand = new Random();
        private int shakecamframes;
        public CameraClass(Vector2 inpos, Rectangle View)
        {
            this.pos = inpos;
            this.ViewPort = View;
        }
        /// <summary>
        /// Clamps using a fixed 1280x720 screen, not ViewPort. The right and down checks run last,
        /// so they decide the result when the bounds span less than a screen.
        /// </summary>
        private void ForceBoundry(){
            if (pos.X < CamaraBoundryLeft)
            {
                pos.X = CamaraBoundryLeft;
            }
            if (pos.X + 1280 > CamaraBoundryRight)
            {
                pos.X = CamaraBoundryRight - 1280;
            }
            if (pos.Y < CamaraBoundryUp)
            {
                pos.Y = CamaraBoundryUp;
            }
            if (pos.Y + 720> CamaraBoundryDown)
            {
                pos.Y = CamaraBoundryDown - 720;
            }
        }
        public void SetPos(Vector2 inpos)
        {
            this.pos = inpos;
        }
        public void MoveCamera(Vector2 movepos)
        {
            this.pos += movepos;
        }
        /// <summary>
        /// Speed is the fraction of the remaining angle turned per Update, capped at 1, where 1
        /// snaps in one step.
        /// </summary>
        public void RotateTo(float speed, float newangle) {
            if (speed > 1.0f)
            {
                speed = 1.0f;
            }
            _Rotation_Speed = speed;
            TheNewAngle = (newangle);
        }
        /// <summary>
        /// Ignored while a pan runs. After the 150-update hold the pan simply ends, so the next
        /// Update jumps straight back to following.
        /// </summary>
        public void PanTo(Vector2 ThePanLoc)
        {
            if (!IsPaning)
            {
                IsPaning = true;
                PanHold = 150;
                PanLoc = ThePanLoc;
                SnapBack = true;
            }
        }
        /// <summary>
        /// Holds for only 30 updates. With DoSnapBack false it records the current position so
        /// Update can glide back to it.
        /// </summary>
        public void PanTo(Vector2 ThePanLoc,bool DoSnapBack)
        {
            if (!IsPaning)
            {
                IsPaning = true;
                PanHold = 30;
                PanLoc = ThePanLoc;
                SnapBack = DoSnapBack;
                if (!SnapBack)
                {
                    Originalpos = this.pos;
                }
            }
        }
        public void BreakPan()
        {
            IsPaning = false;
        }
        public void ShakeCam(int numberofframes)
        {
            if (!IsPaning)
            {
                shakecamframes = numberofframes;
            }
        }
        public void Update(Vector2 newpos)
        {
            if (!IsPaning)
            {
                this.pos = newpos - new Vector2(ViewPort.Width / 2, ViewPort.Height / 2);
                ForceBoundry();
                // Shake is added after clamping, so each per-axis offset of -100 to 99 px can push
                // the view past the bounds for that frame.
                if (shakecamframes > 0)
                {
                    pos.X += rand.Next(200) - 100;
                    pos.Y += rand.Next(200) - 100;
                    shakecamframes--;

                }
                //try to smooth it
                if (Rotation > MathHelper.TwoPi)
                {
                    Rotation -= MathHelper.TwoPi;
                }
                if (Rotation < -MathHelper.TwoPi)
                {
                    Rotation += MathHelper.TwoPi;
                }
                // If the gap exceeds half a turn, a full turn is added to the smaller angle so the
                // ease takes the short way: Rotation 0.1 and goal 6.0 become 6.38 and 6.0.
                if (MathHelper.Distance(Rotation, TheNewAngle)  > MathHelper.Pi)
                {
                    if (Rotation < TheNewAngle)
                    {
                        Rotation += MathHelper.TwoPi;
                    }
                    else
                    {
                        TheNewAngle += MathHelper.TwoPi;
                    }
                }
                Rotation += (-Rotation + TheNewAngle) * _Rotation_Speed;

                
            }
            else {
                Vector2 offset = pos - PanLoc;
                // Once within 2 px on both axes, or after the hold has run out, each call spends
                // one hold tick instead of moving.
                if (PanHold <= 0 || (Math.Abs(offset.X) <=2 && Math.Abs(offset.Y)<=2  ))
                {
                    PanHold--;
                    if (PanHold <= 0)
                    {
                        if (SnapBack)
                        {
                            IsPaning = false;
                        }
                        else
                        {
                            // Steps back by a constant 1/20 of the outbound trip, about 20
                            // updates, and ends the pan within 5 px of the recorded spot.
                            pos -= (PanLoc - Originalpos) / PanningSpeed;
                            offset = pos - Originalpos;

                            if (Math.Abs(offset.X) < 5 && Math.Abs(offset.Y) < 5)
                            {
                                IsPaning = false;
                            }
                        }
                    }
                }
                else
                {
                    pos += (PanLoc - pos) / PanningSpeed;
                }
                
            }
        }
    }
}
