/*
 * Runs the level screen's powers, its first-level help, the end of a level and its drawing.
 * GameStatus and ReArrangeMentDone share level_end_state: 0 while playing, 1 after a win, 2 after
 * a failure. A win goes from the win text to the moves bonus, where each move left becomes a
 * rocket, and then FinishLevel saves stars and returns to LevelPage. Power counts, coins, stars
 * and the open level live in MainPage statics and are saved through MainPage and
 * DatabaseHelperClass. Draw paints the board, the animation lists, the top bar, the power bar and
 * then whichever overlay the current state calls for.
 */
using System;
using System.Collections.Generic;
using DBHelper;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Shared;
using SpriteReader;
using Toy_Blast.Code_Files;

namespace Toy_Blast
{
    /// <summary>The level screen's powers, help, end of level and drawing.</summary>
    internal sealed partial class GamePlay
    {
        #region Powers
        /// <summary>The hammer clears the tapped cube; on anything else it does nothing and costs nothing.</summary>
        void CheckForUseHammer(int row, int col)
        {
            // When CheckIndex rejects the cell, only the wrong-piece sound plays: nothing is
            // blasted and no power is spent.
            if (!CheckIndex(row, col))
            {
                AudioManager.PlaySound("wrong_piece");
                return;
            }
            AudioManager.PlaySound("blast");
            // Touch is turned off before the blast so no second tap lands while the board changes;
            // in this file only UpdateHelpVariables turns it back on.
            canDetectTouch = false;
            BlastCell(row, col);
            // The count drops only while positive, so it never goes below zero; the new count is
            // then saved.
            if (MainPage._power_count[0] > 0)
            {
                MainPage._power_count[0]--;
                MainPage.UpdateDatabaseInfo(0, MainPage._power_count[0], 2, MainPage.TotalCoins);
            }
        }

        /// <summary>The reward of a free-power video: one use of a random power, saved.</summary>
        public void GiveFreePower()
        {
            is_free_power = false;
            // Next(Length) gives any index of _power_count with equal chance, so each power is
            // equally likely to be rewarded.
            int power = MainPage.ran.Next(MainPage._power_count.Length);
            MainPage._power_count[power]++;
            MainPage.UpdateDatabaseInfo(power, MainPage._power_count[power], 2, MainPage.TotalCoins);
        }

        public void IceCreationComplete()
        {
            isCreateIce = false;
        }

        public void All_Blast_Action()
        {
            is_all_blast = true;
        }
        #endregion

        #region Help
        /// <summary>Level 1's help: it asks for a group of one colour, and only that group is taken.</summary>
        void UpdateHelpVariables()
        {
            // The outer condition ends the scan once a colour is found, because the inner break
            // only leaves the row. The scan goes row by row and keeps the first cell whose group
            // has at least two cubes. If a colour is already set on entry, nothing is scanned, and
            // if no group exists the string stays empty.
            for (int i = 0; i < rows && help_block_value_string == ""; i++)
            {
                for (int j = 0; j < cols; j++)
                {
                    if (CheckIndex(i, j) && FindGroup(i, j).Count >= 2)
                    {
                        help_block_value_string = _matrix[i, j];
                        break;
                    }
                }
            }
            // Touch comes back whether or not a group was found.
            canDetectTouch = true;
        }

        /// <summary>Once the board has settled after the help's move, the next help step shows, or the help ends.</summary>
        void UpdateHelpAfterRearrange()
        {
            // Nothing happens while the help is off or its current step is still on screen.
            if (!isDrawHelp || _DrawHelp)
            {
                return;
            }
            if (helpTextNumber < max_help_number)
            {
                helpTextNumber++;
                _DrawHelp = true;
                // help_block_value_string is not cleared on this path, so the scan is skipped and
                // the next step keeps the colour already chosen.
                UpdateHelpVariables();
            }
            else
            {
                isDrawHelp = false;
                help_block_value_string = "";
            }
        }
        #endregion

