// Stand-in for Microsoft.Xna.Framework.GamerServices (the Xbox Guide and profile sign-in, not served
// by any registry). One local, offline profile: Guide.ShowSignIn signs it in (gamertag from the
// GAME_GAMERTAG environment variable, default the OS user name); it is never on Live and may not
// buy. The storage selector completes at once with the local device, and the keyboard prompt takes
// the text typed in the game window until Enter (Escape gives null), showing it in the window title.
using System;
using System.Threading;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    public abstract class Gamer
    {
        static readonly SignedInGamerCollection signedInGamers = new SignedInGamerCollection();

        public string Gamertag { get; internal set; }

        public static SignedInGamerCollection SignedInGamers
        {
            get { return signedInGamers; }
        }
    }

    public class GamerPrivileges
    {
        public bool AllowPurchaseContent
        {
            get { return false; }
        }
    }

    public class SignedInEventArgs : EventArgs
    {
        public SignedInEventArgs(SignedInGamer gamer)
        {
            Gamer = gamer;
        }

        public SignedInGamer Gamer { get; private set; }
    }

    public class SignedOutEventArgs : EventArgs
    {
        public SignedOutEventArgs(SignedInGamer gamer)
        {
            Gamer = gamer;
        }

        public SignedInGamer Gamer { get; private set; }
    }

    public class SignedInGamer : Gamer
    {
        readonly GamerPrivileges privileges = new GamerPrivileges();

        public static event EventHandler<SignedInEventArgs> SignedIn;
        public static event EventHandler<SignedOutEventArgs> SignedOut;

        public bool IsSignedInToLive
        {
            get { return false; }
        }

        public GamerPrivileges Privileges
        {
            get { return privileges; }
        }

        internal static void SignIn()
        {
            if (SignedInGamers.Profile != null)
            {
                return;
            }
            string tag = Environment.GetEnvironmentVariable("GAME_GAMERTAG");
            SignedInGamer gamer = new SignedInGamer();
            gamer.Gamertag = string.IsNullOrWhiteSpace(tag) ? Environment.UserName : tag.Trim();
            SignedInGamers.Profile = gamer;
            if (SignedIn != null)
            {
                SignedIn(null, new SignedInEventArgs(gamer));
            }
        }

        // Nothing in the game signs out; tests call this.
        internal static void SignOut()
        {
            SignedInGamer gamer = SignedInGamers.Profile;
            if (gamer == null)
            {
                return;
            }
            SignedInGamers.Profile = null;
            if (SignedOut != null)
            {
                SignedOut(null, new SignedOutEventArgs(gamer));
            }
        }
    }

    // One keyboard-and-mouse player: the profile answers for every controller index, so picking
    // another pad on the menu keeps it.
    public class SignedInGamerCollection
    {
        internal volatile SignedInGamer Profile;

        public int Count
        {
            get { return Profile == null ? 0 : 1; }
        }

        public SignedInGamer this[PlayerIndex index]
        {
            get { return Profile; }
        }
    }

    class GuideResult : IAsyncResult
    {
        ManualResetEvent waitHandle;

        public GuideResult(object state)
        {
            AsyncState = state;
        }

        public object AsyncState { get; private set; }
        public bool CompletedSynchronously { get; private set; }
        public bool IsCompleted { get; private set; }
        public string Text;

        public WaitHandle AsyncWaitHandle
        {
            get
            {
                lock (this)
                {
                    if (waitHandle == null)
                    {
                        waitHandle = new ManualResetEvent(IsCompleted);
                    }
                    return waitHandle;
                }
            }
        }

        public void Complete(string text, bool synchronously)
        {
            lock (this)
            {
                Text = text;
                CompletedSynchronously = synchronously;
                IsCompleted = true;
                if (waitHandle != null)
                {
                    waitHandle.Set();
                }
            }
        }
    }

    class KeyboardPrompt
    {
        public string Title;
        public string Text;
        public string WindowTitle;
        public AsyncCallback Callback;
        public GuideResult Result;
    }

    public static class Guide
    {
        static bool isTrialMode = true;
        static int signInPaneUpdates;
        static KeyboardPrompt prompt;
        static GameWindow window;

        // The game is unpaid; only a test may set this to false.
        public static bool IsTrialMode
        {
            get { return isTrialMode; }
            internal set { isTrialMode = value; }
        }

        public static bool IsVisible
        {
            get { return signInPaneUpdates > 0 || prompt != null; }
        }

        // Signs the profile in at once. The pane stays "visible" for half a second of updates, so
        // the game sees the sign-in while the guide is up even on frames its update skips.
        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            if (!onlineOnly)
            {
                SignedInGamer.SignIn();
            }
            signInPaneUpdates = 30;
        }

        public static void ShowMarketplace(PlayerIndex player)
        {
        }

        public static IAsyncResult BeginShowStorageDeviceSelector(AsyncCallback callback, object state)
        {
            GuideResult result = new GuideResult(state);
            result.Complete(null, true);
            if (callback != null)
            {
                callback(result);
            }
            return result;
        }

        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return StorageDevice.Local;
        }

        public static IAsyncResult BeginShowKeyboardInput(PlayerIndex player, string title, string description, string defaultText, AsyncCallback callback, object state)
        {
            if (IsVisible)
            {
                throw new InvalidOperationException("The guide is already visible.");
            }
            KeyboardPrompt p = new KeyboardPrompt();
            p.Title = title;
            p.Text = defaultText ?? "";
            p.Callback = callback;
            p.Result = new GuideResult(state);
            p.WindowTitle = window != null ? window.Title ?? "" : null;
            prompt = p;
            ShowPrompt(p);
            return p.Result;
        }

        public static string EndShowKeyboardInput(IAsyncResult result)
        {
            return ((GuideResult)result).Text;
        }

        internal static void Attach(GameWindow gameWindow)
        {
            window = gameWindow;
        }

        // A character or key typed in the game window (GameWindow.TextInput); tests call it too.
        internal static void OnTextInput(char character, Keys key)
        {
            KeyboardPrompt p = prompt;
            if (p == null || p.Result.IsCompleted)
            {
                return;
            }
            if (key == Keys.Enter || character == '\r')
            {
                p.Result.Complete(p.Text, false);
            }
            else if (key == Keys.Escape || character == '\x1b')
            {
                p.Result.Complete(null, false);
            }
            else if (key == Keys.Back || character == '\b')
            {
                if (p.Text.Length > 0)
                {
                    p.Text = p.Text.Substring(0, p.Text.Length - 1);
                }
            }
            else if (!char.IsControl(character))
            {
                p.Text += character;
            }
            ShowPrompt(p);
        }

        // Once a frame, after the game's own update: a finished prompt closes and its callback runs
        // here, so the Enter or Escape that ended it never reaches the game as a fresh press.
        internal static void Update()
        {
            if (signInPaneUpdates > 0)
            {
                signInPaneUpdates--;
            }
            KeyboardPrompt p = prompt;
            if (p != null && p.Result.IsCompleted)
            {
                prompt = null;
                if (window != null && p.WindowTitle != null)
                {
                    window.Title = p.WindowTitle;
                }
                if (p.Callback != null)
                {
                    p.Callback(p.Result);
                }
            }
        }

        static void ShowPrompt(KeyboardPrompt p)
        {
            if (window != null && !p.Result.IsCompleted)
            {
                window.Title = p.Title + ": " + p.Text + "_   (Enter accepts, Escape cancels)";
            }
        }
    }

    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }

        public override void Initialize()
        {
            Guide.Attach(Game.Window);
            Game.Window.TextInput += OnTextInput;
            base.Initialize();
        }

        public override void Update(GameTime gameTime)
        {
            Guide.Update();
            base.Update(gameTime);
        }

        static void OnTextInput(object sender, TextInputEventArgs e)
        {
            Guide.OnTextInput(e.Character, e.Key);
        }
    }
}
