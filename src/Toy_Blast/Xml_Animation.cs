/*
 * Plays a numbered frame sequence cut from a sprite sheet, either centred on a board cell or at a
 * given screen point. Each constructor turns a key string into a frame-name prefix, a sheet slot
 * in GamePlay.Instance._animation_assets, a first and last frame number, a per-frame wait, a scale
 * and a tint. Each frame is looked up in GamePlay._sprites under prefix + frame number. The owner
 * calls one Update variant per tick, then a Draw. Update(int) and UpdateForComplete remove the
 * object from a GamePlay list once it ends, Update() loops and reports each wrap, and
 * UpdateTillEnd holds the last frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Shared;
using Toy_Blast.Code_Files;

namespace Toy_Blast
{
    class Xml_Animation : StaticThing
    {
        /// <summary>
        /// Drawn at by Draw(SpriteBatch) only; the other Draw overloads take their own position.
        /// </summary>
        Vector2 position;
        string animation_name;
        /// <summary>
        /// Current frame number, appended to animation_name to form the sprite key.
        /// </summary>
        private int index;
        private int maxIndex;
        private int delay;
        /// <summary>
        /// A frame is held for maxdelay + 1 update calls. Presets that never set it, such as
        /// dungeon1_boom_ and lightning_0, keep this 3.
        /// </summary>
        private int maxdelay = 3;
        /// <summary>
        /// Slot in GamePlay.Instance._animation_assets holding the sheet the frames come from.
        /// </summary>
        private int sprite_index;
        private bool isComplete;
        public bool is_move_with_matrix;
        private float scale;
        /// <summary>
        /// When true, Update(int) removes the object on its first call and Draw(SpriteBatch) draws
        /// nothing. Only unmatched block keys in the first and third constructors set it.
        /// </summary>
        private bool can_remove;
        /// <summary>
        /// Frames run from start_index to maxIndex inclusive; looping and Reset go back here.
        /// </summary>
        private int start_index;
        /// <summary>
        /// Scales the frame centre's Y in Draw(SpriteBatch). With 1 the sprite turns about its own
        /// centre; with 0 the origin sits on the frame's top edge.
        /// </summary>
        private int ycenter;
        Color _color = Color.White;

        /// <summary>
        /// Builds an effect centred on cell (_row, _col). With is_animation_name the key picks a
        /// preset; otherwise only Move_Block1 to Move_Block6 are accepted.
        /// </summary>
        public Xml_Animation(int _row, int _col, string matrix_value, bool is_animation_name = false, bool move_with_matrix = false)
        {
            // Cell centre: with leftGap 20, imageWidth 80 and col 2, x = 20 + 160 + 40 = 220; y
            // uses the same formula.
            position = new Vector2(GamePlay.leftGap + _col * GamePlay.imageWidth + GamePlay.imageWidth / 2, GamePlay.upperGap + _row * GamePlay.imageHeight + GamePlay.imageHeight / 2);
            scale = 1f;
            is_move_with_matrix = move_with_matrix;
            ycenter = 1;
            if (is_animation_name)
            {
                animation_name = matrix_value;

                // A preset that omits a field keeps the value set before the switch: scale 1,
                // maxdelay 3, tint White, and 0 for sprite_index and start_index.
                switch (matrix_value)
                {
                    // Drawn at scale 0, so it has no visible size. When it ends under Update(int),
                    // that method calls GamePlay.Instance.All_Blast_Action.
                    case "citiexi_":
                        {
                            sprite_index = 6;
                            start_index = 1;
                            maxIndex = 20;
                            maxdelay = 1;
                            scale = 0;
                        }
                        break;
                    // Several presets swap in a different frame prefix. The end checks in
                    // Update(int) and UpdateForComplete compare against that new name, not the
                    // key.
                    case "smoke_break":
                        {
                            animation_name = "effects_magicBallBreak_";
                            sprite_index = 3;
                            start_index = 0;
                            maxIndex = 17;
                            // With maxdelay 0 the frame advances on every call, so frames 0 to 17
                            // finish on the 18th call.
                            maxdelay = 0;
                            scale = .5f;
                        }
                        break;
                    case "logo":
                        {
                            sprite_index = 0;
                            start_index = 1;
                            maxIndex = 12;
                            // Each frame is held for 39 calls, so one pass of frames 1 to 12 lasts
                            // 12 * 39 = 468 calls.
                            maxdelay = 38;
                            scale = .5f;
                        }
                        break;
                    case "star_anim":
                        {
                            sprite_index = 3;
                            start_index = 0;
                            maxIndex = 6;
                            maxdelay = 3;
                            scale = .5f;
                        }
                        break;
                    case "currentLevelMarker_0":
                        {
                            sprite_index = 3;
                            start_index = 0;
                            maxIndex = 9;
                            maxdelay = 1;
                            scale = 1f;
                        }
                        break;
                    case "effects_ladybugEffect_":
                        {
                            sprite_index = 3;
                            start_index = 0;
                            maxIndex = 6;
                            maxdelay = 3;
                            scale = .84f;
                        }
                        break;
                    case "gems_icedidle_":
                        {
                            sprite_index = 3;
                            start_index = 0;
                            maxIndex = 29;
                            maxdelay = 1;
                            scale = .84f;
                        }
                        break;
                    case "virus":
                        {
                            animation_name = "gems_virusGenerator_";
                            sprite_index = 3;
                            start_index = 0;
                            maxIndex = 12;
                            maxdelay = 0;
                            scale = .1f;
                        }
                        break;
                    case "ice_create":
                        {
                            animation_name = "gems_virus_";
                            sprite_index = 3;
                            start_index = 0;
                            maxIndex = 34;
                            maxdelay = 0;
                            scale = .1f;
                        }
                        break;
                    case "mutongzha_":
                        {
                            sprite_index = 5;
                            start_index = 1;
                            maxIndex = 30;
                            maxdelay = 0;
                            scale = 2.5f;
                        }
                        break;
                    case "dianhu_":
                        {
                            sprite_index = 5;
                            start_index = 0;
                            maxIndex = 29;
                            maxdelay = 0;
                        }
                        break;
                    // Runs with the default wait of 3 and scale 1.
                    case "dungeon1_boom_":
                        {
                            sprite_index = 1;
                            start_index = 1;
                            maxIndex = 6;
                        }
                        break;
                    case "dungeon1_circle_":
                        {
                            sprite_index = 1;
                            start_index = 1;
                            maxIndex = 8;
                            scale = 0.4f;
                            maxdelay = 1;
                        }
                        break;
                    case "dungeon1_shine_":
                        {
                            sprite_index = 0;
                            start_index = 1;
                            maxIndex = 5;
                            maxdelay = 1;
                        }
                        break;
                    case "lightning_0":
                        {
                            sprite_index = 1;
                            start_index = 1;
                            maxIndex = 8;
                        }
                        break;
                    // cross, big_bomb, move_big_bomb and move_bomb_small share the bomb_effect
                    // frames and differ only in scale.
                    case "cross":
                        {
                            sprite_index = 1;
                            start_index = 1;
                            maxIndex = 12;
                            maxdelay = 0;
                            animation_name = "bomb_effect";
                            scale = 2;
                        }
                        break;
                    case "big_bomb":
                        {
                            sprite_index = 1;
                            start_index = 1;
                            maxIndex = 12;
                            maxdelay = 0;
                            scale = 5;
                            animation_name = "bomb_effect";
                        }
                        break;
                    // Update(int) calls FailedGame when a bomb_effect at scale 4.5 ends. In this
                    // constructor only this preset produces that pair, so changing either value
                    // changes which effect ends the game.
                    case "move_big_bomb":
                        {
                            sprite_index = 1;
                            start_index = 1;
                            maxIndex = 12;
                            maxdelay = 0;
                            scale = 4.5f;
                            animation_name = "bomb_effect";
                        }
                        break;
                    case "move_bomb_small":
                        {
                            sprite_index = 1;
                            start_index = 1;
                            maxIndex = 12;
                            maxdelay = 0;
                            scale = 0.6f;
                            animation_name = "bomb_effect";
                        }
                        break;
                    case "rainbow":
                        {
                            sprite_index = 3;
                            start_index = 1;
                            maxIndex = 21;
                            maxdelay = 1;
                        }
                        break;
                    case "back":
                        {
                            sprite_index = 3;
                            start_index = 1;
                            maxIndex = 31;
                            maxdelay = 0;
                            scale = 0.5f;
                        }
                        break;
                    case "bubble":
                        {
                            sprite_index = 2;
                            start_index = 0;
                            maxIndex = 46;
                            maxdelay = 0;
                            _color = Color.White;
                            scale = 1f;
                        }
                        break;
                    case "color_blast_hover":
                        {
                            sprite_index = 2;
                            start_index = 0;
                            maxIndex = 14;
                            maxdelay = 1;
                            _color = Color.White;
                            scale = 1f;
                        }
                        break;
                    case "ba":
                        {
                            sprite_index = 0;
                            start_index = 1;
                            maxIndex = 25;
                            maxdelay = 0;
                            break;
                        }
                    // The three keys share one preset and keep their own key as the frame prefix.
                    case "c1_":
                    case "c2_":
                    case "c3_":
                        {
                            sprite_index = 0;
                            start_index = 1;
                            maxIndex = 13;
                            maxdelay = 0;
                            break;
                        }
                    case "ir":
                        {
                            sprite_index = 0;
                            start_index = 1;
                            maxIndex = 14;
                            maxdelay = 0;
                            break;
                        }
                    case "ll":
                        {
                            sprite_index = 0;
                            // Starts at frame 2 and loops back to frame 2.
                            start_index = 2;
                            maxIndex = 26;
                            maxdelay = 0;
                            break;
                        }
                    case "star_effect":
                        {
                            sprite_index = 5;
                            start_index = 1;
                            maxIndex = 21;
                            maxdelay = 5;
                            break;
                        }
                    case "top_star":
                        {
                            sprite_index = 5;
                            start_index = 1;
                            maxIndex = 11;
                            maxdelay = 1;
                            break;
                        }
                    case "placeholder":
                        {
                            sprite_index = 5;
                            start_index = 1;
                            maxIndex = 20;
                            maxdelay = 1;
                            // The only preset in this switch with a tint other than White.
                            _color = Color.Green;
                            break;
                        }
                    case "rainbow_new":
                        {
                            sprite_index = 5;
                            start_index = 1;
                            maxIndex = 12;
                            maxdelay = 1;
                            break;
                        }
                    case "acorn_explosion_":
                        {
                            animation_name = "zhenzi_";
                            sprite_index = 7;
                            start_index = 1;
                            maxIndex = 14;
                            maxdelay = 0;
                            scale = 0.5f;
                        }
                        break;
                    case "break_cage_animation_":
                        {
                            sprite_index = 4;
                            start_index = 0;
                            maxIndex = 35;
                            maxdelay = 0;
                            scale = 0.6f;
                        }
                        break;
                    case "iron_cage_explode_animation_":
                        {
                            animation_name = "gems_iced_";
                            sprite_index = 3;
                            start_index = 0;
                            maxIndex = 17;
                            maxdelay = 0;
                            scale = 0.7f;
                        }
                        break;
                    // An unknown key keeps itself as prefix with the range 0 to 0, so it shows the
                    // single frame named key + "0".
                    default:
                        {
                            break;
                        }
                }
            }
            else
            {
                // All six Move_Block keys get the same settings: Red1_Anim_ frames 1 to 40 at
                // scale 1.5, one frame per call.
                if (matrix_value == "Move_Block1")
                {
                    animation_name = "Red1_Anim_";
                    sprite_index = 6;
                    start_index = 1;
                    maxIndex = 40;
                    maxdelay = 0;
                    scale = 1.5f;
                }
                else if (matrix_value == "Move_Block2")
                {
                    animation_name = "Red1_Anim_";
                    sprite_index = 6;
                    start_index = 1;
                    maxIndex = 40;
                    maxdelay = 0;
                    scale = 1.5f;
                }
                else if (matrix_value == "Move_Block3")
                {
                    animation_name = "Red1_Anim_";
                    sprite_index = 6;
                    start_index = 1;
                    maxIndex = 40;
                    maxdelay = 0;
                    scale = 1.5f;
                }
                else if (matrix_value == "Move_Block4")
                {
                    animation_name = "Red1_Anim_";
                    sprite_index = 6;
                    start_index = 1;
                    maxIndex = 40;
                    maxdelay = 0;
                    scale = 1.5f;
                }
                else if (matrix_value == "Move_Block5")
                {
                    animation_name = "Red1_Anim_";
                    sprite_index = 6;
                    start_index = 1;
                    maxIndex = 40;
                    maxdelay = 0;
                    scale = 1.5f;
                }
                else if (matrix_value == "Move_Block6")
                {
                    animation_name = "Red1_Anim_";
                    sprite_index = 6;
                    start_index = 1;
                    maxIndex = 40;
                    maxdelay = 0;
                    scale = 1.5f;
                }
                else
                {
                    // Any other key is flagged for removal, with every other field left at its
                    // default.
                    can_remove = true;
                }
            }
            // The switch only sets start_index, so the counter is placed on the first frame here.
            index = start_index;
        }

        /// <summary>
        /// Builds a cell-centred effect tinted with color. Only smoke_break and remove apply the
        /// tint. Any other key keeps White, shows the single frame key + "0", and is never flagged
        /// for removal.
        /// </summary>
        public Xml_Animation(int _row, int _col, string matrix_value, Color color)
        {
            position = new Vector2(GamePlay.leftGap + _col * GamePlay.imageWidth + GamePlay.imageWidth / 2, GamePlay.upperGap + _row * GamePlay.imageHeight + GamePlay.imageHeight / 2);
            scale = 1f;
            is_move_with_matrix = false;
            ycenter = 1;
            animation_name = matrix_value;
            switch (matrix_value)
            {
                case "smoke_break":
                    {
                        animation_name = "effects_magicBallBreak_";
                        sprite_index = 3;
                        start_index = 0;
                        maxIndex = 17;
                        maxdelay = 0;
                        // Same frames and timing as the first constructor's smoke_break, but at
                        // 0.55 scale and tinted.
                        scale = .55f;
                        _color = color;
                    }
                    break;
                case "remove":
                    {
                        // The prefix ends in a digit, so the keys run from effects_removeEffect_00
                        // to effects_removeEffect_09.
                        animation_name = "effects_removeEffect_0";
                        sprite_index = 3;
                        start_index = 0;
                        maxIndex = 9;
                        maxdelay = 0;
                        scale = 1.4f;
                        _color = color;
                    }
                    break;
                default:
                    {
                        break;
                    }
            }
            index = start_index;
        }

        /// <summary>
        /// Builds an effect at a given point instead of a cell. ycenter is never set here and stays
        /// 0, so Draw(SpriteBatch) puts the origin at the frame's centre X on its top edge.
        /// </summary>
        public Xml_Animation(Vector2 _position, string matrix_value, bool is_animation_name = false)
        {
            position = _position;
            scale = 1f;

            // Several keys repeat the first constructor's names with different settings, for
            // example cross, bubble and c1_. The two switches are independent and must be edited
            // separately.
            if (is_animation_name)
            {
                animation_name = matrix_value;

                switch (matrix_value)
                {
                    case "dianhu_":
                        {
                            sprite_index = 5;
                            start_index = 0;
                            maxIndex = 29;
                            maxdelay = 0;
                        }
                        break;
                    case "dungeon1_boom_":
                        {
                            sprite_index = 1;
                            start_index = 1;
                            maxIndex = 6;
                        }
                        break;
                    case "dungeon1_circle_":
                        {
                            sprite_index = 1;
                            start_index = 1;
                            maxIndex = 8;
                            scale = 0.4f;
                            maxdelay = 1;
                        }
                        break;
                    case "dungeon1_shine_":
                        {
                            sprite_index = 0;
                            start_index = 1;
                            maxIndex = 5;
                            maxdelay = 1;
                        }
                        break;
                    case "cloningMachineRings_":
                        {
                            sprite_index = 3;
                            start_index = 0;
                            maxIndex = 11;
                            scale = 0.5f;
                            maxdelay = 1;
                        }
                        break;
                    case "lightning_0":
                        {
                            sprite_index = 1;
                            start_index = 1;
                            maxIndex = 8;
                        }
                        break;
                    case "cross":
                        {
                            sprite_index = 1;
                            // Eight frames, 23 to 30, of mutongzuhezha1_, instead of the
                            // bomb_effect burst the first constructor uses.
                            start_index = 23;
                            maxIndex = 30;
                            maxdelay = 1;
                            animation_name = "mutongzuhezha1_";
                        }
                        break;
                    case "rainbow":
                        {
                            sprite_index = 3;
                            start_index = 1;
                            maxIndex = 21;
                            maxdelay = 1;
                        }
                        break;
                    case "stack_board":
                        {
                            sprite_index = 1;
                            start_index = 1;
                            maxIndex = 12;
                            maxdelay = 0;
                            // A bomb_effect at scale 2, so its end does not reach the FailedGame
                            // branch in Update(int).
                            animation_name = "bomb_effect";
                            scale = 2f;
                        }
                        break;
                    case "back":
                        {
                            sprite_index = 3;
                            start_index = 1;
                            maxIndex = 31;
                            maxdelay = 0;
                            scale = 0.5f;
                        }
                        break;
                    case "bubble":
                        {
                            sprite_index = 2;
                            // With an empty prefix the sprite keys are just the numbers 10000 to
                            // 10047.
                            start_index = 10000;
                            maxIndex = 10047;
                            maxdelay = 0;
                            animation_name = "";
                            _color = Color.SkyBlue;
                            scale = 0.5f;
                        }
                        break;
                    case "ba":
                        {
                            sprite_index = 0;
                            start_index = 1;
                            maxIndex = 25;
                            maxdelay = 0;
                            break;
                        }
                    case "c1_":
                    case "c2_":
                    case "c3_":
                        {
                            sprite_index = 0;
                            start_index = 1;
                            maxIndex = 13;
                            maxdelay = 0;
                            // Drawn at 1.5 here, against the default 1 in the first constructor.
                            scale = 1.5f;
                            break;
                        }
                    case "ir":
                        {
                            sprite_index = 0;
                            start_index = 1;
                            maxIndex = 14;
                            maxdelay = 0;
                            break;
                        }
                    case "ll":
                        {
                            sprite_index = 0;
                            start_index = 2;
                            maxIndex = 26;
                            maxdelay = 0;
                            break;
                        }
                    case "star_effect":
                        {
                            sprite_index = 5;
                            start_index = 1;
                            maxIndex = 21;
                            maxdelay = 5;
                            break;
                        }
                    case "top_star":
                        {
                            sprite_index = 5;
                            start_index = 1;
                            maxIndex = 11;
                            maxdelay = 1;
                            break;
                        }
                    case "placeholder":
                        {
                            sprite_index = 5;
                            start_index = 1;
                            maxIndex = 20;
                            maxdelay = 1;
                            _color = Color.Green;
                            break;
                        }
                    case "rainbow_new":
                        {
                            sprite_index = 5;
                            start_index = 1;
                            maxIndex = 12;
                            maxdelay = 1;
                            break;
                        }
                    case "acorn_explosion_":
                        {
                            animation_name = "zhenzi_";
                            sprite_index = 7;
                            start_index = 1;
                            maxIndex = 14;
                            maxdelay = 0;
                            scale = 0.5f;
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
            }
            else
            {
                if (matrix_value == "Move_Block1")
                {
                    animation_name = "Red1_Anim_";
                    sprite_index = 6;
                    start_index = 1;
                    maxIndex = 40;
                    maxdelay = 0;
                    scale = 1.5f;
                }
                else if (matrix_value == "Move_Block2")
                {
                    animation_name = "Red1_Anim_";
                    sprite_index = 6;
                    start_index = 1;
                    maxIndex = 40;
                    maxdelay = 0;
                    scale = 1.5f;
                }
                else if (matrix_value == "Move_Block3")
                {
                    animation_name = "Red1_Anim_";
                    sprite_index = 6;
                    start_index = 1;
                    maxIndex = 40;
                    maxdelay = 0;
                    scale = 1.5f;
                }
                else if (matrix_value == "Move_Block4")
                {
                    animation_name = "Red1_Anim_";
                    sprite_index = 6;
                    start_index = 1;
                    maxIndex = 40;
                    maxdelay = 0;
                    scale = 1.5f;
                }
                else if (matrix_value == "Move_Block5")
                {
                    animation_name = "Red1_Anim_";
                    sprite_index = 6;
                    start_index = 1;
                    maxIndex = 40;
                    maxdelay = 0;
                    scale = 1.5f;
                }
                else if (matrix_value == "Move_Block6")
                {
                    animation_name = "Red1_Anim_";
                    sprite_index = 6;
                    start_index = 1;
                    maxIndex = 40;
                    maxdelay = 0;
                    scale = 1.5f;
                }
                else
                {
                    can_remove = true;
                }
            }
            index = start_index;
        }


        /// <summary>
        /// Advances one tick for an object held in GamePlay.Instance._xml_animations. remove must
        /// be its current position in that list, because removal is by position. A flagged object
        /// is removed at once. After the last frame, any remove other than -1 runs the
        /// name-specific end action and removes the object. -1 restarts from start_index, so the
        /// effect loops.
        /// </summary>
        public void Update(int remove)
        {
            if (can_remove)
            {
                GamePlay.Instance._xml_animations.RemoveAt(remove);
            }
            else
            {
                // With maxdelay 1 the frame changes on every second call, and each change resets
                // delay to 0.
                if(delay < maxdelay)
                {
                    delay++;
                }
                else
                {
                    delay = 0;
                    if(index < maxIndex)
                    {
                        index++;
                    }
                    else
                    {
                        if (remove != -1)
                        {
                            if (animation_name == "citiexi_")
                            {
                                GamePlay.Instance.All_Blast_Action();
                            }else if(animation_name == "bomb_effect" && scale == 4.5f)
                            {
                                GamePlay.Instance.FailedGame();
                            }
                            // The end action above runs before the object leaves the list.
                            GamePlay.Instance._xml_animations.RemoveAt(remove);
                        }
                        else
                        {
                            index = start_index;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loop-style tick that returns true once per pass, on the call after the last frame's
        /// wait. At that point it rewinds to start_index and sets scale to 0. Later
        /// Draw(SpriteBatch) calls then have no visible size, and Reset does not restore the scale.
        /// </summary>
        public bool Update()
        {
            if (delay < maxdelay)
            {
                delay++;
            }
            else
            {
                delay = 0;
                if (index < maxIndex)
                {
                    index++;
                }
                else
                {
                    index = start_index;
                    scale = 0f;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Plays once and holds the last frame. Each true result resets delay, so after the end it
        /// returns true only every (maxdelay + 1)th call; with maxdelay 1 the results go false,
        /// true, false, true.
        /// </summary>
        public bool UpdateTillEnd()
        {
            if (delay < maxdelay)
            {
                delay++;
            }
            else
            {
                delay = 0;
                if (index < maxIndex)
                {
                    index++;
                }
                else
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Scale and can_remove are left as they are.
        /// </summary>
        public void Reset()
        {
            delay = 0;
            index = start_index;
        }

        /// <summary>
        /// Draws the current frame at the stored position, scale and tint, turned by the frame's
        /// own angle. GamePlay._sprites needs an entry for animation_name + index for every frame
        /// in range.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            if(can_remove is false)
            {
                _image_name = animation_name + index;
                spriteBatch.Draw(GamePlay.Instance._animation_assets[sprite_index], position, GamePlay._sprites[_image_name]._source ,_color, GamePlay._sprites[_image_name].angle, new Vector2(GamePlay._sprites[_image_name].center.X, GamePlay._sprites[_image_name].center.Y * ycenter), scale, SpriteEffects.None, 0f);
                
            }
        }

        public void Draw(SpriteBatch spriteBatch, Vector2 extra_position)
        {
            if(can_remove is false)
            {

            }
        }
        /// <summary>
        /// These overloads ignore can_remove and the stored position and scale. The rotation
        /// argument is added to the frame's own angle.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, float rotation, Vector2 position, float scale)
        {
            _image_name = animation_name + index;
            spriteBatch.Draw(GamePlay.Instance._animation_assets[sprite_index], position, GamePlay._sprites[_image_name]._source, _color, GamePlay._sprites[_image_name].angle + rotation, GamePlay._sprites[_image_name].center, scale, SpriteEffects.None, 0f);
        }
        /// <summary>
        /// A Vector2 scale lets width and height stretch by different amounts.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, float rotation, Vector2 position, Vector2 scale)
        {
            _image_name = animation_name + index;
            spriteBatch.Draw(GamePlay.Instance._animation_assets[sprite_index], position, GamePlay._sprites[_image_name]._source, _color, GamePlay._sprites[_image_name].angle + rotation, GamePlay._sprites[_image_name].center, scale, SpriteEffects.None, 0f);
        }
        /// <summary>
        /// Uses the given origin instead of the frame's centre.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, float rotation, Vector2 position, float scale, Vector2 center)
        {
            _image_name = animation_name + index;
            spriteBatch.Draw(GamePlay.Instance._animation_assets[sprite_index], position, GamePlay._sprites[_image_name]._source, _color, GamePlay._sprites[_image_name].angle + rotation, center, scale, SpriteEffects.None, 0f);
        }

        /// <summary>
        /// Shared by every instance. Each Draw writes it before reading it, so it carries nothing
        /// between calls.
        /// </summary>
        static string _image_name = "";
        /// <summary>
        /// Same timing as Update(int), but for GamePlay.Instance._xml_animations_to_complete, where
        /// remove must be this object's position. There is no loop case and no can_remove check.
        /// When broke_egg2_0 ends it spawns a Chicken at its position: a Collect entry if
        /// ResourcesToCollect returns true, otherwise a SuperNova_Particle_Effect.
        /// </summary>
        internal void UpdateForComplete(int remove)
        {
            if (delay < maxdelay)
            {
                delay++;
            }
            else
            {
                delay = 0;
                if (index < maxIndex)
                {
                    index++;
                }
                else
                {
                    if(animation_name == "broke_egg2_0")
                    {
                        // This local shadows the frame counter field. It receives the value
                        // ResourcesToCollect outputs and passes it to Collect.
                        int index = -1;
                        if (GamePlay.Instance.ResourcesToCollect("Chicken", out index))
                        {
                            GamePlay.Instance._listOfCollect.Add(new Collect(position, index, 13, "Chicken", 1f, 0));
                        }
                        else
                        {
                            GamePlay.Instance._supernova_particle_effects.Add(new SuperNova_Particle_Effect("Chicken", position));
                        }
                    }

                    GamePlay.Instance._xml_animations_to_complete.RemoveAt(remove);
                }
            }
        }
    }
}