        #region End of level
        bool IsBoardStill()
        {
            // The board counts as still only when nothing is blasting, falling, being collected or
            // swapping and both flags are clear.
            return !IsBlasting() && _list_of_new_created_blocks.Count == 0 && _listOfCollect.Count == 0 && _list_of_swap_elements.Count == 0 && !canSetMoveindexMatrix && !noMoreMatch;
        }

        /// <summary>Stars for a win: 3 with at least half the level's moves left, 2 with a quarter, else 1.</summary>
        public static int StarsFor(int movesLeft, int levelMoves)
        {
            // Multiplying avoids integer division. With 20 level moves, 10 left gives 20 >= 20 for
            // 3 stars, 5 left gives 5*4 = 20 for 2, and 4 left gives 16 for 1.
            if (movesLeft * 2 >= levelMoves)
            {
                return 3;
            }
            return movesLeft * 4 >= levelMoves ? 2 : 1;
        }

        /// <summary>
        /// The level is won when every goal is done and the board is still, and failed when the moves
        /// have run out. A win shows its text, then throws a bonus rocket for each move left.
        /// </summary>
        void GameStatus()
        {
            // No win or failure is judged while the goal banner is showing.
            if (isGoalScreen)
            {
                return;
            }
            if (level_end_state == 0)
            {
                // Waiting for a still board lets a final cascade complete goals before a failure
                // is judged.
                if (!IsBoardStill())
                {
                    return;
                }
                // TrueForAll is true on an empty list, so a level with no targets is won as soon
                // as the board is still.
                if (_list_of_target.TrueForAll(target => target.count == 0))
                {
                    level_end_state = 1;
                    win_stars = StarsFor(moves, level_moves);
                    canDetectTouch = false;
                    power_selected = -1;
                    is_cube_color_change = false;
                    isDrawHelp = false;
                    _DrawHelp = false;
                    show_you_win_text = true;
                    end_timer = 0;
                    AudioManager.PlaySound("win");
                }
                else if (moves == 0)
                {
                    // Failure is checked only after the win test, so goals finished on the last
                    // move still count as a win.
                    FailedGame();
                }
            }
            else if (show_you_win_text)
            {
                // end_timer counts calls to GameStatus, so the win text stays for 90 of them.
                if (++end_timer >= 90)
                {
                    show_you_win_text = false;
                    showMovesBonusText = true;
                    can_skip_level = true;
                    // With no moves left no rocket is thrown, so the bonus is over at once.
                    isRearrangementDone = moves == 0;
                }
            }
            else if (showMovesBonusText && moves > 0 && IsBoardStill())
            {
                // Up to five rockets a throw, each onto its own cube.
                isRearrangementDone = false;
                // Each rocket costs one move. With 7 moves left, the first throw sends 5 rockets
                // and leaves 2, and the next throw, once the board is still again, sends the last
                // 2.
                List<Point> cubes = CubeCells();
                for (int k = 0; k < 5 && moves > 0 && cubes.Count > 0; k++)
                {
                    int pick = MainPage.ran.Next(cubes.Count);
                    _listOfJumping.Add(new JumpingMatrixObjects(cubes[pick].X, cubes[pick].Y));
                    cubes.RemoveAt(pick);
                    moves--;
                }
            }
        }

        /// <summary>Ends the level once the moves bonus is over or skipped, or a failure was tapped away.</summary>
        void ReArrangeMentDone()
        {
            // A win ends either when canGoFurther is set or when the bonus is over:
            // isRearrangementDone set, no moves left and a still board.
            if (level_end_state == 1 && showMovesBonusText && (canGoFurther || (isRearrangementDone && moves == 0 && IsBoardStill())))
            {
                FinishLevel();
            }
            else if (level_end_state == 2 && canGoFurther)
            {
                // A failure only resets the state and returns to the map, so no stars or levels
                // are saved.
                level_end_state = 0;
                screenManager.setCurrentScreen(LevelPage.Instance, false, false);
            }
        }

