/*
 * Starts the game on Android: OnCreate stores the activity in _instance before building Game1,
 * because ScreenManager and AdManager read Activity1._instance; it then shows the game's view and
 * runs it.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Microsoft.Xna.Framework;

namespace Toy_Blast
{
    [Activity(Label = "Cube Puzzle", MainLauncher = true)]
    public class Activity1 : AndroidGameActivity
    {
        public static Activity1 _instance;
        internal FacebookLogin myfacebookvar;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            _instance = this;
            myfacebookvar = new FacebookLogin(this);
            Game1 game = new Game1();
            SetContentView((View)game.Services.GetService(typeof(View)));
            game.Run();
        }
    }
}
