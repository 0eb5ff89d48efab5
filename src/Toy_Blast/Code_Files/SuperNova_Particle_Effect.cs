using Microsoft.Xna.Framework;

namespace Toy_Blast.Code_Files
{
    /// <summary>A particle burst at a point that lasts one second, or keeps going under ContinuousUpdate.</summary>
    class SuperNova_Particle_Effect
    {
        const double LifeTime = 1.0;
        public string name;
        public Vector2 position;
        double age;

        public SuperNova_Particle_Effect(string name, Vector2 position)
        {
            this.name = name;
            this.position = position;
        }

        /// <summary>Keeps the burst going: it starts again each time it ends.</summary>
        public void ContinuousUpdate(GameTime gameTime)
        {
            age = (age + gameTime.ElapsedGameTime.TotalSeconds) % LifeTime;
        }

        /// <summary>remove is this burst's place in GamePlay's _supernova_particle_effects, which it leaves when it ends.</summary>
        public void Update(GameTime gameTime, int remove)
        {
            age += gameTime.ElapsedGameTime.TotalSeconds;
            if (age >= LifeTime)
            {
                GamePlay.Instance._supernova_particle_effects.RemoveAt(remove);
            }
        }
    }
}
