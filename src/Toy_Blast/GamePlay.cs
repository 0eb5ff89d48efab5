/*
 * Loads Spine skeletons and background images for the game screen, advances its running animations
 * and board effects each frame, lays out the board for landscape or portrait, and turns taps into
 * moves. Update drives a frame: it reads taps through TouchDetection, then either ticks the board
 * effect lists or, while the goal screen shows, runs the goal panel's tween, and then runs the
 * rearrangement and status checks. A board tap goes to GemsMatching or UpdateBlastCode. A tap on a
 * power button sets power_selected, and the next board tap passes it to Power_Action. Shared flags
 * such as canDetectTouch, isCreateIce, isCrystalChange and _DrawHelp decide which of these paths
 * run.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Shared;
using Spine;
using System;
using System.IO;
using Toy_Blast.Code_Files;

namespace Toy_Blast
{
	internal sealed partial class GamePlay : GameScreen
	{
		/// <summary>
		/// Builds a SkeletonData for one key and stores it in _skeletonData under that key, with
		/// the scale chosen per key and 1 for any key not listed. For example, "lihe2" reads
		/// lihe.atlas and lihe.json at 0.2, while "lihe" reads the same files at 0.3.
		/// </summary>
		private void LoadSpine(string _toy_name)
		{
			string file_name = _toy_name;
			float scale = 1f;
			if (_toy_name == "jiaose1")
			{
				scale = 0.68f;
			}
			else if (_toy_name == "mmc")
			{
				scale = 0.35f;
			}
			else if (_toy_name == "blue" || _toy_name == "yellow" || _toy_name == "red" || _toy_name == "green" || _toy_name == "orange" || _toy_name == "purple")
			{
				scale = 0.75f;
			}
			else if (_toy_name == "double_rubik_effect")
			{
				scale = 0.8f;
			}
			else if (_toy_name == "logo")
			{
				scale = 0.75f;
			}
			else if (_toy_name == "helperPersonageCat")
			{
				scale = 0.12f;
			}
			else if (_toy_name == "helperPersonageMonkey")
			{
				scale = 0.1f;
			}
			else if (_toy_name == "helperPersonagePenguin")
			{
				scale = 0.1f;
			}
			else if (_toy_name == "helperPersonageRabbit")
			{
				scale = 0.05f;
			}
			else if (_toy_name == "lihe")
			{
				scale = 0.3f;
			}
			else if (_toy_name == "lihe2")
			{
				scale = 0.2f;
				file_name = "lihe";
			}
			else if (_toy_name == "lion_ani2")
			{
				// Replace strips every '2' from the key, so "lion_ani2" reads the lion_ani files;
				// each key in this chain has only the one digit.
				file_name = _toy_name.Replace("2", "");
				scale = 0.78f;
			}
			else if (_toy_name == "rabbit_ani2")
			{
				file_name = _toy_name.Replace("2", "");
				scale = 0.7f;
			}
			else if (_toy_name == "panda_ani2")
			{
				file_name = _toy_name.Replace("2", "");
				scale = 0.77f;
			}
			else if (_toy_name == "soodal_ani2")
			{
				file_name = _toy_name.Replace("2", "");
				scale = 0.9f;
			}
			else if (_toy_name == "lion_ani3")
			{
				file_name = _toy_name.Replace("3", "");
				scale = 0.70199996f;
			}
			else if (_toy_name == "rabbit_ani3")
			{
				file_name = _toy_name.Replace("3", "");
				scale = 0.63f;
			}
			else if (_toy_name == "panda_ani3")
			{
				file_name = _toy_name.Replace("3", "");
				scale = 0.69299996f;
			}
			else if (_toy_name == "soodal_ani3")
			{
				file_name = _toy_name.Replace("3", "");
				scale = 0.80999994f;
			}
			else if (_toy_name == "js_6402")
			{
				scale = 0.8f;
				file_name = "js_640";
			}
			else if (_toy_name == "ui_tuto_hand")
			{
				scale = 1.5f;
			}
			// With an empty path, the atlas and JSON names are passed exactly as file_name plus
			// extension.
			string path = "";
			// Some keys share an asset: file_name holds the file name, while the key keeps _toy_name,
			// so the same atlas can be loaded at another scale.
			Atlas atlas = new Atlas(path + file_name + ".atlas", new XnaTextureLoader(Instance.screenManager.GraphicsDevice));
			SkeletonData skeletonData = new SkeletonJson(new Atlas[1]
			{
				atlas
			})
			{
				// The SkeletonJson Scale is applied while the JSON is read, so the stored data
				// already has this size and later code needs no extra scaling.
				Scale = scale
			}.ReadSkeletonData(path + file_name + ".json");
			_skeletonData.Add(_toy_name, skeletonData);
		}

		/// <summary>
		/// The using block disposes the asset stream once FromStream has decoded it; the returned
		/// texture stays alive and belongs to the caller.
		/// </summary>
		private Texture2D LoadImage(string path, Android.Content.Res.AssetManager _assets)
		{
			using (Stream stream = _assets.Open(path))
			{
				return Texture2D.FromStream(screenManager.GraphicsDevice, stream);
			}
		}

		private void UpdateBackground()
		{
			// Sixteen per-world level counts repeated four times; their running sum decides which
			// world a level falls in.
			int[] levels_per_world = new int[64]
			{
				25,
				30,
				14,
				22,
				23,
				24,
				24,
				24,
				18,
				18,
				13,
				20,
				12,
				24,
				11,
				23,
				25,
				30,
				14,
				22,
				23,
				24,
				24,
				24,
				18,
				18,
				13,
				20,
				12,
				24,
				11,
				23,
				25,
				30,
				14,
				22,
				23,
				24,
				24,
				24,
				18,
				18,
				13,
				20,
				12,
				24,
				11,
				23,
				25,
				30,
				14,
				22,
				23,
				24,
				24,
				24,
				18,
				18,
				13,
				20,
				12,
				24,
				11,
				23
			};
			int total = 0;
			for (int i = 0; i < levels_per_world.Length; i++)
			{
				// The check runs before adding entry i, so total is the sum of the first i
				// entries. For levelNumber 30: at i=1 total is 25, so no; at i=2 total is 55, so
				// Background_1.jpg is chosen. Levels 1 to 25 stop at i=1 and get Background_0.
				// Above 1277, which is the sum of the first 63 entries, no background is loaded.
				if (levelNumber <= total)
				{
					// The modulo cycles five background images across worlds.
					Load_BackGround("Background_" + (i - 1) % 5 + ".jpg");
					break;
				}
				total += levels_per_world[i];
			}
			// calculateLevel is the level number within the world, using a fixed block of 48
			// levels per world, not the counts in the table above.
			calculateLevel = levelNumber - (worldNumber - 1) * 48;
		}

		private void Load_BackGround(string path)
		{
			// Reads from the activity's asset manager; the stream is disposed after decoding.
			using (Stream stream = Activity1._instance.Assets.Open(path))
			{
				gameBackground = Texture2D.FromStream(screenManager.GraphicsDevice, stream);
			}
			// The source rectangle is fixed at 480 by 853 from the top-left, whatever the size of
			// the loaded image.
			gameBackgroundSource = Rectangle(0, 0, 480, 853);
		}

		/// <summary>
		/// Matches the signature of a Spine AnimationState complete callback; the body is empty, so
		/// any subscription to it does nothing.
		/// </summary>
		private void state_Complete(AnimationState state, int trackIndex, int loopCount)
		{
		}

		public override void UnloadContent()
		{
		}

		public override void Update(GameTime gameTime)
		{
			// Milliseconds is only the millisecond part of the elapsed TimeSpan (0 to 999), passed
			// to the Spine wrapper as an int.
			panda_game.Update(gameTime.ElapsedGameTime.Milliseconds);
			_color_effect.Update(-1);
			_gametime = gameTime;
			_butter_fly.Update();
			_ice_shine.Update();
			caterpillar.Update(gameTime);
			// The && means _ice_create is advanced only while isCreateIce is set; a true result
			// finishes the ice creation.
			if (isCreateIce && _ice_create.Update())
			{
				Instance.IceCreationComplete();
			}
			// Taps are handled before the board lists tick, so state that a tap changes is seen by
			// the updates in the same frame.
			TouchDetection();
			if (!isGoalScreen)
			{
				// The displayed move count steps down by one per frame toward moves instead of
				// jumping; it never rises here.
				if (virtualMoves > moves)
				{
					virtualMoves--;
				}
				// index cycles through 24 values, 0 to 23.
				if (index < 23)
				{
					index++;
				}
				else
				{
					index = 0;
				}
				// delay cycles 0, 1, 2, so the bomb pulse below changes only on every third frame.
				if (delay < 2)
				{
					delay++;
				}
				else
				{
					delay = 0;
					if (canGrow)
					{
						// Pulses between 1 and 1.2 in 0.08 steps. Going up: 1.08, 1.16, then 1.24
						// is not below 1.2, so it clamps to 1.2 and turns. Going down: 1.12, 1.04,
						// then 0.96 is not above 1, so it clamps to 1 and turns again.
						if (scal_bomb_effect + 0.08f < 1.2f)
						{
							scal_bomb_effect += 0.08f;
						}
						else
						{
							scal_bomb_effect = 1.2f;
							canGrow = false;
						}
					}
					else if (scal_bomb_effect - 0.08f > 1f)
					{
						scal_bomb_effect -= 0.08f;
					}
					else
					{
						scal_bomb_effect = 1f;
						canGrow = true;
					}
				}
				if (noMoreMatch)
				{
					for (int i = 0; i < _list_of_swap_elements.Count; i++)
					{
						// An element counts as settled when its image's getPosition() equals its
						// getScale(); only then is its cell written back.
						if (_list_of_swap_elements[i]._image.getPosition() == _list_of_swap_elements[i]._image.getScale())
						{
							// The pixel offset from the board edge is truncated to int and then
							// divided by the cell size. For example, with imageHeight 50 and Y
							// equal to upperGap+100, the row is 2.
							int row = (int)(_list_of_swap_elements[i]._image.getPosition().Y - upperGap) / imageHeight;
							int col = (int)(_list_of_swap_elements[i]._image.getPosition().X - leftGap) / imageWidth;
							_matrix[row, col] = _list_of_swap_elements[i]._image._imageName;
							_bombMovesMatrix[row, col] = _list_of_swap_elements[i].bomb_count;
							_list_of_swap_elements.RemoveAt(i);
							// Steps back after RemoveAt so that the element shifted into slot i is
							// not skipped.
							i--;
						}
					}
					// Touch comes back only after every swapped element has settled, and then the
					// board is checked again for available matches.
					if (_list_of_swap_elements.Count == 0)
					{
						noMoreMatch = false;
						canDetectTouch = true;
						is_Match_Available();
					}
				}
				for (int j = 0; j < listOfProjectileStone.Count; j++)
				{
					listOfProjectileStone[j].Update();
				}
				for (int k = 0; k < _listofSwapObjects.Count; k++)
				{
					if (_listofSwapObjects[k].Update())
					{
						_listofSwapObjects.RemoveAt(k);
						k--;
					}
					// Checked inside the loop, so Rearrange_finish runs only in a frame where the
					// list had entries and became empty. An empty list at the start of the frame
					// never reaches it.
					if (_listofSwapObjects.Count == 0 && !isCreateIce && !isCrystalChange)
					{
						Rearrange_finish();
						break;
					}
				}
				for (int l = 0; l < _listOfRotor.Count; l++)
				{
					if (_listOfRotor[l].Update(screenManager.tweenManager))
					{
						_listOfRotor.RemoveAt(l);
						l--;
						// A finished rotor or stack sets canSetMoveindexMatrix so that other code
						// can recompute the move index matrix.
						canSetMoveindexMatrix = true;
					}
				}
				for (int m = 0; m < _listOfStack.Count; m++)
				{
					_listOfStack[m].Update();
					if (_listOfStack[m].can_remove)
					{
						_listOfStack.RemoveAt(m);
						m--;
						canSetMoveindexMatrix = true;
					}
				}
				for (int n = 0; n < listOfMovingScore.Count; n++)
				{
					listOfMovingScore[n].Update();
				}
				for (int i = 0; i < _list_of_tick.Count; i++)
				{
					_list_of_tick[i].Update(i);
				}
				for (int i = 0; i < _listOfSpineAnimations.Count; i++)
				{
					_listOfSpineAnimations[i].UpdateForList(gameTime);
				}
				for (int i = 0; i < _list_Of_Merge_Power.Count; i++)
				{
					_list_Of_Merge_Power[i].Update(i);
				}
				for (int i = 0; i < _list_of_fixed_items.Count; i++)
				{
					_list_of_fixed_items[i].Update(i);
				}
				for (int i = 0; i < teddy_animations.Count; i++)
				{
					teddy_animations[i].Update(i);
				}
				for (int i = 0; i < _list_of_new_created_blocks.Count; i++)
				{
					_list_of_new_created_blocks[i].Update(i);
					// The Count is checked after each Update, so the reset of NewBlock._gap and
					// the matrix rearrangement happen in the pass where the list empties. After
					// that the loop condition ends the loop.
					if (_list_of_new_created_blocks.Count == 0)
					{
						for (int j = 0; j < NewBlock._gap.Length; j++)
						{
							NewBlock._gap[j] = 0;
						}
						ReArrangeMatrix(gameTime);
						isUpdateTween = false;
					}
				}
				for (int i = 0; i < items_to_shoot.Count; i++)
				{
					if (items_to_shoot[i].complete.is_finished)
					{
						// Tweens on a finished shot's _position are killed before the item is
						// dropped, and its target cell is marked in _Bubble_matrix.
						screenManager.tweenManager.killTarget(items_to_shoot[i]._position);
						_Bubble_matrix[items_to_shoot[i].row, items_to_shoot[i].col] = true;
						items_to_shoot.RemoveAt(i);
						i--;
					}
				}
				for (int i = 0; i < _listOfSpecialCreate.Count; i++)
				{
					_listOfSpecialCreate[i].Update(i);
				}
				for (int i = 0; i < _list_of_color_blast.Count; i++)
				{
					_list_of_color_blast[i].Update(i);
					if (_list_of_color_blast.Count == 0)
					{
						canSetMoveindexMatrix = true;
					}
				}
				for (int i = 0; i < _listOfCollect.Count; i++)
				{
					_listOfCollect[i].Update(i);
				}
				for (int i = 0; i < _list_of_target.Count; i++)
				{
					_list_of_target[i].Update();
				}
				for (int i = 0; i < _xml_animations.Count; i++)
				{
					_xml_animations[i].Update(i);
				}
				for (int i = 0; i < _xml_animations_to_complete.Count; i++)
				{
					_xml_animations_to_complete[i].UpdateForComplete(i);
				}
				for (int i = 0; i < _supernova_particle_effects.Count; i++)
				{
					_supernova_particle_effects[i].Update(gameTime, i);
				}
				// Matched blocks tick only while is_all_blast is set; the flag clears in the pass
				// where their list empties.
				if (is_all_blast)
				{
					for (int i = 0; i < _listOfMatchedBlock.Count; i++)
					{
						_listOfMatchedBlock[i].Update(i);
						if (_listOfMatchedBlock.Count == 0)
						{
							is_all_blast = false;
							canSetMoveindexMatrix = true;
						}
					}
				}
				MovementOfGems(gameTime);
				// rotation grows by 0.01 every frame without wrapping.
				rotation += 0.01f;
			}
			else
			{
				panda_game_goal.Update(gameTime.ElapsedGameTime.Milliseconds);
				if (!canMove)
				{
					// The comparisons with 130 and 800 are exact, so they rely on the tween ending
					// exactly on its target values.
					if (_tweenObject.Location.X == 130f)
					{
						// The goal panel waits 80 frames; a tap sets delayForGoal to 80 in
						// TouchDetection to cut the wait short.
						if (delayForGoal < 80)
						{
							delayForGoal++;
						}
						else
						{
							canMove = true;
							// Runs two tweens on _tweenObject in parallel for one second: type 0
							// moves to 800 with an elastic ease, and type 1 goes to 0.1 linearly.
							TweenEngine.Timeline.createParallel().beginParallel().push(TweenEngine.Tween.to(_tweenObject, 0, 1f).ease(TweenEngine.TweenEquations.easeInOutElastic).target(800f)).push(TweenEngine.Tween.to(_tweenObject, 1, 1f).ease(TweenEngine.TweenEquations.easeNone).target(0.1f))
								.end()
								.start(screenManager.tweenManager);
						}
					}
				}
				else if (_tweenObject.Location.X == 800f)
				{
					// Once the panel reaches 800, the goal screen closes. With help pending, the
					// help overlay starts; otherwise touch is enabled and canMove is reset for the
					// next goal screen.
					if (isDrawHelp)
					{
						screenManager.tweenManager.killTarget(_tweenObject);
						_DrawHelp = true;
						isGoalScreen = false;
						UpdateHelpVariables();
					}
					else
					{
						isGoalScreen = false;
						canMove = false;
						canDetectTouch = true;
						screenManager.tweenManager.killTarget(_tweenObject);
					}
				}
			}
			// These lists and the checks after them run whether or not the goal screen is showing.
			for (int i = 0; i < _listOfJumping.Count; i++)
			{
				_listOfJumping[i].Update();
				if (_listOfJumping.Count == 0)
				{
					// Both branches mark the rearrangement done; when canFinalTry is set,
					// canGoFurther is also cleared.
					if (canFinalTry)
					{
						isRearrangementDone = true;
						canGoFurther = false;
					}
					else
					{
						isRearrangementDone = true;
					}
				}
			}
			// The crystal change ends when the tween's X reaches exactly 1.
			if (isCrystalChange && _tweenObject.Location.X == 1f)
			{
				screenManager.tweenManager.killTarget(_crystal_star);
				screenManager.tweenManager.killTarget(_tweenObject);
				isCrystalChange = false;
				for (int i = 0; i < rows; i++)
				{
					for (int j = 0; j < cols; j++)
					{
						// Only cells with a pending crystal value overwrite _matrix; every cell of
						// _crystal_animation is reset to "".
						if (_crystal_animation[i, j] != "")
						{
							_matrix[i, j] = _crystal_animation[i, j];
						}
						_crystal_animation[i, j] = "";
					}
				}
				// Rearrange_finish runs here only when no ice creation, matrix update or swap
				// object is still pending, because those paths finish the rearrangement
				// themselves.
				if (!isCreateIce && _listOfMatrixUpdation.Count == 0 && _listofSwapObjects.Count == 0)
				{
					Rearrange_finish();
				}
			}
			ReArrangeMentDone();
			GameStatus();
			for (int i = 0; i < line_Bullets.Count; i++)
			{
				line_Bullets[i].Shooting(gameTime);
			}
			if (showMovesBonusText || show_you_win_text)
			{
				_bonus_time.Update(gameTime);
			}
			if (isDrawHelp)
			{
				_hand_spine.Update(gameTime.ElapsedGameTime.Milliseconds);
			}
			base.Update(gameTime);
		}

		public override void UpdateConfiguration()
		{
			// Landscape layout uses 45-pixel cells centred in an 800-wide area. For example, 9
			// columns give leftGap (800-405)/2 = 197. The board is centred vertically in 410
			// pixels below landscapeBoardTop.
			if (screenManager.screen_orientation == ScreenManager.Orientation.Landscape)
			{
				scale_for_orientation = 0.9f;
				imageWidth = 45;
				imageHeight = 45;
				leftGap = (800 - cols * imageWidth) / 2;
				upperGap = landscapeBoardTop + (410 - rows * imageHeight) / 2;
				bar_total_width = _assets[24].Width;
				moves_bonus_position = Vector2(190f, 110f);
				// Up to four targets sit in a 2 by 2 grid; the switch handles only indexes 0 to 3,
				// so any later targets keep their old positions.
				for (int i = 0; i < _list_of_target.Count; i++)
				{
					switch (i)
					{
					case 0:
						_list_of_target[i].position = Vector2(48f, 220f);
						break;
					case 1:
						_list_of_target[i].position = Vector2(107f, 220f);
						break;
					case 2:
						_list_of_target[i].position = Vector2(48f, 265f);
						break;
					case 3:
						_list_of_target[i].position = Vector2(107f, 265f);
						break;
					}
				}
				bar_start_x = 25f;
				// The star points are offset by bar_start_x, so they move with the progress bar.
				_star_xy[0] = new Point(41 + (int)bar_start_x, 456);
				_star_xy[1] = new Point(61 + (int)bar_start_x, 456);
				_star_xy[2] = new Point(101 + (int)bar_start_x, 456);
				JumpingMatrixObjects.shoot_position = Vector2(82f, 410f);
				isTopAddAvailable = false;
				isBottomAddAvailable = true;
				isServerAddAvailable = false;
				_power_description[0] = "Tap any item to#remove it!";
				_power_description[1] = "Tap any item to#remove all items#in that row!";
				_power_description[2] = "Tap any item to#remove all items#in that column!";
				_power_description[3] = "Tap any cube to#remove all the#same colored#cubes!";
				_power_description[4] = "Tap any cube to#change it's color!";
				// A new ice animation is built only when none is running, so a layout change does
				// not replace one mid-animation.
				if (!isCreateIce)
				{
					_ice_create = new Xml_Animation(0, 0, "ice_create", is_animation_name: true, move_with_matrix: false);
				}
				SetPets();
			}
			else
			{
				bar_total_width = _assets[24].Width;
				bar_start_x = 153f;
				imageWidth = 50;
				imageHeight = 50;
				// Portrait layout centres 50-pixel cells on the device size. For example, a width
				// of 480 with 9 columns gives leftGap 15.
				leftGap = (Device_Width - cols * imageWidth) / 2;
				upperGap = (Device_Height - imageHeight * rows) / 2;
				scale_for_orientation = 1.02f;
				JumpingMatrixObjects.shoot_position = Vector2(425f, 65f);
				_star_xy[0] = new Point(234, 124);
				_star_xy[1] = new Point(305, 126);
				_star_xy[2] = new Point(402, 130);
				moves_bonus_position = Vector2(Device_Width / 2, Device_Height / 2);
				// Targets are laid out in a row starting near the centre. For example, with
				// Device_Width 480 and four targets: 170 + (480-300)/2 = 260, plus 30 gives 290,
				// and at a spacing of 45 they sit at 290, 335, 380 and 425.
				float target_x = 170 + (Device_Width - 75 * _list_of_target.Count) / 2;
				float target_spacing = 50f;
				if (_list_of_target.Count == 4)
				{
					target_x += 30f;
					target_spacing = 45f;
				}
				else if (_list_of_target.Count == 3)
				{
					target_x += 12.5f;
				}
				else if (_list_of_target.Count == 1)
				{
					target_x -= 15f;
				}
				for (int i = 0; i < _list_of_target.Count; i++)
				{
					switch (i)
					{
					case 0:
						_list_of_target[i].position = Vector2(target_x + 0f * target_spacing, 60f);
						break;
					case 1:
						_list_of_target[i].position = Vector2(target_x + 1f * target_spacing, 60f);
						break;
					case 2:
						_list_of_target[i].position = Vector2(target_x + 2f * target_spacing, 60f);
						break;
					case 3:
						_list_of_target[i].position = Vector2(target_x + 3f * target_spacing, 60f);
						break;
					}
				}
				isTopAddAvailable = false;
				isBottomAddAvailable = true;
				isServerAddAvailable = false;
				_power_description[0] = "Tap any item to remove it!";
				_power_description[1] = "Tap any item to remove all#items in that row!";
				_power_description[2] = "Tap any item to remove all#items in that column!";
				_power_description[3] = "Tap any cube to remove all#the same colored cubes!";
				_power_description[4] = "Tap any cube to change#it's color!";
				if (!isCreateIce)
				{
					_ice_create = new Xml_Animation(0, 0, "ice_create", is_animation_name: true, move_with_matrix: false);
				}
				if (screenManager.isWindowsPhone)
				{
					// bottom_powers_down_shift is 0 when isWindowsPhone is true and 50 otherwise.
					bottom_powers_down_shift = 0f;
				}
				else
				{
					bottom_powers_down_shift = 50f;
				}
				SetPets();
			}
			_intersect_xy[0] = 240;
			_intersect_xy[1] = Device_Width;
			_intersect_xy[2] = Device_Height;
			// Built after both branches have set the gaps and cell size, so TouchDetection's board
			// hit test matches the current layout.
			_boardRectangle = Rectangle(leftGap, upperGap, imageWidth * cols, imageHeight * rows);
			// Child objects re-lay themselves out only after the board geometry above is final.
			for (int j = 0; j < _listOfBowling.Count; j++)
			{
				_listOfBowling[j].UpdateConfiguration();
			}
			for (int k = 0; k < _list_of_fixed_items.Count; k++)
			{
				_list_of_fixed_items[k].UpdateConfiguration();
			}
			for (int l = 0; l < _listOfStack.Count; l++)
			{
				_listOfStack[l].UpdateConfiguration();
			}
			base.UpdateConfiguration();
		}

		public void SetPets()
		{
		}

		private void TouchDetection()
		{
			// Drains every queued gesture this frame and skips anything but taps.
			while (TouchPanel.IsGestureAvailable)
			{
				gesture = TouchPanel.ReadGesture();
				if (gesture.GestureType != GestureType.Tap)
				{
					continue;
				}
				if (screenManager.isClickOnAdd())
				{
					// A tap on the ad area leaves the loop; gestures not yet read stay queued for
					// the next frame.
					break;
				}
				if (isGoalScreen && !canMove)
				{
					// Sets the wait counter to its limit, so the next Update starts the goal
					// panel's exit tween.
					delayForGoal = 80;
					return;
				}
				if (can_skip_level)
				{
					// Skipping a level zeroes the moves, sets canGoFurther and clears the pending
					// effect lists.
					moves = 0;
					canGoFurther = true;
					_listOfCollect.Clear();
					_listOfSpecialCreate.Clear();
					listOfMovingScore.Clear();
					_listOfJumping.Clear();
					_xml_animations.Clear();
					_listOfCollect.Clear();
					_supernova_particle_effects.Clear();
					return;
				}
				if (isDrawHelp)
				{
					int width = (int)(SpriteArray[5].Width * help_box_scale);
					// The close button is centred under the help box at a base size of 251 by 90,
					// scaled by help_box_scale. For example, with scale 1 and a box 351 wide, it
					// starts at xHelp+50.
					if (screenManager.checkPoints(Rectangle(xHelp + (width - (int)(251f * help_box_scale)) / 2, yHelp + text_area_box_height, (int)(251f * help_box_scale), (int)(90f * help_box_scale))))
					{
						_DrawHelp = false;
						isDrawHelp = false;
						continue_screen = false;
						canDetectTouch = true;
						power_selected = -1;
						help_block_value = -1;
						help_block_value_string = "";
						return;
					}
				}
				if (continue_screen)
				{
					break;
				}
				// Board taps count only with no power selected, no crystal or ice animation
				// running and touch enabled.
				if (power_selected == -1 && !isCrystalChange && !isCreateIce && canDetectTouch && screenManager.checkPoints(_boardRectangle))
				{
					for (int i = 0; i < rows; i++)
					{
						for (int j = 0; j < cols; j++)
						{
							if (screenManager.checkPoints(Rectangle(leftGap + j * imageWidth, upperGap + i * imageHeight, imageWidth, imageHeight)))
							{
								previousRow = i;
								previousCol = j;
								// This break leaves only the column loop; the row loop keeps
								// scanning. If no cell is hit, previousRow and previousCol keep
								// their earlier values.
								break;
							}
						}
					}
					if (_DrawHelp)
					{
						if (helpTextNumber == 7)
						{
							// In help step 7, the tap must match help_block_value_string and fall
							// in rows 2 to 4, columns 3 to 5. Anything else ends gesture handling
							// for this frame.
							if (_matrix[previousRow, previousCol] != help_block_value_string || (previousRow != 4 || previousCol != 3) && (previousRow != 4 || previousCol != 4) && (previousRow != 4 || previousCol != 5) && (previousRow != 3 || previousCol != 3) && (previousRow != 3 || previousCol != 4) && (previousRow != 3 || previousCol != 5) && (previousRow != 2 || previousCol != 3) && (previousRow != 2 || previousCol != 4) && (previousRow != 2 || previousCol != 5))
							{
								break;
							}
							_DrawHelp = false;
						}
						else if (helpTextNumber == 35 || helpTextNumber == 36)
						{
							// Help steps 35 and 36 accept only cell (1,3); step 9 accepts any cell
							// whose name contains "Blast".
							if (previousRow != 1 || previousCol != 3)
							{
								break;
							}
							_DrawHelp = false;
						}
						else if (helpTextNumber == 9)
						{
							if (!_matrix[previousRow, previousCol].Contains("Blast"))
							{
								break;
							}
							_DrawHelp = false;
						}
						else
						{
							if (_matrix[previousRow, previousCol] != help_block_value_string)
							{
								break;
							}
							_DrawHelp = false;
						}
					}
					// Tried in this order: a cell that CheckIndex accepts is matched as "Block", a
					// "Move_Cat" cell is matched under its own name, and a "Blast" cell whose name
					// starts with 'M' is fired directly.
					if (CheckIndex(previousRow, previousCol))
					{
						GemsMatching(previousRow, previousCol, "Block");
					}
					else if (_matrix[previousRow, previousCol].Contains("Move_Cat"))
					{
						GemsMatching(previousRow, previousCol, _matrix[previousRow, previousCol]);
					}
					else if (_matrix[previousRow, previousCol].Contains("Blast") && _matrix[previousRow, previousCol][0] == 'M')
					{
						AudioManager.PlaySound("power_select");
						canDetectTouch = false;
						isIceDeleted = false;
						// A blast uses up a move only when one is left, and
						// counter_for_generate_toys stops at max_counter_for_toys.
						if (moves > 0)
						{
							moves--;
							if (counter_for_generate_toys < max_counter_for_toys)
							{
								counter_for_generate_toys++;
							}
						}
						UpdateBlastCode(previousRow, previousCol);
					}
					else
					{
						AudioManager.PlaySound("wrong_piece");
					}
				}
				else
				{
					if (!canDetectTouch)
					{
						// With touch disabled, this tap is dropped and the loop reads the next
						// gesture.
						continue;
					}
					// Buttons are hit-tested at 60% of SpriteArray[18]'s size; the free-power
					// button is centred at (473, 705) plus the shifts.
					int width = (int)(SpriteArray[18].Width * 0.6f);
					int height = (int)(SpriteArray[18].Height * 0.6f);
					if (screenManager.checkPoints(Vector2(473 - width / 2 + x_shift, 705 - height / 2 + y_shift), width, height))
					{
						ScreenManager.free_coins = true;
						is_free_power = true;
						screenManager.ShowRewardedVideo();
						return;
					}
					if (power_selected == -1)
					{
						if (screenManager.screen_orientation == ScreenManager.Orientation.Landscape)
						{
							// Five power buttons, 77 pixels apart: a column at x 705 in landscape,
							// and a row at y 705 in portrait. For example, button 2 in portrait is
							// centred at x 242 plus x_shift.
							for (int k = 0; k < 5; k++)
							{
								if (!screenManager.checkPoints(Vector2(705 - width / 2, 88 + k * 77 - height / 2 + x_shift), width, height))
								{
									continue;
								}
								if (_DrawHelp)
								{
									// During help, only the button at help_block_value is
									// accepted, and accepting it moves help on to the next step up
									// to max_help_number.
									if (k != help_block_value)
									{
										break;
									}
									power_selected = k;
									help_block_value = -1;
									if (helpTextNumber < max_help_number)
									{
										helpTextNumber++;
										_DrawHelp = true;
										UpdateHelpAfterRearrange();
									}
								}
								else if (is_power_active[k])
								{
									// A power whose count is zero opens PowerAddScreen with that
									// power preselected instead of selecting it.
									if (MainPage._power_count[k] > 0)
									{
										power_selected = k;
									}
									else
									{
										PowerAddScreen.Instance._selected_power = k;
										screenManager.setCurrentScreen(PowerAddScreen.Instance, true, false);
									}
								}
								break;
							}
						}
						else
						{
							for (int l = 0; l < 5; l++)
							{
								if (!screenManager.checkPoints(Vector2(88 + l * 77 - width / 2 + x_shift, 705 - height / 2 + y_shift), width, height))
								{
									continue;
								}
								if (_DrawHelp)
								{
									if (l != help_block_value)
									{
										break;
									}
									AudioManager.PlaySound("power_select");
									power_selected = l;
									help_block_value = -1;
									if (helpTextNumber < max_help_number)
									{
										helpTextNumber++;
										_DrawHelp = true;
										UpdateHelpAfterRearrange();
									}
								}
								else if (is_power_active[l])
								{
									if (MainPage._power_count[l] > 0)
									{
										AudioManager.PlaySound("power_select");
										power_selected = l;
									}
									else
									{
										PowerAddScreen.Instance._selected_power = l;
										screenManager.setCurrentScreen(PowerAddScreen.Instance, true, false);
									}
								}
								break;
							}
						}
						// With no power selected, a tap off the board never reaches the
						// power-on-board code below.
						return;
					}
					else if (is_cube_color_change)
					{
						int count = block_indexes.Count;
						// Colour swatches are 61 wide with 6-pixel gaps, centred, at y 672. For
						// example, four swatches need 262 pixels; on a 480-wide device they start
						// at x 109, 176, 243 and 310.
						int start_x = (Device_Width - (61 * count + 6 * (count - 1))) / 2;
						for (int m = 0; m < count; m++)
						{
							if (!screenManager.checkPoints(Rectangle(start_x + m * 67, 672, 61, 66)))
							{
								continue;
							}
							string piece = _matrix[color_cube_row, color_cube_col];
							string colour = piece[piece.Length - 1] + "";
							AudioManager.PlaySound("ring");
							// Replace removes every occurrence of the cell's last character from
							// the name, and then the chosen block index is appended. For example,
							// "Move_Block3" becomes "Move_Block" plus the new index.
							_matrix[color_cube_row, color_cube_col] = piece.Replace(colour, "") + block_indexes[m];
							power_selected = -1;
							is_cube_color_change = false;
							_power_description[4] = "Tap any cube to change#it's color!";
							// The colour-change power is paid for here, when a swatch is chosen,
							// not when the cube is tapped; the count never drops below zero.
							if (MainPage._power_count[4] > 0)
							{
								MainPage._power_count[4]--;
								MainPage.UpdateDatabaseInfo(4, MainPage._power_count[4], 2, MainPage.TotalCoins);
							}
							is_Match_Available();
							break;
						}
						continue;
					}
					for (int i = 0; i < rows; i++)
					{
						for (int j = 0; j < cols; j++)
						{
							if (!screenManager.checkPoints(Rectangle(leftGap + j * imageWidth, upperGap + i * imageHeight, imageWidth, imageHeight)))
							{
								continue;
							}
							// During help, each power fires only on its scripted cell: row 4 for
							// power 1, (3,4) for power 3 and (4,4) for the others.
							if (_DrawHelp)
							{
								if (power_selected == 0 && i == 4 && j == 4)
								{
									_DrawHelp = false;
									Power_Action(i, j);
								}
								else if (power_selected == 1 && i == 4)
								{
									_DrawHelp = false;
									Power_Action(i, j);
								}
								else if (power_selected == 2 && i == 4 && j == 4)
								{
									_DrawHelp = false;
									Power_Action(i, j);
								}
								else if (power_selected == 3 && i == 3 && j == 4)
								{
									_DrawHelp = false;
									Power_Action(i, j);
								}
								else if (power_selected == 4 && i == 4 && j == 4)
								{
									_DrawHelp = false;
									Power_Action(i, j);
								}
							}
							else
							{
								Power_Action(i, j);
							}
							break;
						}
					}
					// The selection clears after a board tap unless help is active or power 4 is
					// still waiting for a colour to be picked.
					if (!_DrawHelp && !is_cube_color_change)
					{
						power_selected = -1;
					}
					break;
				}
			}
		}

		private void Print_Border()
		{
			string border = "";
			for (int i = 0; i < rows; i++)
			{
				for (int j = 0; j < cols; j++)
				{
					if (borderMatrix_above[i, j] != "None")
					{
						border = border + i + "," + j + "," + borderMatrix_above[i, j] + "#";
					}
				}
			}
		}

		private void Power_Action(int i, int j)
		{
			switch (power_selected)
			{
			case 0:
				CheckForUseHammer(i, j);
				break;
			case 1:
				AudioManager.PlaySound("rocket");
				canDetectTouch = false;
				is_rocket_tool = true;
				// is_rocket_tool is set only for the duration of the blast call, so only code
				// reached from inside it sees true.
				HorizontalGemRowBlast(i, 0, _is_left: false, _is_right: true, _check_bubble: true, 15, _store_empty_cell: false, _is_distance_fixed: false);
				is_rocket_tool = false;
				if (MainPage._power_count[1] > 0)
				{
					MainPage._power_count[1]--;
					// The decremented count is saved together with the current coin total; a count
					// already at zero is not saved again.
					MainPage.UpdateDatabaseInfo(1, MainPage._power_count[1], 2, MainPage.TotalCoins);
				}
				break;
			case 2:
				AudioManager.PlaySound("rocket");
				canDetectTouch = false;
				is_rocket_tool = true;
				// The column blast starts at index rows, one past the last row, and runs upward
				// through column j.
				VerticalGemColumnBlast(rows, j, _is_down: false, _is_up: true, _check_bubble: true, 15, _store_empty_cell: false, _is_distance_fixed: false);
				is_rocket_tool = false;
				if (MainPage._power_count[2] > 0)
				{
					MainPage._power_count[2]--;
					MainPage.UpdateDatabaseInfo(2, MainPage._power_count[2], 2, MainPage.TotalCoins);
				}
				break;
			case 3:
				if (_matrix[i, j].Contains("Move_Block"))
				{
					canDetectTouch = false;
					if (screenManager.screen_orientation == ScreenManager.Orientation.Landscape)
					{
						// The colour blast starts from the power button's position, using the same
						// formula as the button layout. The colour it clears is the last character
						// of the tapped cube's name.
						_list_of_color_blast.Add(new Color_Blast(Vector2(705f, 88 + power_selected * 77), i, j, _matrix[i, j][_matrix[i, j].Length - 1] + "", 0f, _is_power: false));
					}
					else
					{
						_list_of_color_blast.Add(new Color_Blast(Vector2(88 + power_selected * 77 + x_shift, 705f + y_shift), i, j, _matrix[i, j][_matrix[i, j].Length - 1] + "", 0f, _is_power: false));
					}
					if (MainPage._power_count[3] > 0)
					{
						MainPage._power_count[3]--;
						MainPage.UpdateDatabaseInfo(3, MainPage._power_count[3], 2, MainPage.TotalCoins);
					}
				}
				else
				{
					AudioManager.PlaySound("wrong_piece");
				}
				break;
			case 4:
				if (_matrix[i, j].Contains("Move_Block"))
				{
					// Only records the cube and switches TouchDetection to colour-swatch mode; the
					// power is charged when a swatch is tapped.
					color_cube_row = i;
					color_cube_col = j;
					is_cube_color_change = true;
				}
				else
				{
					AudioManager.PlaySound("wrong_piece");
				}
				break;
			}
		}
	}
}
