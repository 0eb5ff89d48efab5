using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using Plugin.LatestVersion;
using Shared;
using Toy_Blast;
using TweenAccesors;
using Xunit;

namespace Toy_Blast.Tests
{
    /// <summary>
    /// Starts the real game once, as the host does (Activity1.OnCreate on its own thread, which runs
    /// the game loop), with a fresh home folder for its database. Tests run their steps on the game
    /// thread through Activity.RunOnUiThread and touch it through the touch stand-in.
    /// </summary>
    public sealed class GameFixture : IDisposable
    {
        readonly Thread gameThread;
        readonly StringWriter output = new StringWriter();
        readonly BlockingCollection<string> answers = new BlockingCollection<string>();

        public GameFixture()
        {
            string home = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid());
            Directory.CreateDirectory(home);
            Environment.SetEnvironmentVariable("HOME", home);
            // The store lists a newer version, so the map asks once to update.
            CrossLatestVersion.Current.StoreVersion = "2.0";
            Console.SetOut(TextWriter.Synchronized(output));
            Console.SetIn(new AnswerReader(answers));
            gameThread = new Thread(() => new Activity1().PerformCreate(null));
            gameThread.Start();
            SpinWait.SpinUntil(() => Activity1._instance != null, 30000);
            Assert.True(WaitUntil(() => Screen == MainPage.Instance, 600));
        }

        /// <summary>What the game printed on the console so far.</summary>
        internal string Output => output.ToString();

        /// <summary>Types a line on the console, as the answer to a dialog.</summary>
        internal void Answer(string line)
        {
            answers.Add(line);
            Frames(4);
        }

        sealed class AnswerReader : TextReader
        {
            readonly BlockingCollection<string> lines;
            public AnswerReader(BlockingCollection<string> lines)
            {
                this.lines = lines;
            }
            public override string ReadLine()
            {
                return lines.Take();
            }
        }

        internal ScreenManager Manager => MainPage.Instance.screenManager;

        internal GameScreen Screen => Manager?.CurrentScreen;

        /// <summary>Runs the step on the game thread, in the next frame, and returns its result.</summary>
        internal T Run<T>(Func<T> step)
        {
            var result = new TaskCompletionSource<T>();
            Activity1._instance.RunOnUiThread(() =>
            {
                try
                {
                    result.SetResult(step());
                }
                catch (Exception e)
                {
                    result.SetException(e);
                }
            });
            Assert.True(result.Task.Wait(30000), "the game loop stopped");
            return result.Task.Result;
        }

        internal void Run(Action step)
        {
            Run(() =>
            {
                step();
                return true;
            });
        }

        internal void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Run(() => { });
            }
        }

        /// <summary>True once the condition holds on the game thread, checked once a frame, within frames.</summary>
        internal bool WaitUntil(Func<bool> condition, int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                if (Run(condition))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>A finger's tap at a screen point; the game has read it when this returns.</summary>
        internal void Tap(float x, float y)
        {
            AndroidGameActivity.Touch(TouchLocationState.Pressed, new Vector2(x, y));
            AndroidGameActivity.Touch(TouchLocationState.Released, new Vector2(x, y));
            Frames(4);
        }

        internal void Drag(float x, float fromY, float toY)
        {
            AndroidGameActivity.Touch(TouchLocationState.Pressed, new Vector2(x, fromY));
            for (int step = 1; step <= 10; step++)
            {
                AndroidGameActivity.Touch(TouchLocationState.Moved, new Vector2(x, fromY + (toY - fromY) * step / 10));
            }
            AndroidGameActivity.Touch(TouchLocationState.Released, new Vector2(x, toY));
            Frames(15);
        }

        /// <summary>From wherever the game is, back to the main page, then the play button opens the map.</summary>
        internal void OpenMap()
        {
            Run(() => Manager.setCurrentScreen(MainPage.Instance, false, false));
            Tap(240, 540);
            Assert.Same(LevelPage.Instance, Screen);
        }

        internal static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        /// <summary>Where the map's marker stands from the level's button; (0, -60) is right above it.</summary>
        internal Vector2 MarkerFromLevel(int level)
        {
            return Run(() => Field<TweenObject>(LevelPage.Instance, "_icon_move").Location - Field<List<Vector2>>(LevelPage.Instance, "_levelPositions")[level - 1]);
        }

        public void Dispose()
        {
            Activity1._instance.RunOnUiThread(() => Activity1._instance.Finish());
            gameThread.Join(30000);
        }
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }
}
