using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;

namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    public class ProfileHandlerClass
    {
        private bool SignInRequest;
        public bool HaveControler; // for setting the have profile controling

        public PlayerIndex Controler; // who to read info from and what profiles to sign into

        public SignOut SignedOut;
        public SignIn SignedIn; // the delatges

        private Game1 parent; // the paren class

        private bool havesignedin; // login property

        private float Rumble_Large_Amount;
        private float Rumble_Small_Amount;//property for setting the amount of vibration

        private bool Rubmle_Large_Overidable;
        private bool Rubmle_Small_Overidable;

        public float Rumble_Large_Time;
        public float Rumble_Small_Time;

        private bool TrySignedIn;

        public delegate void SignIn();
        public delegate void SignOut();

        public ProfileHandlerClass(Game1 theparent)
        {
            this.parent = theparent; // set the parent
        }

        public void SetLRumble(float amount, float time)
        {
            if (this.Rubmle_Large_Overidable)
            {
                // The user's RumbleLevel is read as a 0 to 10 scale, so an amount of 0.8 at level
                // 5 gives 0.4.
                this.Rumble_Large_Amount = amount * (this.parent.RumbleLevel / 10f);
                this.Rumble_Large_Time = time; // sent the amount to rumble

                // The current small amount is sent with the new large amount, so setting one motor
                // leaves the other running. The left motor is the large one.
                GamePad.SetVibration(this.Controler, this.Rumble_Large_Amount, this.Rumble_Small_Amount); // activate it
                this.Rubmle_Large_Overidable = true;
            }
        }

        public void SetLRumble(float amount, float time, bool Overridabe)
        {
            if (this.Rubmle_Large_Overidable)
            {
                this.Rumble_Large_Amount = amount * (this.parent.RumbleLevel / 10f);
                this.Rumble_Large_Time = time; // sent the amount to rumble

                GamePad.SetVibration(this.Controler, this.Rumble_Large_Amount, this.Rumble_Small_Amount); // activate it
            }
            
            // Passing false locks the large motor against later calls until its timer runs out or
            // the controller disconnects. CheckRumbe is what sets the flag back to true.
            this.Rubmle_Large_Overidable = Overridabe;
        }

        public void SetSRumble(float amount, float time)
        {
            if (this.Rubmle_Small_Overidable)
            {
                this.Rumble_Small_Amount = amount * (this.parent.RumbleLevel / 10f); // sent the amount to rumble
                this.Rumble_Small_Time = time;

                GamePad.SetVibration(this.Controler, this.Rumble_Large_Amount, this.Rumble_Small_Amount); // activate it
                this.Rubmle_Small_Overidable = true;
            }
        }

        public void SetSRumble(float amount, float time, bool Overridabe)
        {
            if (this.Rubmle_Small_Overidable)
            {
                this.Rumble_Small_Amount = amount * (this.parent.RumbleLevel / 10f); // sent the amount to rumble
                this.Rumble_Small_Time = time;

                GamePad.SetVibration(this.Controler, this.Rumble_Large_Amount, this.Rumble_Small_Amount); // activate it
            }
            // Passing false locks the small motor in the same way as the large one.
            this.Rubmle_Small_Overidable = Overridabe;
        }

        public bool IsSigedIn
        {
            get
            {
                // checks it they are signed in or not

                if (Gamer.SignedInGamers.Count > 0)
                {
                    // Gamers are looked up by this controller's PlayerIndex, so a profile signed
                    // in on another pad does not count.
                    if (Gamer.SignedInGamers[this.Controler] == null || Gamer.SignedInGamers[this.Controler].Gamertag == null)
                    {
                        return false;
                    }

                    return true;
                }

                return false;
            }
        }

        public void SignPlayerIn()
        {
            this.SignInRequest = true;
        }

        public void Update(ref GameTime time)
        {
            // No sign-in handling or rumble timing happens in the first second of game time.
            if (time.TotalGameTime.TotalMilliseconds > 1000)
            {
                // wait a litle so we don't sign in during gameplay

                this.CheckRumbe(ref time); // make suer controll still has rumble waiting

                if (!Guide.IsVisible) // game is not using the guide
                {
                    if (!this.IsSigedIn) // player is not signed in
                    {
                        // A confirmed "Saving" prompt becomes a sign-in request. Confirm is
                        // cleared so the same answer is not handled again on the next frame.
                        if (this.parent.MessageBoxHander.Confirm && this.parent.MessageBoxHander.Title == "Saving")
                        {
                            // determin if the player wants to be sign in during the saving
                            this.SignInRequest = true;
                            this.parent.MessageBoxHander.Confirm = false;
                        }

                        // The sign-out event fires once, when a profile that was signed in is no
                        // longer present. All pending state is cleared so no prompt follows
                        // straight away.
                        if (this.havesignedin)
                        {
                            // player was previously signed in
                            this.SignedOut.Invoke();
                            this.SignInRequest = false;
                            this.havesignedin = false;
                            this.TrySignedIn = false;
                        }

                        // TrySignedIn is only set after the sign-in guide was shown. If the guide
                        // has closed and no one is signed in, the player backed out, so they are
                        // asked again whether they want to save.
                        if (this.TrySignedIn)
                        {
                            this.TrySignedIn = false;
                            this.SignInRequest = false;
                            this.parent.MessageBoxHander.NewMsgConfirm("Saving", "In order to save any progress you", "must be signed in. Do you", "wish to signed in with a profile.");
                            this.TrySignedIn = false;
                        }

                        if (this.SignInRequest)
                        {
                            // Shows one sign-in pane and does not require an online profile.
                            // Guide.IsVisible stays true while it is open, so the else branch
                            // handles the result.
                            Guide.ShowSignIn(1, false);
                            this.SignInRequest = false;
                            this.TrySignedIn = true;
                        }
                    }

                    if (!this.havesignedin && this.SignInRequest && this.IsSigedIn)
                    {
                        this.havesignedin = true;
                        this.SignedIn.Invoke();
                        this.SignInRequest = false;
                        this.TrySignedIn = false;
                        return;
                    }
                }

                else
                {
                    // This branch runs while the guide is open, so sign-in changes made there are
                    // picked up here.
                    if (!this.IsSigedIn && this.havesignedin)
                    {
                        // player backed out then signed out
                        this.SignedOut.Invoke();
                        this.SignInRequest = false;
                        this.havesignedin = false;
                        this.TrySignedIn = false;
                    }

                    // Here a sign-in is reported even if no request is pending.
                    if (!this.havesignedin && this.IsSigedIn)
                    {
                        this.havesignedin = true;
                        this.SignedIn.Invoke();
                        this.SignInRequest = false;
                    }
                }
            }
           
        }

        public void CheckRumbe(ref GameTime time)
        {
            // updates the rumble timers

            if (!GamePad.GetState(this.Controler).IsConnected)
            {
                this.Rumble_Large_Time = 0f;
                this.Rumble_Large_Amount = 0f;
                this.Rumble_Small_Amount = 0f;
                this.Rumble_Small_Time = 0f;
                this.Rubmle_Large_Overidable = true;
                this.Rubmle_Small_Overidable = true;
            }

            // Times are in milliseconds. With a time of 500 and 16.7 ms frames, the motor stops
            // after about 30 frames.
            this.Rumble_Small_Time -= (float)time.ElapsedGameTime.TotalMilliseconds;
            this.Rumble_Large_Time -= (float)time.ElapsedGameTime.TotalMilliseconds;

            // After expiry the time stays negative, so the stop is sent again every frame until a
            // new rumble is set.
            if (this.Rumble_Large_Time < 0)
            {
                this.Rumble_Large_Amount = 0;
                GamePad.SetVibration(this.Controler, this.Rumble_Large_Amount, this.Rumble_Small_Amount);
                this.Rubmle_Large_Overidable = true;
            }

            if (this.Rumble_Small_Time < 0)
            {
                this.Rumble_Small_Amount = 0;
                GamePad.SetVibration(this.Controler, this.Rumble_Large_Amount, this.Rumble_Small_Amount);
                this.Rubmle_Small_Overidable = true;
            }
        }

    }
}
