// Stand-in for MonoGame's AndroidGameActivity (MonoGame.Framework.Android). On the desktop it also
// plays the device's touch screen: DesktopGL turns no mouse input into touches, so a component fed
// into the running Game turns the left mouse button into touch events (MonoGame's internal
// TouchPanelState.AddEvent, through reflection), and runs the actions queued by RunOnUiThread.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace Microsoft.Xna.Framework
{
    public class AndroidGameActivity : Android.App.Activity
    {
        static readonly Queue<Tuple<TouchLocationState, Vector2>> pendingTouches = new Queue<Tuple<TouchLocationState, Vector2>>();

        static Game RunningGame()
        {
            return (Game)typeof(Game).GetProperty("Instance", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        }

        /// <summary>Hooks the touch screen and the UI thread into the game that was just created.</summary>
        public override void SetContentView(Android.Views.View view)
        {
            Game game = RunningGame();
            game.IsMouseVisible = true;
            game.Components.Add(new TouchScreen(game, this));
        }

        /// <summary>Closes the activity, which ends the game.</summary>
        public override void Finish()
        {
            RunningGame()?.Exit();
        }

        /// <summary>A finger put down, moved or lifted at a screen point; queued events reach the game one a frame.</summary>
        public static void Touch(TouchLocationState state, Vector2 position)
        {
            lock (pendingTouches)
            {
                pendingTouches.Enqueue(Tuple.Create(state, position));
            }
        }

        sealed class TouchScreen : GameComponent
        {
            readonly AndroidGameActivity activity;
            readonly object touchPanelState;
            readonly MethodInfo addEvent;
            readonly IntPtr display;
            const uint Button1Mask = 256;

            [DllImport("libX11.so.6")]
            static extern IntPtr XOpenDisplay(IntPtr name);
            [DllImport("libX11.so.6")]
            static extern IntPtr XDefaultRootWindow(IntPtr display);
            [DllImport("libX11.so.6")]
            static extern bool XQueryPointer(IntPtr display, IntPtr window, out IntPtr root, out IntPtr child, out int rootX, out int rootY, out int windowX, out int windowY, out uint buttons);
            bool wasPressed;
            Point lastPoint;

            public TouchScreen(Game game, AndroidGameActivity activity) : base(game)
            {
                this.activity = activity;
                UpdateOrder = int.MinValue;
                touchPanelState = typeof(GameWindow).GetField("TouchPanelState", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(game.Window);
                try
                {
                    display = XOpenDisplay(IntPtr.Zero);
                }
                catch (DllNotFoundException)
                {
                    display = IntPtr.Zero;
                }
                addEvent = touchPanelState.GetType().GetMethod("AddEvent", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(int), typeof(TouchLocationState), typeof(Vector2) }, null);
            }

            public override void Update(GameTime gameTime)
            {
                activity.RunUiActions();
                // On X11 the pointer is read from the X server, which stays current where no window
                // manager gives the window the mouse focus (as under Xvfb); elsewhere from MonoGame.
                Rectangle window = Game.Window.ClientBounds;
                bool pressed;
                Point mouse;
                if (display != IntPtr.Zero && XQueryPointer(display, XDefaultRootWindow(display), out _, out _, out int x, out int y, out _, out _, out uint buttons))
                {
                    pressed = (buttons & Button1Mask) != 0;
                    mouse = new Point(x - window.X, y - window.Y);
                }
                else
                {
                    MouseState state = Mouse.GetState();
                    pressed = state.LeftButton == ButtonState.Pressed;
                    mouse = state.Position;
                }
                if (!wasPressed && !new Rectangle(0, 0, window.Width, window.Height).Contains(mouse))
                {
                    // A press outside the window is not on the touch screen.
                    pressed = false;
                }
                if (pressed && !wasPressed)
                {
                    Touch(TouchLocationState.Pressed, mouse.ToVector2());
                }
                else if (pressed && mouse != lastPoint)
                {
                    Touch(TouchLocationState.Moved, mouse.ToVector2());
                }
                else if (!pressed && wasPressed)
                {
                    Touch(TouchLocationState.Released, mouse.ToVector2());
                }
                wasPressed = pressed;
                lastPoint = mouse;
                // The touch screen is the window: a touch at a window point is at that point of the game.
                if (TouchPanel.DisplayWidth != window.Width || TouchPanel.DisplayHeight != window.Height)
                {
                    TouchPanel.DisplayWidth = window.Width;
                    TouchPanel.DisplayHeight = window.Height;
                }
                // One touch event a frame, as a finger gives them.
                lock (pendingTouches)
                {
                    if (pendingTouches.Count > 0)
                    {
                        var touch = pendingTouches.Dequeue();
                        addEvent.Invoke(touchPanelState, new object[] { 1, touch.Item1, touch.Item2 });
                    }
                }
            }
        }
    }
}
