using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Shared;

namespace Penguin_Rescue
{
    /// <summary>A burst of small stars flying out from a point and fading over half a second.</summary>
    class MonoParticleEffect
    {
        const float LifeTime = 0.5f;
        readonly Vector2 origin;
        readonly Vector2[] directions = new Vector2[8];
        float age;

        public MonoParticleEffect(string name, Vector2 position)
        {
            origin = position;
            for (int i = 0; i < directions.Length; i++)
            {
                float angle = MathHelper.TwoPi * i / directions.Length;
                directions[i] = new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
            }
        }

        /// <summary>Ages the burst by tick seconds; true once it has faded out.</summary>
        public bool Update(float tick)
        {
            age += tick;
            return age >= LifeTime;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            Texture2D star = LevelPage.star[0];
            float left = 1f - age / LifeTime;
            foreach (Vector2 direction in directions)
            {
                spriteBatch.Draw(star, origin + direction * age * 120f, null, Color.White * left, 0, new Vector2(star.Width / 2, star.Height / 2), 0.15f * left, SpriteEffects.None, 0);
            }
        }
    }
}