        /// <summary>Moves run out with goals left: the failure shows until a tap returns to the map.</summary>
        public void FailedGame()
        {
            level_end_state = 2;
            canDetectTouch = false;
            power_selected = -1;
            is_cube_color_change = false;
            can_skip_level = true;
            // Clearing canGoFurther means a value set before the failure cannot dismiss it at
            // once.
            canGoFurther = false;
            AudioManager.PlaySound("fail");
        }

        /// <summary>
        /// Saves the stars when better than before and, from the highest open level, opens the next
        /// one (every 20th opens the toon chest), then goes back to the map, where the new stars fly.
        /// </summary>
        void FinishLevel()
        {
            level_end_state = 0;
            showMovesBonusText = false;
            can_skip_level = false;
            int level = levelNumber;
            // Levels are numbered from 1 and the star list from 0.
            int old_stars = MainPage.Instance.adventure_starList_[level - 1];
            int best = Math.Max(old_stars, win_stars);
            // This is judged before LevelNumber changes: only a win on the highest open level,
            // below the last valid level, opens the next one.
            LevelPage.isMaxOpenLevel = level == MainPage.LevelNumber && level < valid_levels.Length;
            MainPage.Instance.adventure_starList_[level - 1] = best;
            DatabaseHelperClass database = new DatabaseHelperClass();
            if (LevelPage.isMaxOpenLevel)
            {
                MainPage.LevelNumber++;
                // The new number is tested, so winning level 19 makes LevelNumber 20 and opens the
                // chest.
                if (MainPage.LevelNumber % 20 == 0)
                {
                    LevelPage.isToonChestOpen = true;
                    database.UpdatePowerInfo(1, 5, 1 + "", "");
                }
            }
            database.UpdateLevel(level, best);
            screenManager.setCurrentScreen(LevelPage.Instance, false, false);
            // Only the newly earned stars fly: an old 2 and a win of 3 give 1, and a replay that
            // is no better gives 0.
            LevelPage.Instance.InitializeStar(best - old_stars, level);
        }
        #endregion

        #region Draw
        /// <summary>Draws the piece's sprite centred on a point, scaled to the cell size times scale.</summary>
        public void DrawPiece(string piece, Vector2 centre, float scale)
        {
            SpriteFrame frame = _sprites[piece];
            // The scale divides by the source width, so the sprite spans imageWidth times scale
            // pixels whatever its size on the sheet. For example, with imageWidth 60, a 120-wide
            // frame and scale 1, the sprite is drawn at 0.5.
            spriteBatch.Draw(_animation_assets[0], centre, frame._source, Color.White, frame.angle, frame.center, scale * imageWidth / frame._source.Width, SpriteEffects.None, 0);
        }

        void DrawText(string text, Vector2 position, float scale, Color color)
        {
            spriteBatch.DrawString(gameFont, text, position, color, 0, Vector2(0, 0), scale, SpriteEffects.None, 0);
        }

        void DrawCentredText(string text, float y, float scale, Color color)
        {
            // '#' separates lines. Each line is centred on its own, and y moves down by the font's
            // line spacing times the scale.
            foreach (string line in text.Split('#'))
            {
                DrawText(line, Vector2((Device_Width - scale * gameFont.MeasureString(line).X) / 2, y), scale, color);
                y += gameFont.LineSpacing * scale;
            }
        }

