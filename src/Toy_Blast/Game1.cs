/*
 * Configures the graphics device for a 480 by 800 back buffer locked to portrait, points content
 * loading at the Content folder, and adds one ScreenManager as a game component.
 */
using Microsoft.Xna.Framework;
using Shared;

namespace Toy_Blast
{
    /// <summary>The game: a 480 x 800 portrait screen run by the ScreenManager.</summary>
    public class Game1 : Game
    {
        readonly GraphicsDeviceManager graphics;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = 480;
            graphics.PreferredBackBufferHeight = 800;
            graphics.SupportedOrientations = DisplayOrientation.Portrait;
            Content.RootDirectory = "Content";
            Components.Add(new ScreenManager(this));
        }
    }
}
