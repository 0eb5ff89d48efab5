using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Shared
{
    /// <summary>
    /// Coins flying from the middle of the screen to the coin counter. coinCount starts at the total
    /// before the reward and counts up as each coin lands, ending on the total.
    /// </summary>
    class CoinReward
    {
        static readonly Vector2 counter = new Vector2(330, 35);
        public List<Vector2> _coins = new List<Vector2>();
        public int coinCount;
        int total;
        int coinsPerSprite;

        public void Start(int coins, int totalCoins)
        {
            total = totalCoins;
            coinCount = totalCoins - coins;
            int sprites = MathHelper.Clamp(coins, 1, 10);
            coinsPerSprite = coins / sprites;
            _coins.Clear();
            for (int i = 0; i < sprites; i++)
            {
                // Each coin starts a little lower than the one before, so they land one after another.
                _coins.Add(new Vector2(240 + (i % 2) * 30 - 15, 400 + i * 40));
            }
        }

        public void Update()
        {
            for (int i = 0; i < _coins.Count; i++)
            {
                Vector2 way = counter - _coins[i];
                if (way.Length() <= 20)
                {
                    _coins.RemoveAt(i);
                    i--;
                    coinCount = _coins.Count == 0 ? total : coinCount + coinsPerSprite;
                }
                else
                {
                    _coins[i] += Vector2.Normalize(way) * 20;
                }
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            Texture2D coin = LevelPage.Instance.textCoin;
            foreach (Vector2 position in _coins)
            {
                spriteBatch.Draw(coin, position, null, Color.White, 0, new Vector2(coin.Width / 2, coin.Height / 2), 1f, SpriteEffects.None, 0);
            }
        }
    }
}