        public override void Draw(GameTime gameTime)
        {
            spriteBatch.Draw(gameBackground, Rectangle(0, 0, Device_Width, Device_Height), gameBackgroundSource, Color.White);
            spriteBatch.Draw(screenManager.blank, _boardRectangle, Color.Black * 0.3f);
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < cols; j++)
                {
                    // An empty string marks an empty cell.
                    if (_matrix[i, j] != "")
                    {
                        // Special pieces follow scal_bomb_effect at 0.9 of it, while others draw
                        // at cell size.
                        DrawPiece(_matrix[i, j], CellCentre(i, j), IsSpecial(_matrix[i, j]) ? scal_bomb_effect * 0.9f : 1f);
                    }
                }
            }
            foreach (SwapElement element in _list_of_swap_elements)
            {
                // The swapping image's position is its top-left corner, so half a cell is added to
                // give the centre that DrawPiece expects.
                DrawPiece(element._image._imageName, element._image.getPosition() + Vector2(imageWidth / 2, imageHeight / 2), 1f);
            }
            // Later lists draw over earlier ones, so blasts, rotors and rockets appear above the
            // pieces.
            _list_of_new_created_blocks.ForEach(block => block.Draw(spriteBatch));
            _listOfMatchedBlock.ForEach(block => block.Draw(spriteBatch));
            _listOfRotor.ForEach(rotor => rotor.Draw(spriteBatch));
            _list_of_color_blast.ForEach(blast => blast.Draw(spriteBatch));
            _listOfJumping.ForEach(jumping => jumping.Draw(spriteBatch));
            // Top bar: moves left and the goals with their counts.
            spriteBatch.Draw(screenManager.blank, Rectangle(0, 0, Device_Width, 120), Color.Black * 0.4f);
            DrawText("Moves", Vector2(25, 30), 0.5f, Color.White);
            // The counter shows virtualMoves, not moves.
            DrawText(virtualMoves + "", Vector2(40, 60), 0.9f, Color.White);
            DrawText("Level " + levelNumber, Vector2(130, 30), 0.45f, Color.White);
            foreach (Target target in _list_of_target)
            {
                target.Draw(spriteBatch, target.position, 0.8f);
                DrawText(target.count == 0 ? "done" : target.count + "", target.position + Vector2(4, 42), 0.4f, Color.White);
            }
            _listOfCollect.ForEach(collect => collect.Draw(spriteBatch));
            DrawPowers();
            // Overlays come after the board and bars so they cover them.
            if (_DrawHelp)
            {
                DrawHelp();
            }
            if (isGoalScreen)
            {
                DrawGoalBanner();
            }
            // Only one end message shows, in the order win text, bonus text, failure screen.
            if (show_you_win_text)
            {
                DrawCentredText("You win!", moves_bonus_position.Y - 30, 1f, Color.Gold);
            }
            else if (showMovesBonusText)
            {
                DrawCentredText("Moves bonus!#Tap to skip", moves_bonus_position.Y - 30, 0.7f, Color.Gold);
            }
            else if (level_end_state == 2)
            {
                spriteBatch.Draw(screenManager.blank, Rectangle(0, 0, Device_Width, Device_Height), Color.Black * 0.6f);
                DrawCentredText("Level failed#Out of moves#Tap to return to the map", moves_bonus_position.Y - 60, 0.6f, Color.White);
            }
            base.Draw(gameTime);
        }

        /// <summary>The five power buttons with their counts and the free-power button, where TouchDetection hit-tests them.</summary>
        void DrawPowers()
        {
            Texture2D button = SpriteArray[18];
            Vector2 origin = Vector2(button.Width / 2, button.Height / 2);
            // Six buttons are drawn: 0 to 4 are powers and 5 is the free-power button. Centres
            // step 77 apart from 88, so button 5 sits at 473, plus x_shift.
            for (int l = 0; l <= 5; l++)
            {
                Vector2 centre = Vector2(88 + l * 77 + x_shift, 705 + y_shift);
                spriteBatch.Draw(button, centre, null, l == power_selected ? Color.Gold : Color.White, 0, origin, 0.6f, SpriteEffects.None, 0);
                if (l == 5)
                {
                    DrawText("Free", centre - Vector2(20, 10), 0.45f, Color.Black);
                    continue;
                }
                SpriteFrame frame = _sprites["power" + l];
                spriteBatch.Draw(_animation_assets[0], centre, frame._source, Color.White, frame.angle, frame.center, 0.4f, SpriteEffects.None, 0);
                // A '+' replaces the count once a power has none left.
                DrawText(MainPage._power_count[l] > 0 ? MainPage._power_count[l] + "" : "+", centre + Vector2(12, 8), 0.4f, Color.Black);
            }
            // The chosen power's description shows only while the colour picker is closed.
            if (power_selected != -1 && !is_cube_color_change)
            {
                DrawCentredText(_power_description[power_selected], 640, 0.45f, Color.White);
            }
            if (is_cube_color_change)
            {
                int count = block_indexes.Count;
                // Each swatch is 61 wide with 6 between, so four take 61*4 + 6*3 = 262, and on a
                // 480-wide screen the row starts at 109.
                int left = (Device_Width - (61 * count + 6 * (count - 1))) / 2;
                spriteBatch.Draw(screenManager.blank, Rectangle(0, 660, Device_Width, 90), Color.Black * 0.8f);
                for (int m = 0; m < count; m++)
                {
                    // The 67 step is one swatch plus its gap, and 30 moves from the swatch's left
                    // edge to about its centre.
                    DrawPiece("Move_Block" + block_indexes[m], Vector2(left + m * 67 + 30, 705), 1.1f);
                }
            }
        }

        void DrawHelp()
        {
            Texture2D box = SpriteArray[5];
            int width = (int)(box.Width * help_box_scale);
            spriteBatch.Draw(box, Rectangle(xHelp, yHelp, width, (int)(box.Height * help_box_scale)), Color.White);
            // The eleventh character of the piece name, read as a digit, indexes colour_names;
            // with no colour chosen the text has no colour word.
            string colour = help_block_value_string == "" ? "" : colour_names[help_block_value_string[10] - '0'];
            DrawCentredText("Tap a group of " + colour + "#cubes to blast them!", yHelp + 30, 0.45f, ColorUpdate(79, 47, 43, 255));
            // The 251 by 90 skip button is scaled like the box, centred across it and placed
            // text_area_box_height below its top.
            Rectangle skip = Rectangle(xHelp + (width - (int)(251f * help_box_scale)) / 2, yHelp + text_area_box_height, (int)(251f * help_box_scale), (int)(90f * help_box_scale));
            spriteBatch.Draw(SpriteArray[16], skip, Color.White);
            DrawCentredText("Skip", skip.Y + 20, 0.5f, Color.Black);
        }

        /// <summary>The goal banner: its centre follows _tweenObject's X (plus 110) and its scale _tweenObject's Y.</summary>
        void DrawGoalBanner()
        {
            float scale = _tweenObject.Location.Y;
            Vector2 centre = Vector2(_tweenObject.Location.X + 110, 400);
            // With origin (0.5, 0.5) the blank texture is centred on centre and stretched to the
            // screen width by 220, all times the tween scale.
            spriteBatch.Draw(screenManager.blank, centre, null, Color.Black * 0.75f, 0, Vector2(0.5f, 0.5f), new Vector2(Device_Width, 220) * scale, SpriteEffects.None, 0);
            string title = "Level " + levelNumber;
            DrawText(title, centre + Vector2(-gameFont.MeasureString(title).X * 0.35f, -90) * scale, 0.7f * scale, Color.White);
            for (int i = 0; i < _list_of_target.Count; i++)
            {
                // Icons sit 75 apart around the centre. With three targets, i = 0 lands at -1.5*75
                // + 12 = -100.5 and i = 2 at 49.5, before scaling.
                Vector2 icon = centre + Vector2((i - _list_of_target.Count / 2f) * 75 + 12, -30) * scale;
                _list_of_target[i].Draw(spriteBatch, icon, scale);
                DrawText(_list_of_target[i].count + "", icon + Vector2(10, 52) * scale, 0.45f * scale, Color.White);
            }
            string move_text = moves + " moves";
            // The banner shows moves, the level's count at this point, not virtualMoves.
            DrawText(move_text, centre + Vector2(-gameFont.MeasureString(move_text).X * 0.25f, 60) * scale, 0.5f * scale, Color.White);
        }
        #endregion
    }
}
