/*
 * Runs a scrolling sheep game on XNA. Update only moves the player from the arrow keys, while Draw
 * holds the screen flow, scrolling, collisions, scoring and lives as well as the drawing. Draw
 * walks screen 0 (start texture), 1 (intro texture) and 2 (play), and moves on only when Enter
 * changes from up to down compared with oldState. In play, items laid out in diagonal groups
 * scroll upward with Offset_Y and are tested against pRect, the rectangle of the player sprite
 * drawn last, while eaten and counted keep per-slot state. MyAudio wraps the XACT engine, loops
 * the background music and plays a chime for each item taken.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace WindowsGame1
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        Texture2D background;
        Texture2D start;
        Texture2D intro;
        Texture2D itemSheet;
        Texture2D player1, player2, player3,bigSheep;
        Texture2D heart;
        Texture2D over;
        Texture2D player21, player22, player23;
        Texture2D player31, player32, player33;
        /// <summary>
        /// Player collision box, rebuilt each time the player is drawn and read by the item tests;
        /// it keeps its default value until the first play frame draws the player.
        /// </summary>
        Rectangle pRect;
        /// <summary>
        /// Scroll amount shared by background and items; lowered by 4 each play frame and set back
        /// to 0 on restart.
        /// </summary>
        int Offset_Y = 0;
        /// <summary>
        /// Player's left edge. Right adds 2 while X &lt;= 850 and Left takes 3 while X &gt;= 0, so
        /// X stays between -3 and 852.
        /// </summary>
        int X = 480;
        /// <summary>
        /// Player's height above the rest line, since the sprite is drawn at y = 700 - sprite
        /// height - 30 - Y. Starting at 300, steps of 5 land exactly on 480.
        /// </summary>
        int Y = 300;
        /// <summary>
        /// Set when Down and Right are held together, and cleared once the climb back reaches Y ==
        /// 480.
        /// </summary>
        bool right = false;
        /// <summary>
        /// Top y of the first item in the diagonal being drawn, before the scroll offset is added.
        /// </summary>
        int dy;
        /// <summary>
        /// Source rectangles of the five frames on the item sheet, filled in the constructor.
        /// </summary>
        Rectangle[] itemFrames = new Rectangle[5];
        private MyAudio audio;
        SpriteFont Font1;
        Vector2 textpos;
        /// <summary>
        /// Keyboard state from the previous Draw, used to act on Enter only on the frame it goes
        /// down.
        /// </summary>
        KeyboardState oldState;
        /// <summary>
        /// Item count of each diagonal. Every group draws two diagonals of this length, so group i
        /// takes 2 * groupSizes[i] slots.
        /// </summary>
        int[] groupSizes ={ 1, 3, 6, 4, 2, 1, 3, 5, 1, 4, 6, 5, 3, 6, 1, 1, 4, 2
                                                                          , 3, 4
           ,
1, 3, 6, 4, 2, 1, 3, 5, 1, 4, 6, 5, 3, 6, 1, 1, 4, 2,3, 4};
        /// <summary>
        /// Spacing for each group. Group i starts at 1000 + runningTotals[i-1] * 160 pixels and
        /// uses slots from runningTotals[i-1] * 2; for example, runningTotals[0] = 1 gives 1160
        /// and slot 2.
        /// </summary>
        int[] runningTotals = { 1, 4, 10, 14, 16, 17, 20, 25, 26, 30, 36, 41, 44, 50, 51, 52, 56, 58, 61,65
        ,66, 69, 75, 79, 81, 82, 85, 90, 91, 95, 101, 106, 109, 115, 116, 117, 121, 123, 126,130                              };
        /// <summary>
        /// Per-slot flag. 1 means the item was touched and is no longer drawn. The largest slot
        /// reached is 126 * 2 + 4 * 2 - 1 = 259, which fits in 300.
        /// </summary>
        int[] eaten = new int[300];
        /// <summary>
        /// Per-slot flag set the first time an item is scored, so a touch that lasts over several
        /// passes scores or costs a life only once.
        /// </summary>
        int[] counted = new int[300];
        int score=0;
        /// <summary>
        /// 0 start screen, 1 intro, 2 play; read and changed only in Draw.
        /// </summary>
        int screen = 0;
        /// <summary>
        /// Lives left, drawn as hearts. It also picks the player's sprite set, and at 0 the item
        /// pass stops and the game-over images are drawn.
        /// </summary>
        int life=3;
        /// <summary>
        /// Fixes the window at 1000 x 700, builds the item frames and starts the music before any
        /// content is loaded; MyAudio reads its files from the Content folder itself.
        /// </summary>
        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            Window.Title = "Eating Sheep<資三B 王小明 李小華>";

            IsMouseVisible = true;
            this.Window.AllowUserResizing = false;//不能改變視窗大小
            graphics.PreferredBackBufferWidth = 1000;
            graphics.PreferredBackBufferHeight = 700;
            for (int i = 0; i < itemFrames.Length; i++ )
            {
                // Frames sit side by side 85 px apart, each 80 wide and 85 high; for example frame
                // 2 starts at x = 170.
                itemFrames[i] = new Rectangle(i * 85, 0, 80, 85);
            }
            audio = new MyAudio();
            audio.PlayBgm();
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);

            background = Content.Load<Texture2D>("background");
            start = Content.Load<Texture2D>("sheep_cover");
            intro = Content.Load<Texture2D>("intro0613");
            // Three sprite sets, one per life count, each with a pose for no arrow, Left and
            // Right; Draw picks the set by life and the pose by the key held.
            player1 = Content.Load<Texture2D>("sheep");
            player2 = Content.Load<Texture2D>("lsheep");
            player3 = Content.Load<Texture2D>("rsheep");
           
            bigSheep = Content.Load<Texture2D>("sheepbig");
            over = Content.Load<Texture2D>("game over");
            itemSheet = Content.Load<Texture2D>("www@");
            Font1 = Content.Load<SpriteFont>("SpriteFont1");
            heart = Content.Load<Texture2D>("head");
            player21 = Content.Load<Texture2D>("sheep_3");//生命
            player22 = Content.Load<Texture2D>("lsheep_3");
            player23 = Content.Load<Texture2D>("rsheep_3");
            player31 = Content.Load<Texture2D>("sheep_4");//生命
            player32 = Content.Load<Texture2D>("lsheep_4");
            player33 = Content.Load<Texture2D>("rsheep_4");
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // Allows the game to exit
            if (GamePad.GetState(PlayerIndex.One).Buttons.Back ==
                ButtonState.Pressed)
                this.Exit();

            // Only player movement happens here; scrolling, collisions and screen changes are done
            // in Draw.
            var state = Keyboard.GetState();
            if (state.IsKeyDown(Keys.Right))
            {
                if (X <= 850) X += 2;
            }
            if (state.IsKeyDown(Keys.Left))
            {
                if (X >= 0) X -= 3;
            }

            // Holding Down lowers the player 5 px a frame. A step from Y = 0 is still allowed, so
            // Y can reach -5 before the test stops it.
            if (state.IsKeyDown(Keys.Down))
            {
                if (Y <= 480 && Y >= 0)
                {
                    Y -= 5;
                    // Down with Right adds a further 1 px to the right, still bounded by X <= 850.
                    if (state.IsKeyDown(Keys.Right) && X <= 850)
                    {
                        X++;
                        right = true;
                    }
                }
            }
            else if (Y < 480 && right)
            {
                Y += 5;
                if (Y == 480) right = false;
            }
            else if (Y < 480 && !right)
            {
                Y += 5;
                if (Y > 480) Y = 480;
            }

            if (state.IsKeyDown(Keys.Escape))
                Exit();

            // Pumps the audio engine and restarts the music once it has ended.
            audio.Update();
            base.Update(gameTime);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            // Save viewport width/height for later use
            int viewportWidth = graphics.GraphicsDevice.Viewport.Width;
            int viewportHeight = graphics.GraphicsDevice.Viewport.Height;
            // First slot of the diagonal being drawn; an item's slot in eaten and counted is j +
            // s.
            int s = 0;
            textpos= new Vector2(800, 50);
            string msg = "POINT: " + score.ToString();
            // Half the text size, used as the origin so the score is centred on textpos.
            Vector2 origin = Font1.MeasureString(msg) / 2;
            spriteBatch.Begin();

            KeyboardState state = Keyboard.GetState();

            Vector2 position2 = new Vector2(0, 0);
            if (screen == 0)
                spriteBatch.Draw(start, position2, Color.White);
            // Setting oldState here makes the intro check below see Enter already down, so one
            // press cannot skip past both screens in the same frame.
            if (state.IsKeyDown(Keys.Enter) && oldState.IsKeyUp(Keys.Enter) && screen == 0)
            {
                screen = 1;
                oldState = state;
            }
            if (screen == 1)
            {
                spriteBatch.Draw(intro, position2, Color.White);
                if (state.IsKeyDown(Keys.Enter) && oldState.IsKeyUp(Keys.Enter))
                {
                    screen = 2;
                    // Likewise keeps the same press from reaching the restart check at the end of
                    // the play screen in this frame.
                    oldState = state;
                }
            }
            if (screen == 2)
            {
                // Items move up 4 px per Draw call, so the scroll speed follows the frame rate.
                Offset_Y -= 4;
                // Tiles run from one before the edge to one past it, because Offset_Y %
                // background.Height lies between -(Height - 1) and 0 and lifts the grid by up to
                // one tile.
                for (int x = -1; x <= viewportWidth / background.Width + 1; x++)
                {
                    for (int y = -1; y <= viewportHeight / background.Height + 1; y++)
                    {
                        Vector2 position = new Vector2(
                        x * background.Width,
                        y * background.Height + Offset_Y % background.Height);
                        spriteBatch.Draw(background, position, Color.White);
                    }
                    // The item pass sits inside the column loop, so it runs once per background
                    // column each frame. The counted flags keep scoring to once per item.
                    if (life != 0)
                    {
                        for (int i = 0; i < groupSizes.Length; i++)
                        {
                            if (i > 0)
                            {
                                // First diagonal of group i. Items step 85 px left and 80 px down
                                // from x = 845, starting at the group's offset dy.
                                s = runningTotals[i - 1] * 2;
                                dy = 1000 + runningTotals[i - 1] * 2 * 80;
                            }
                            else
                            {
                                s = 0;
                                dy = 1000;
                            }
                            for (int j = 0; j < groupSizes[i]; j++)
                            {
                                // x = 1000 - 85 - 70 - 85j = 845 - 85j, so each item sits one item
                                // width left of the one before and 80 px lower, making a diagonal
                                // down to the left.
                                Rectangle rect = new Rectangle(graphics.PreferredBackBufferWidth - 85 - 70 - 85 * j, dy + 80 * j + Offset_Y, 80, 85);
                                // eaten hides the item at once; counted makes the chime and the
                                // score change happen once per slot.
                                if (pRect.Intersects(rect))
                                {
                                    eaten[j + s] = 1;
                                    if (eaten[j + s] == 1 && counted[j + s] == 0)
                                    {
                                        audio.PlaySound("chimes");
                                        counted[j + s] = 1;
                                        // Slots 4, 9, 14 and so on cost a life instead of 10
                                        // points; they are also drawn with frame 4, so the costly
                                        // item always shows the same frame.
                                        if ((j + s) % 5 == 4)
                                            life--;
                                        else
                                            score += 10;
                                    }
                                }
                                if (eaten[j + s] == 0)
                                    spriteBatch.Draw(itemSheet, rect, itemFrames[(j + s) % 5], Color.White);
                            }
                            if (i > 0)
                            {
                                // The second diagonal takes the slots right after the first. For
                                // example, group 1 has s = 2 + 3 = 5 and dy = 1000 + 160 + 240 =
                                // 1400.
                                s = runningTotals[i - 1] * 2 + groupSizes[i];
                                dy = 1000 + runningTotals[i - 1] * 80 * 2 + groupSizes[i] * 80;
                            }
                            else
                            {
                                s = groupSizes[i];
                                dy = 1000 + (groupSizes[i]) * 80;
                            }
                            // j runs downward and x = 700 - 70 - 85 * (n - j) uses the back buffer
                            // height 700; for n = 3 the items sit at x = 375, 460 and 545 for j =
                            // 0, 1 and 2, a diagonal down to the right.
                            for (int j = groupSizes[i] - 1; j >= 0; j--)
                            {
                                Rectangle rect = new Rectangle(graphics.PreferredBackBufferHeight - 70 - 85 * (groupSizes[i] - j), dy + 80 * j + Offset_Y, 80, 85);
                                if (pRect.Intersects(rect))
                                {
                                    eaten[j + s] = 1;
                                    if (eaten[j + s] == 1 && counted[j + s] == 0)
                                    {
                                        audio.PlaySound("chimes");
                                        counted[j + s] = 1;
                                        // Here the penalty and the frame both use j + i rather
                                        // than the slot, so again the item drawn with frame 4 is
                                        // the one that costs a life.
                                        if ((j + i) % 5 == 4)
                                            life--;
                                        else score += 10;
                                    }
                                }
                                if (eaten[j + s] == 0)
                                    spriteBatch.Draw(itemSheet, rect, itemFrames[(j + i) % 5], Color.White);
                            }
                            if (i == groupSizes.Length)
                            {
                                life = 1;
                            }
                        }
                        // The player is drawn after the items, and pRect is rebuilt from the
                        // sprite just drawn, so item tests on the next column pass or the next
                        // frame use this position.
                        if (life == 3)
                        {
                            if (state.IsKeyDown(Keys.Left))
                            {
                                Vector2 position3 = new Vector2(
                                X, graphics.PreferredBackBufferHeight - player2.Height - 30 - Y);
                                spriteBatch.Draw(player2, position3, Color.White);
                                pRect = new Rectangle((int)position3.X, (int)position3.Y, player2.Width, player2.Height);
                            }
                            else if (state.IsKeyDown(Keys.Right))
                            {
                                Vector2 position3 = new Vector2(X, graphics.PreferredBackBufferHeight - player3.Height - 30 - Y);//移動條件
                                spriteBatch.Draw(player3, position3, Color.White);
                                pRect = new Rectangle((int)position3.X, (int)position3.Y, player3.Width, player3.Height);
                            }
                            else
                            {
                                Vector2 position3 = new Vector2(
                                X, graphics.PreferredBackBufferHeight - player1.Height - 30 - Y);
                                spriteBatch.Draw(player1, position3, Color.White);
                                pRect = new Rectangle((int)position3.X, (int)position3.Y, player1.Width, player1.Height);
                            }
                        }
                        else if (life == 2)
                        {
                            if (state.IsKeyDown(Keys.Left))
                            {
                                Vector2 position3 = new Vector2(X, graphics.PreferredBackBufferHeight - player22.Height - 30 - Y);
                                spriteBatch.Draw(player22, position3, Color.White);
                                {
                                    pRect = new Rectangle((int)position3.X, (int)position3.Y, player22.Width, player22.Height);
                                }
                            }
                            else if (state.IsKeyDown(Keys.Right))
                            {
                                Vector2 position3 = new Vector2(X, graphics.PreferredBackBufferHeight - player23.Height - 30 - Y);
                                spriteBatch.Draw(player23, position3, Color.White);
                                pRect = new Rectangle((int)position3.X, (int)position3.Y, player23.Width, player23.Height);
                            }
                            else
                            {
                                Vector2 position3 = new Vector2(X, graphics.PreferredBackBufferHeight - player21.Height - 30 - Y);
                                spriteBatch.Draw(player21, position3, Color.White);
                                pRect = new Rectangle((int)position3.X, (int)position3.Y, player21.Width, player21.Height);
                            }
                        }
                        else if (life <= 1)
                        {
                            if (state.IsKeyDown(Keys.Left))
                            {
                                Vector2 position3 = new Vector2(X, graphics.PreferredBackBufferHeight - player32.Height - 30 - Y);
                                spriteBatch.Draw(player32, position3, Color.White);
                                {
                                    pRect = new Rectangle((int)position3.X, (int)position3.Y, player32.Width, player32.Height);
                                }
                            }
                            else if (state.IsKeyDown(Keys.Right))
                            {
                                Vector2 position3 = new Vector2(X, graphics.PreferredBackBufferHeight - player33.Height - 30 - Y);
                                spriteBatch.Draw(player33, position3, Color.White);
                                pRect = new Rectangle((int)position3.X, (int)position3.Y, player33.Width, player33.Height);
                            }
                            else
                            {
                                Vector2 position3 = new Vector2(X, graphics.PreferredBackBufferHeight - player31.Height - 30 - Y);
                                spriteBatch.Draw(player31, position3, Color.White);
                                pRect = new Rectangle((int)position3.X, (int)position3.Y, player31.Width, player31.Height);
                            }
                        }
                    }
                }
                // The score is drawn outside the life check, so it stays on screen after game
                // over.
                spriteBatch.DrawString(Font1, msg, textpos, Color.Black, 0, origin, 1, 0, 0);
                // Enter during play or after game over clears score, lives, scroll and both slot
                // arrays and returns to the start screen.
                if (state.IsKeyDown(Keys.Enter) && oldState.IsKeyUp(Keys.Enter))
                {
                    screen = 0;
                    oldState = state;
                    
                    s = 0;
                    score = 0;
                    life = 3;
                    Offset_Y = 0;
                    for (int i = 0; i < eaten.Length; i++)
                    {
                        eaten[i] = 0;
                        counted[i] = 0;
                    }
                }
                // One heart per life, 51 px apart starting at x = 50; none are drawn when life is
                // 0.
                for (int i = 0; i < life; i++)
                {
                    Vector2 position4 = new Vector2(50 * (i + 1) + i, 30);
                    spriteBatch.Draw(heart, position4, Color.White);
                }
            }
            // Saved after every Draw so the next frame can tell a new Enter press from one still
            // held.
            oldState = state;
            // Drawn over the play screen while life is 0 and kept until Enter resets life to 3.
            if (life == 0)
            {
                Vector2 position = new Vector2(270, 0);
               Vector2 position2a = new Vector2(180, 400);
               spriteBatch.Draw(bigSheep, position, Color.White);
               spriteBatch.Draw(over, position2a, Color.White);
            }

                spriteBatch.End();
            base.Draw(gameTime);
        }
    }

    /// <summary>
    /// Owns the XACT engine, wave bank and sound bank; bgm holds the current music cue and is
    /// replaced each time the music restarts.
    /// </summary>
    internal class MyAudio
    {
        AudioEngine ae;
        WaveBank wb;
        SoundBank sb;
        Cue bgm;
        public MyAudio()
        {
            // The engine is created before the banks that take it; the paths are relative to the
            // working directory.
            ae = new AudioEngine("Content\\newProject.xgs");
            wb = new WaveBank(ae, "Content\\Wave Bank.xwb");//資料夾\\檔名.xwb
            sb = new SoundBank(ae, "Content\\Sound Bank.xsb");

            // The cue is only fetched here; PlayBgm starts it.
            bgm = sb.GetCue("backdropmusic");
        }
        public void PlaySound(string name)
        {
            // Each call starts a separate instance of the named cue that needs no handle to
            // finish.
            sb.PlayCue(name);
        }

        public void PauseBGM()
        {
            // Pause and Resume act only when the cue is in the matching state, so a repeated call
            // changes nothing.
            if (bgm.IsPlaying)
                bgm.Pause();
        }
        public void ResumeBGM()
        {
            if (bgm.IsPaused)
                bgm.Resume();
        }
        public void PlayBgm()
        {
            if (!bgm.IsPlaying)
            {
                // A fresh cue with the same name is fetched because an XACT cue that has been
                // played cannot be played again.
                bgm = sb.GetCue(bgm.Name);
                bgm.Play();
            }
        }
        public bool IsBgmPause()
        {
            return bgm.IsPaused;
        }
        public void Update()
        {
            // Restarts the music once the cue has stopped, so it loops. The engine's Update, run
            // every frame, is what marks a cue stopped once its wave has played out.
            ae.Update();
            if (bgm.IsStopped)
            {
                PlayBgm();
            }
        }
    }


}
