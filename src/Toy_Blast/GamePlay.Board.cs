/*
 * Holds the level screen's board as a grid of piece names, together with the rules that change it.
 * LevelMatrix.Level sets rows, cols, moves, colours and goals and calls FillBoard; ReInitialize
 * then resets the turn flags, clears leftover effects and drops in the boosters picked on the map.
 * A tapped cell goes through GemsMatching, whose group is emptied by BlastCell, and specials fire
 * through UpdateBlastCode as Rotor, bomb or Color_Blast effects kept in the shared lists. Once
 * those lists are empty, MovementOfGems turns holes into falling NewBlocks. Rearrange_finish then
 * gives touch back and, through is_Match_Available, shuffles a board with no move left;
 * canDetectTouch and canSetMoveindexMatrix gate these steps between frames.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DBHelper;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Shared;
using Spine;
using SpriteReader;
using Toy_Blast.Code_Files;
using TweenAccesors;
using TweenEngine;

namespace Toy_Blast
{
    /// <summary>
    /// The level screen's state, loading, board rules and drawing. Board cells hold "" (empty), a
    /// cube "Move_Block1" to "Move_Block6" (the last character is its colour) or a special, whose
    /// name starts with M and holds "Blast": a rocket across or down, a bomb, or a colour special.
    /// </summary>
    internal sealed partial class GamePlay
    {
        /// <summary>
        /// Every special's name starts with M and contains Blast, which is what IsSpecial tests;
        /// cube names contain no Blast, and none of these names contain Move_Block, so CheckIndex
        /// rejects them.
        /// </summary>
        const string RowRocket = "Move_Row_Blast";
        const string ColumnRocket = "Move_Col_Blast";
        const string Bomb = "Move_Bomb_Blast";
        const string ColorSpecial = "Move_Color_Blast";
        /// <summary>
        /// The index is the colour digit, with 0 left empty so colour n reads colour_names[n].
        /// </summary>
        static readonly string[] colour_names = { "", "red", "blue", "green", "yellow", "purple", "orange" };

        private static GamePlay gamePlay;
        public static GamePlay Instance
        {
            get
            {
                if (gamePlay == null)
                {
                    gamePlay = new GamePlay();
                }
                return gamePlay;
            }
        }

        #region Fields
        /// <summary>
        /// Static and keyed by frame name, so other screens such as the power shop read the same
        /// frames.
        /// </summary>
        public static Dictionary<string, SpriteFrame> _sprites = new Dictionary<string, SpriteFrame>();
        public Dictionary<string, SkeletonData> _skeletonData = new Dictionary<string, SkeletonData>();
        /// <summary>
        /// Slots are addressed by fixed indexes; LoadGameFiles fills only the named ones, and the
        /// rest stay null.
        /// </summary>
        public Texture2D[] SpriteArray = new Texture2D[38];
        public Texture2D[] _assets = new Texture2D[25];
        public Texture2D[] _animation_assets = new Texture2D[8];
        Texture2D gameBackground;
        Rectangle gameBackgroundSource;
        /// <summary>
        /// The map level being played, kept static; ReInitialize derives the world from it at 48
        /// levels a world.
        /// </summary>
        public static int levelNumber;
        int worldNumber;
        int calculateLevel;
        /// <summary>
        /// Cell geometry is static so that NewBlock and Rotor can convert between cells and screen
        /// positions without an instance.
        /// </summary>
        public static int leftGap;
        public static int upperGap;
        public static int imageWidth = 50;
        public static int imageHeight = 50;
        public int rows;
        public int cols;
        public int moves;
        /// <summary>The moves the level starts with.</summary>
        public int level_moves;
        int virtualMoves;
        /// <summary>
        /// Indexed [row, col] and sized rows by cols by FillBoard; it stays empty until a level is
        /// loaded.
        /// </summary>
        public string[,] _matrix = new string[0, 0];
        int[,] _bombMovesMatrix;
        bool[,] _Bubble_matrix;
        string[,] _crystal_animation;
        string[,] borderMatrix_above;
        /// <summary>The cube colours in play.</summary>
        public List<int> block_indexes = new List<int>();
        public List<Target> _list_of_target = new List<Target>();
        /// <summary>Map level n plays LevelMatrix level valid_levels[n - 1].</summary>
        public int[] valid_levels = new int[1140];
        public int retry_count;
        public bool[] is_power_active = { true, true, true, true, true };
        public SpineAnimation _video_ad;
        SpineAnimation panda_game;
        SpineAnimation panda_game_goal;
        SpineAnimation caterpillar;
        SpineAnimation _bonus_time;
        SpineAnimation _hand_spine;
        Xml_Animation _color_effect;
        Xml_Animation _butter_fly;
        Xml_Animation _ice_shine;
        Xml_Animation _ice_create;
        GameTime _gametime;
        bool isCreateIce;
        bool isCrystalChange;
        TweenObject _crystal_star = new TweenObject();
        TweenObject _tweenObject = new TweenObject();
        bool isGoalScreen;
        bool canMove;
        int delayForGoal;
        int index;
        int delay;
        bool canGrow;
        float scal_bomb_effect = 1f;
        float rotation;
        bool noMoreMatch;
        public bool canDetectTouch;
        bool canSetMoveindexMatrix;
        bool isUpdateTween;
        bool is_all_blast;
        bool isDrawHelp;
        bool _DrawHelp;
        bool canFinalTry;
        bool isRearrangementDone;
        bool canGoFurther;
        bool showMovesBonusText;
        bool show_you_win_text;
        bool can_skip_level;
        bool continue_screen;
        bool isIceDeleted;
        public bool is_free_power;
        bool is_cube_color_change;
        bool is_rocket_tool;
        float scale_for_orientation;
        int landscapeBoardTop;
        int bar_total_width;
        Vector2 moves_bonus_position;
        float bar_start_x;
        Point[] _star_xy = new Point[3];
        string[] _power_description = new string[5];
        float bottom_powers_down_shift;
        int[] _intersect_xy = new int[3];
        Rectangle _boardRectangle;
        float help_box_scale = 0.75f;
        int xHelp;
        int yHelp = 5;
        int text_area_box_height;
        public int power_selected = -1;
        int help_block_value = -1;
        public string help_block_value_string = "";
        int previousRow;
        int previousCol;
        int helpTextNumber;
        int max_help_number;
        int counter_for_generate_toys;
        int max_counter_for_toys = 10;
        int x_shift = -25;
        int y_shift = 0;
        int color_cube_row;
        int color_cube_col;
        /// <summary>0 while playing, 1 won, 2 failed.</summary>
        public int level_end_state;
        public int win_stars;
        int end_timer;
        public List<SwapElement> _list_of_swap_elements = new List<SwapElement>();
        public List<Rotor> _listOfRotor = new List<Rotor>();
        public List<NewBlock> _list_of_new_created_blocks = new List<NewBlock>();
        public List<Color_Blast> _list_of_color_blast = new List<Color_Blast>();
        public List<Collect> _listOfCollect = new List<Collect>();
        public List<MatchedBlock> _listOfMatchedBlock = new List<MatchedBlock>();
        public List<JumpingMatrixObjects> _listOfJumping = new List<JumpingMatrixObjects>();
        public List<Xml_Animation> _xml_animations = new List<Xml_Animation>();
        public List<Xml_Animation> _xml_animations_to_complete = new List<Xml_Animation>();
        public List<SuperNova_Particle_Effect> _supernova_particle_effects = new List<SuperNova_Particle_Effect>();
        List<SpineAnimation> _listOfSpineAnimations = new List<SpineAnimation>();
        List<ProjectileStone> listOfProjectileStone = new List<ProjectileStone>();
        List<SwapObject> _listofSwapObjects = new List<SwapObject>();
        List<Stack> _listOfStack = new List<Stack>();
        List<MovingScore> listOfMovingScore = new List<MovingScore>();
        List<Tick> _list_of_tick = new List<Tick>();
        public List<MergePower> _list_Of_Merge_Power = new List<MergePower>();
        List<FixedItem> _list_of_fixed_items = new List<FixedItem>();
        List<TeddyAnimation> teddy_animations = new List<TeddyAnimation>();
        List<ShootItem> items_to_shoot = new List<ShootItem>();
        public List<SpecialCreate> _listOfSpecialCreate = new List<SpecialCreate>();
        List<Point> _listOfMatrixUpdation = new List<Point>();
        List<LineBullet> line_Bullets = new List<LineBullet>();
        List<Bowling> _listOfBowling = new List<Bowling>();
        #endregion

        private GamePlay()
        {
            myGestureType = GestureType.Tap;
            // Map levels cycle through the defined levels: with 5 of them, map level 7 reads
            // valid_levels[6] = 6 % 5 + 1 = 2.
            for (int i = 0; i < valid_levels.Length; i++)
            {
                valid_levels[i] = i % LevelMatrix.Instance.Count + 1;
            }
        }

        /// <summary>
        /// The loading step, run once before any screen starts: the textures of the map and the level
        /// screen, the sprite sheets' frames and the spine skeletons.
        /// </summary>
        public void LoadGameFiles()
        {
            // Positions in this array are the slots other code reads, such as 0 for the popup
            // panel and 10 for the close icon; null entries leave a slot unloaded.
            string[] level_page = { "popup", null, "booster", "star_chest", "chest_box", "title", "star_bar", "star_chest_open", null, null, "close", "shop_title", null, null, "booster_locked", "overlay", "small_star", "player_icon", "close_round", "shop_row", "buy_button", "remove_ads_row", "badge" };
            LoadTextures(LevelPage.Instance._textures, level_page, "levelPage\\");
            LevelPage.Instance.textCoin = LoadAsset<Texture2D>("levelPage\\coin");
            // Sized like SpriteArray so each name lands on its own slot; slot 5 sizes the help box
            // and slot 16 is the button drawn by the power shop.
            string[] sprite_array = new string[38];
            sprite_array[5] = "help_box";
            sprite_array[16] = "button";
            sprite_array[18] = "power_button";
            sprite_array[20] = "fb_panel";
            sprite_array[36] = "level_locked";
            sprite_array[37] = "level_open";
            LoadTextures(SpriteArray, sprite_array, "gamePlay\\");
            string[] assets = new string[25];
            assets[7] = "plus";
            assets[9] = "tick";
            assets[10] = "arrow";
            assets[24] = "bar";
            LoadTextures(_assets, assets, "gamePlay\\");
            // Every sprite sheet is one placeholder sheet here.
            Texture2D sheet = LoadAsset<Texture2D>("sprites\\sheet");
            Array.Fill(_animation_assets, sheet);
            LevelPage.Instance._textures[13] = sheet;
            screenManager.numbers = sheet;
            LevelPage.Instance.Load_Files_Per_Mode();
            foreach (string skeleton in new[] { "lihe", "lihe2", "panda_ani2", "panda_ani3", "mmc", "logo", "ui_tuto_hand" })
            {
                LoadSpine(skeleton);
            }
        }

        /// <summary>
        /// Copies name positions straight to slot positions and skips nulls, so into must be at
        /// least as long as names.
        /// </summary>
        void LoadTextures(Texture2D[] into, string[] names, string folder)
        {
            for (int i = 0; i < names.Length; i++)
            {
                if (names[i] != null)
                {
                    into[i] = LoadAsset<Texture2D>(folder + names[i]);
                }
            }
        }

        public override void Initialize()
        {
            // SpineAnimation looks its skeleton up in _skeletonData by name, so LoadGameFiles must
            // already have run LoadSpine for these names, or the dictionary lookup throws.
            panda_game = new SpineAnimation(Vector2(60, 60), "panda_ani2", 0, 0, true);
            panda_game_goal = new SpineAnimation(Vector2(240, 300), "panda_ani3", 0, 0, true);
            caterpillar = new SpineAnimation(Vector2(240, 760), "mmc", 0, 0, true);
            _bonus_time = new SpineAnimation(Vector2(240, 400), "logo", 0, 0, false);
            _hand_spine = new SpineAnimation(Vector2(240, 400), "ui_tuto_hand", 0, 0, true);
            _butter_fly = new Xml_Animation(0, 0, "effects_ladybugEffect_", true);
            _ice_shine = new Xml_Animation(0, 0, "gems_icedidle_", true);
            _color_effect = new Xml_Animation(0, 0, "color_blast_hover", true);
            base.Initialize();
        }

        /// <summary>
        /// Starts the level LevelMatrix loaded: board layout, background, the boosters chosen on the
        /// map placed as specials, and the goal banner, after which touch is given.
        /// </summary>
        public override void ReInitialize()
        {
            myGestureType = GestureType.Tap;
            // 48 levels per world with integer division: level 48 gives 47 / 48 + 1 = 1, and level
            // 49 gives 2.
            worldNumber = (levelNumber - 1) / 48 + 1;
            // Starts from the moves LevelMatrix.Level set, so Level must run before ReInitialize.
            virtualMoves = moves;
            // Effects from the previous level go first: a leftover NewBlock would still write its
            // piece into the new _matrix when it lands.
            foreach (var list in new System.Collections.IList[] { _list_of_swap_elements, _listOfRotor, _list_of_new_created_blocks, _list_of_color_blast, _listOfCollect, _listOfMatchedBlock, _listOfJumping, _xml_animations, _supernova_particle_effects })
            {
                list.Clear();
            }
            // Restarts the per-column stacking, so new cubes again begin just above the board.
            Array.Clear(NewBlock._gap);
            isGoalScreen = true;
            canMove = false;
            delayForGoal = 0;
            canDetectTouch = false;
            canSetMoveindexMatrix = false;
            noMoreMatch = false;
            is_all_blast = false;
            power_selected = -1;
            is_cube_color_change = false;
            is_free_power = false;
            level_end_state = 0;
            showMovesBonusText = false;
            show_you_win_text = false;
            can_skip_level = false;
            canGoFurther = false;
            isRearrangementDone = false;
            UpdateBackground();
            UpdateConfiguration();
            // Each chosen booster is consumed here: clearing its flag keeps it from being placed
            // again the next time a level starts.
            for (int i = 0; i < LevelPage.Instance.selected_power.Length; i++)
            {
                if (LevelPage.Instance.selected_power[i])
                {
                    LevelPage.Instance.selected_power[i] = false;
                    PlaceBooster(i);
                }
            }
            // Help boxes show on level 1 only.
            isDrawHelp = levelNumber == 1;
            _DrawHelp = false;
            helpTextNumber = 1;
            max_help_number = 1;
            // Centres the scaled help box: a box 400 wide at 0.75 becomes 300, so on a 480-wide
            // screen xHelp is 90.
            xHelp = (Device_Width - (int)(SpriteArray[5].Width * help_box_scale)) / 2;
            // Takes the scaled height minus a scaled 90-pixel band and 6 more pixels: a 300-high
            // box gives 225 - 67 - 6 = 152.
            text_area_box_height = (int)(SpriteArray[5].Height * help_box_scale) - (int)(90f * help_box_scale) - 6;
            // Stopping any running tween on _tweenObject first keeps two tweens from driving it;
            // it then slides in from -400 to 130 over 0.6 s, overshooting slightly with
            // easeOutBack.
            screenManager.tweenManager.killTarget(_tweenObject);
            _tweenObject.Location = Vector2(-400, 1);
            TweenEngine.Tween.to(_tweenObject, 0, 0.6f).target(130).ease(TweenEquations.easeOutBack).start(screenManager.tweenManager);
            base.ReInitialize();
        }

        /// <summary>A booster from the map: 0 a rocket, 1 a bomb, 2 a colour special, on a random cube.</summary>
        void PlaceBooster(int booster)
        {
            // Needs at least one cube on the board. The chosen cube becomes a special, so
            // CubeCells no longer lists it, and several boosters always land on different cells.
            List<Point> cubes = CubeCells();
            Point cell = cubes[MainPage.ran.Next(cubes.Count)];
            string[] specials = { MainPage.ran.Next(2) == 0 ? RowRocket : ColumnRocket, Bomb, ColorSpecial };
            _matrix[cell.X, cell.Y] = specials[booster];
        }

        #region Board
        /// <summary>A new board of random cubes in the colours in play, with at least one group to tap.</summary>
        public void FillBoard()
        {
            // The per-cell arrays are rebuilt at the new size before filling, since levels differ
            // in rows and cols.
            _matrix = new string[rows, cols];
            _bombMovesMatrix = new int[rows, cols];
            _Bubble_matrix = new bool[rows, cols];
            _crystal_animation = new string[rows, cols];
            borderMatrix_above = new string[rows, cols];
            // Draws whole boards until one has a move, so a level never opens with nothing to tap.
            do
            {
                for (int i = 0; i < rows; i++)
                {
                    for (int j = 0; j < cols; j++)
                    {
                        _matrix[i, j] = RandomCube();
                        _crystal_animation[i, j] = "";
                        borderMatrix_above[i, j] = "None";
                    }
                }
            }
            while (!HasMove());
        }

        string RandomCube()
        {
            // Picks evenly among the colours in play, which must not be empty: with colours 1 to
            // 4, a draw of index 2 gives Move_Block3.
            return "Move_Block" + block_indexes[MainPage.ran.Next(block_indexes.Count)];
        }

        public bool CheckIndex(int row, int col)
        {
            // True for cubes only; empty cells and specials fail.
            return _matrix[row, col].Contains("Move_Block");
        }

        static bool IsSpecial(string piece)
        {
            // An empty cell fails the StartsWith test.
            return piece.StartsWith("M") && piece.Contains("Blast");
        }

        List<Point> CubeCells()
        {
            List<Point> cubes = new List<Point>();
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < cols; j++)
                {
                    if (CheckIndex(i, j))
                    {
                        cubes.Add(new Point(i, j));
                    }
                }
            }
            return cubes;
        }

        /// <summary>The cells connected to (row, col), side by side, that hold the same piece.</summary>
        public List<Point> FindGroup(int row, int col)
        {
            // Breadth-first fill: group doubles as the queue, k walks it while new cells are
            // appended, and seen stops a cell from being added twice. Pieces match by exact name,
            // so only cubes of one colour, or identical specials, join.
            string piece = _matrix[row, col];
            List<Point> group = new List<Point> { new Point(row, col) };
            bool[,] seen = new bool[rows, cols];
            seen[row, col] = true;
            for (int k = 0; k < group.Count; k++)
            {
                foreach (Point step in new[] { new Point(1, 0), new Point(-1, 0), new Point(0, 1), new Point(0, -1) })
                {
                    int i = group[k].X + step.X;
                    int j = group[k].Y + step.Y;
                    if (i >= 0 && i < rows && j >= 0 && j < cols && !seen[i, j] && _matrix[i, j] == piece)
                    {
                        seen[i, j] = true;
                        group.Add(new Point(i, j));
                    }
                }
            }
            return group;
        }

        /// <summary>True while a special or two side-by-side cubes of one colour are on the board.</summary>
        bool HasMove()
        {
            // Checking only the cell below and the cell to the right is enough, because every
            // side-by-side pair is met from its upper or left cell.
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < cols; j++)
                {
                    string piece = _matrix[i, j];
                    if (IsSpecial(piece) || (CheckIndex(i, j) && ((i + 1 < rows && _matrix[i + 1, j] == piece) || (j + 1 < cols && _matrix[i, j + 1] == piece))))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public Vector2 CellCentre(int row, int col)
        {
            // Integer maths: with leftGap 40 and 50-pixel cells, column 2 centres at 40 + 100 + 25
            // = 165.
            return new Vector2(leftGap + col * imageWidth + imageWidth / 2, upperGap + row * imageHeight + imageHeight / 2);
        }

        /// <summary>
        /// A tap on a cube: its group of two or more costs a move and is blasted, and a group of five
        /// or more leaves a special on the tapped cell; a single cube costs nothing.
        /// </summary>
        void GemsMatching(int row, int col, string kind)
        {
            // The group includes the tapped cell, so a lone cube gives 1 and is refused without
            // using a move.
            List<Point> group = FindGroup(row, col);
            if (group.Count < 2)
            {
                AudioManager.PlaySound("wrong_piece");
                return;
            }
            AudioManager.PlaySound("blast");
            // Touch stays off until the board settles and Rearrange_finish turns it back on.
            canDetectTouch = false;
            // Moves never go below zero.
            if (moves > 0)
            {
                moves--;
            }
            foreach (Point cell in group)
            {
                BlastCell(cell.X, cell.Y);
            }
            // The special is written after the group is emptied, so the blasts above do not hit
            // it.
            if (group.Count >= 5)
            {
                _matrix[row, col] = SpecialFor(group.Count);
            }
        }

        /// <summary>The special a group leaves: 5-6 a rocket, 7-8 a bomb, 9 or more a colour special.</summary>
        public static string SpecialFor(int groupSize)
        {
            // Checked from the largest size down: 8 cells fail the first test and give a Bomb.
            if (groupSize >= 9)
            {
                return ColorSpecial;
            }
            if (groupSize >= 7)
            {
                return Bomb;
            }
            return MainPage.ran.Next(2) == 0 ? RowRocket : ColumnRocket;
        }

        /// <summary>
        /// Blasts one cell: a cube shrinks away, flying to its goal if one still wants it; a special
        /// fires. Cells off the board and empty cells are left alone.
        /// </summary>
        public void BlastCell(int row, int col)
        {
            // Bombs and rockets reach past the edges, so off-board cells must stop here before
            // _matrix is indexed.
            if (row < 0 || row >= rows || col < 0 || col >= cols)
            {
                return;
            }
            string piece = _matrix[row, col];
            if (IsSpecial(piece))
            {
                // UpdateBlastCode empties the cell before firing, so a bomb that blasts its own
                // cell, or a chain that comes back to it, finds the cell empty and stops.
                UpdateBlastCode(row, col);
            }
            else if (piece != "")
            {
                // Goal counts are read as they stand now; Target.Collected, not this call, lowers
                // them and never below zero.
                if (ResourcesToCollect(piece, out int target))
                {
                    _listOfCollect.Add(new Collect(CellCentre(row, col), target, 13, piece, 1f, 0));
                }
                _listOfMatchedBlock.Add(new MatchedBlock(row, col, piece));
                _matrix[row, col] = "";
                is_all_blast = true;
            }
        }

        /// <summary>True when a goal still wants the piece; index is that goal's place in _list_of_target.</summary>
        public bool ResourcesToCollect(string piece, out int index)
        {
            // FindIndex gives -1 when no goal names the piece or every such goal is already done.
            index = _list_of_target.FindIndex(target => target._name == piece && target.count > 0);
            return index != -1;
        }

        /// <summary>Fires the special on (row, col).</summary>
        void UpdateBlastCode(int row, int col)
        {
            // Emptying the cell before the switch means the rockets' first cell and the bomb's own
            // cell hold nothing to fire again.
            string special = _matrix[row, col];
            _matrix[row, col] = "";
            switch (special)
            {
                case RowRocket:
                    AudioManager.PlaySound("rocket");
                    // Two rotors leave the same cell, one each way, at 15 pixels a frame.
                    HorizontalGemRowBlast(row, col, _is_left: true, _is_right: true, _check_bubble: false, 15, _store_empty_cell: false, _is_distance_fixed: false);
                    break;
                case ColumnRocket:
                    AudioManager.PlaySound("rocket");
                    VerticalGemColumnBlast(row, col, _is_down: true, _is_up: true, _check_bubble: false, 15, _store_empty_cell: false, _is_distance_fixed: false);
                    break;
                case Bomb:
                    AudioManager.PlaySound("blast");
                    // Covers the 3 by 3 square around the bomb; any special inside it fires in
                    // turn through BlastCell.
                    for (int i = row - 1; i <= row + 1; i++)
                    {
                        for (int j = col - 1; j <= col + 1; j++)
                        {
                            BlastCell(i, j);
                        }
                    }
                    break;
                default:
                    AudioManager.PlaySound("ring");
                    // The colour special takes the colour with the most cubes left on the board.
                    _list_of_color_blast.Add(new Color_Blast(CellCentre(row, col), row, col, MostCommonColour(), 0f, _is_power: true));
                    break;
            }
            // Lets MovementOfGems refill the board once every effect has ended.
            canSetMoveindexMatrix = true;
        }

        string MostCommonColour()
        {
            // Position 10 of a cube name is its colour digit, since Move_Block is 10 characters
            // long: Move_Block3 adds to counts[3]. IndexOf returns the first highest count, so
            // ties go to the lower colour, and a board without cubes returns "0".
            int[] counts = new int[7];
            foreach (Point cell in CubeCells())
            {
                counts[_matrix[cell.X, cell.Y][10] - '0']++;
            }
            return Array.IndexOf(counts, counts.Max()) + "";
        }

        /// <summary>Rockets flying from (row, col) along the row, to the left and/or right.</summary>
        void HorizontalGemRowBlast(int row, int col, bool _is_left, bool _is_right, bool _check_bubble, int speed, bool _store_empty_cell, bool _is_distance_fixed)
        {
            if (_is_left)
            {
                _listOfRotor.Add(new Rotor(row, col, 0, -1, speed));
            }
            if (_is_right)
            {
                _listOfRotor.Add(new Rotor(row, col, 0, 1, speed));
            }
        }

        /// <summary>Rockets flying from (row, col) along the column, down and/or up.</summary>
        void VerticalGemColumnBlast(int row, int col, bool _is_down, bool _is_up, bool _check_bubble, int speed, bool _store_empty_cell, bool _is_distance_fixed)
        {
            if (_is_down)
            {
                _listOfRotor.Add(new Rotor(row, col, 1, 0, speed));
            }
            if (_is_up)
            {
                _listOfRotor.Add(new Rotor(row, col, -1, 0, speed));
            }
        }

        bool IsBlasting()
        {
            // Any remaining shrink, rocket, colour blast or jumping piece holds back the refill.
            return _listOfMatchedBlock.Count > 0 || _listOfRotor.Count > 0 || _list_of_color_blast.Count > 0 || _listOfJumping.Count > 0;
        }

        /// <summary>
        /// Once the blasts have ended, the pieces above each hole fall into it and new random cubes
        /// drop in from above the board as NewBlocks; with nothing to fall the board is settled.
        /// </summary>
        void MovementOfGems(GameTime gameTime)
        {
            // Runs once per blast round: the flag is cleared as soon as the refill is planned.
            if (!canSetMoveindexMatrix || IsBlasting())
            {
                return;
            }
            canSetMoveindexMatrix = false;
            for (int j = 0; j < cols; j++)
            {
                // landing is the lowest row not yet taken in this column, scanning from the bottom
                // up.
                int landing = rows - 1;
                for (int i = rows - 1; i >= 0; i--)
                {
                    if (_matrix[i, j] == "")
                    {
                        continue;
                    }
                    // A piece above a hole falls from its own row to landing. The cell it left is
                    // emptied at once, while landing stays empty until the NewBlock arrives and
                    // writes it. Example with 8 rows and rows 5 and 6 emptied: row 4 falls to 6,
                    // row 3 to 5, and so on down to row 0 falling to 2.
                    if (i != landing)
                    {
                        _list_of_new_created_blocks.Add(new NewBlock(_matrix[i, j], landing, j, upperGap + i * imageHeight));
                        _matrix[i, j] = "";
                    }
                    landing--;
                }
                // The rows left above landing get new cubes. _gap[j] grows by one for each, so
                // each cube starts a cell higher than the one below it. In the example, with
                // _gap[j] at 0, row 1 starts 50 pixels above the board and row 0 starts 100 pixels
                // above.
                for (int i = landing; i >= 0; i--)
                {
                    NewBlock._gap[j]++;
                    _list_of_new_created_blocks.Add(new NewBlock(RandomCube(), i, j, upperGap - NewBlock._gap[j] * imageHeight));
                }
            }
            // Nothing to drop means the board is already settled.
            if (_list_of_new_created_blocks.Count == 0)
            {
                Rearrange_finish();
            }
            else
            {
                isUpdateTween = true;
            }
        }

        void ReArrangeMatrix(GameTime gameTime)
        {
            Rearrange_finish();
        }

        /// <summary>The board has settled: touch comes back, the help moves on, and a board with no group left is shuffled.</summary>
        void Rearrange_finish()
        {
            // Touch returns only while the level is still being played.
            if (level_end_state == 0)
            {
                canDetectTouch = true;
            }
            UpdateHelpAfterRearrange();
            is_Match_Available();
        }

        /// <summary>
        /// With no group and no special left, the cubes are shuffled into a board that has a group:
        /// each flies to its new cell as a SwapElement, and Update gives touch back once all have landed.
        /// </summary>
        public void is_Match_Available()
        {
            // A board with a special or a pair keeps its layout.
            if (HasMove())
            {
                return;
            }
            List<Point> cells = CubeCells();
            List<string> pieces = cells.ConvertAll(cell => _matrix[cell.X, cell.Y]);
            int[] order = new int[cells.Count];
            // Shuffles which cube goes on which cube cell, leaving empty cells and specials in
            // place; order[k] is the index of the piece written to cells[k]. After 21 failed
            // shuffles (tries 0 to 20), one pair is forced instead.
            for (int tries = 0; ; tries++)
            {
                for (int k = 0; k < order.Length; k++)
                {
                    order[k] = k;
                }
                MainPage.ran.Shuffle(order);
                WriteOrder(cells, pieces, order);
                if (HasMove())
                {
                    break;
                }
                if (tries == 20)
                {
                    PutPairSideBySide(cells, pieces, order);
                    break;
                }
            }
            // If even the forced pair failed, the board is left as written and no swap is
            // animated.
            if (!HasMove())
            {
                return;
            }
            // Each piece flies from the cell it was on, cells[order[k]], to its new cell; that
            // cell stays empty until Update writes the piece back on arrival.
            for (int k = 0; k < cells.Count; k++)
            {
                Point from = cells[order[k]];
                Point to = cells[k];
                TweenTexture2D image = new TweenTexture2D(_animation_assets[0], CellTopLeft(from.X, from.Y), CellTopLeft(to.X, to.Y), 0, Color.White);
                image._imageName = _matrix[to.X, to.Y];
                _matrix[to.X, to.Y] = "";
                _list_of_swap_elements.Add(new SwapElement(image));
                TweenEngine.Tween.to(image, 1, 0.5f).target(image.getScale().X, image.getScale().Y).start(screenManager.tweenManager);
            }
            noMoreMatch = true;
            // Touch stays off while the cubes are in flight.
            canDetectTouch = false;
        }

        /// <summary>
        /// After 20 random shuffles with no group: swaps a cube onto the cell beside one of its
        /// colour. Nothing changes when no colour has two cubes.
        /// </summary>
        void PutPairSideBySide(List<Point> cells, List<string> pieces, int[] order)
        {
            for (int a = 0; a < cells.Count; a++)
            {
                // b is the first cube cell beside cells[a], and c is a position whose piece has
                // the same name as the one on cells[a], not counting that piece itself. Swapping
                // order[b] and order[c] moves that same-colour piece next to it. Example: cells[a]
                // holds red, its neighbour cells[b] holds blue, and red is also at position c;
                // after the swap cells[b] is red.
                int b = cells.FindIndex(cell => Math.Abs(cell.X - cells[a].X) + Math.Abs(cell.Y - cells[a].Y) == 1);
                int c = Array.FindIndex(order, k => k != order[a] && pieces[k] == pieces[order[a]]);
                if (b != -1 && c != -1)
                {
                    (order[b], order[c]) = (order[c], order[b]);
                    WriteOrder(cells, pieces, order);
                    return;
                }
            }
        }

        /// <summary>Puts pieces[order[k]] on cells[k].</summary>
        void WriteOrder(List<Point> cells, List<string> pieces, int[] order)
        {
            for (int k = 0; k < cells.Count; k++)
            {
                _matrix[cells[k].X, cells[k].Y] = pieces[order[k]];
            }
        }

        Vector2 CellTopLeft(int row, int col)
        {
            // Gives the top-left corner rather than the centre, matching the positions
            // SwapElement's tween uses.
            return new Vector2(leftGap + col * imageWidth, upperGap + row * imageHeight);
        }
        #endregion
    }
}
