/*
 * Shows a dimmed store overlay listing seven purchasable items and turns taps on them into
 * purchase requests. Update hit-tests each tap against the close button and then against one price
 * button per row, at the same spots where Draw paints them. The rows are 90 pixels apart, so
 * product_ids here and the ItemAmount and ItemPrice arrays in Draw must keep the same length and
 * order. The last row is hidden and cannot be tapped while AdManager.is_enable_ads is false. Draw
 * uses shop_font, which is only set in LoadContent.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using MonoGame.Extended.BitmapFonts;
using Shared;
using System;

namespace Toy_Blast.Code_Files
{
    class BuyCoinsScreen : GameScreen
    {
        BitmapFont shop_font;
        /// <summary>
        /// Indexed by row: a tap on row i buys product_ids[i].
        /// </summary>
        string[] product_ids = new string[] { "1000_coins", "2500_coins", "5500_coins_remove_ads" , "12000_coins_remove_ads", "25000_coins_remove_ads", "60000_coins_remove_ads","remove_ads"};

        public BuyCoinsScreen()
        {
            myGestureType = GestureType.Tap;
        }

        private static BuyCoinsScreen _instance;
        public static BuyCoinsScreen Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new BuyCoinsScreen();
                }

                return _instance;
            }
        }

        public override void ReInitialize()
        {
            base.ReInitialize();
        }

        public override void LoadContent()
        {
            shop_font = LoadAsset<BitmapFont>("shop");
            base.LoadContent();
        }

        public override void Update(GameTime gameTime)
        {
            while (TouchPanel.IsGestureAvailable)
            {
                gesture = TouchPanel.ReadGesture();

                if (gesture.GestureType == GestureType.Tap)
                {
                    // The close button's hit area is texture 18's size at (400, 23). This break
                    // leaves the while loop, so gestures still queued stay unread this frame.
                    if (screenManager.checkPoints(new Vector2(400, 23), LevelPage.Instance._textures[18].Width, LevelPage.Instance._textures[18].Height))
                    {
                        screenManager.swapScreen();
                        break;
                    }
                    for (int i = 0; i < product_ids.Length; i++)
                    {
                        // Row 3's price button, for example, is tested at y = 113 + 3 * 90 = 383.
                        // Only the first matching row is acted on.
                        if (screenManager.checkPoints(new Vector2(305, 113 + i * 90), LevelPage.Instance._textures[20].Width, LevelPage.Instance._textures[20].Height))
                        {
                            // The remove-ads row is not drawn while ads are disabled, so a tap on
                            // its empty slot buys nothing.
                            if (i == product_ids.Length - 1 && AdManager.is_enable_ads is false)
                            {
                                break;
                            }
                            screenManager._ads.PurchaseItemAsync(product_ids[i]);
                            break;
                        }
                    }
                }
            }

            base.Update(gameTime);
        }

        void ReturnFromStoreCallback(string productId, string receipt, bool iserror)
        {
        }

        public override void Draw(GameTime gameTime)
        {
            spriteBatch.Draw(screenManager.blank, new Rectangle(0, 0, Device_Width, Device_Height), Color.Black * 0.7f);
            spriteBatch.Draw(screenManager.blank, new Rectangle(0, 0, Device_Width, 100), Color.Black * 0.7f);
            spriteBatch.Draw(LevelPage.Instance._textures[11], new Vector2((Device_Width - LevelPage.Instance._textures[11].Width) / 2, +30), Color.White);

            spriteBatch.Draw(LevelPage.Instance._textures[18], new Vector2(400, 23), Color.White);

            // Display text only. The product bought for a row comes from product_ids, so these
            // must line up with it index for index.
            String[] ItemAmount = { "1000", "2500", "5500", "12000", "25000", "60000", "Remove Ads" };
            String[] ItemPrice = { "0.99", "1.99", "3.99", "7.99", "14.99", "29.99", "1.99" };

            for (int i = 0; i < ItemAmount.Length; i++)
            {

                // The last row uses background texture 21 and an amount x-base of 110 instead of
                // 125.
                if (i == ItemAmount.Length - 1)
                {
                    if (AdManager.is_enable_ads is false)
                    {
                        continue;
                    }
                    spriteBatch.Draw(LevelPage.Instance._textures[21], new Vector2((Device_Width - LevelPage.Instance._textures[21].Width) / 2, +105 + i * 90), Color.White);
                    spriteBatch.DrawString(gameFont, ItemAmount[i], new Vector2(110 + 0.5f * (100 - gameFont.MeasureString(ItemAmount[i]).X) / 2, 130 + i * 90), ColorUpdate(133, 88, 65, 255), 0, new Vector2(0, 0), 0.5f, SpriteEffects.None, 0);

                    spriteBatch.Draw(LevelPage.Instance._textures[20], new Vector2(305, 113 + i * 90), Color.White);
                    // Centres the price on the button using its width at 0.55 scale, and puts the
                    // "$" 23 pixels to its left. A 100-pixel button and a 60-pixel price give an
                    // offset of (100 - 33) / 2 = 33.5, so the price starts at x = 348.5.
                    spriteBatch.DrawString(shop_font, "$", new Vector2(292 + (LevelPage.Instance._textures[20].Width - 0.55f * shop_font.MeasureString(ItemPrice[i]).Width) / 2, 128 + i * 90), Color.White, 0, new Vector2(0, 0), 0.55f, SpriteEffects.None, 0);
                    spriteBatch.DrawString(shop_font, ItemPrice[i], new Vector2(315 + (LevelPage.Instance._textures[20].Width - 0.55f * shop_font.MeasureString(ItemPrice[i]).Width) / 2, 128 + i * 90), Color.White, 0, new Vector2(0, 0), 0.55f, SpriteEffects.None, 0);
                }
                else
                {
                    spriteBatch.Draw(LevelPage.Instance._textures[19], new Vector2((Device_Width - LevelPage.Instance._textures[19].Width) / 2, +105 + i * 90), Color.White);
                    // Rows 2 to 5, whose product ids end in "_remove_ads", get badge texture 22,
                    // but only while ads are enabled.
                    if (i > 1 && AdManager.is_enable_ads)
                    {
                        spriteBatch.Draw(LevelPage.Instance._textures[22], new Vector2(228, 117 + i * 90), Color.White);
                    }
                    // Text is measured at full size but drawn at half size. A 60-pixel label
                    // therefore starts at 125 + 0.5 * 40 / 2 = 135.
                    spriteBatch.DrawString(gameFont, ItemAmount[i], new Vector2(125 + 0.5f * (100 - gameFont.MeasureString(ItemAmount[i]).X) / 2, 130 + i * 90), ColorUpdate(133, 88, 65, 255), 0, new Vector2(0, 0), 0.5f, SpriteEffects.None, 0);

                    spriteBatch.Draw(LevelPage.Instance._textures[20], new Vector2(305, 113 + i * 90), Color.White);
                    spriteBatch.DrawString(shop_font, "$", new Vector2(292 + (LevelPage.Instance._textures[20].Width - 0.55f * shop_font.MeasureString(ItemPrice[i]).Width) / 2, 128 + i * 90), Color.White, 0, new Vector2(0, 0), 0.55f, SpriteEffects.None, 0);
                    spriteBatch.DrawString(shop_font, ItemPrice[i], new Vector2(315 + (LevelPage.Instance._textures[20].Width - 0.55f * shop_font.MeasureString(ItemPrice[i]).Width) / 2, 128 + i * 90), Color.White, 0, new Vector2(0, 0), 0.55f, SpriteEffects.None, 0);
                }
            }
            base.Draw(gameTime);
        }
    }
}
