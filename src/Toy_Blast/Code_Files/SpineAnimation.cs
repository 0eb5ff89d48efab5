using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Shared;
using Spine;

namespace Toy_Blast.Code_Files
{
    /// <summary>
    /// A Spine skeleton animation loaded by GamePlay.LoadSpine, played at a point. The Spine runtime
    /// here is a stand-in that draws nothing, so only its animation time runs.
    /// </summary>
    class SpineAnimation
    {
        readonly AnimationState state;
        public Vector2 position;
        public bool loop;

        public SpineAnimation(Vector2 position, string skeleton_name, int track_index, int animation_index, bool loop)
        {
            this.position = position;
            this.loop = loop;
            state = new AnimationState(GamePlay.Instance._skeletonData[skeleton_name]);
        }

        public void Update(GameTime gameTime)
        {
            state.Update((float)gameTime.ElapsedGameTime.TotalSeconds);
        }

        public void Update(float milliseconds)
        {
            state.Update(milliseconds / 1000f);
        }

        public void UpdatePosition(GameTime gameTime)
        {
            Update(gameTime);
        }

        public void UpdateForList(GameTime gameTime)
        {
            Update(gameTime);
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch, ScreenManager screenManager, Vector2 at)
        {
            position = at;
        }
    }
}
