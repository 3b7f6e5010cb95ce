using System.IO;
using System.Threading;
using System.Windows.Forms;
using DartFormulaAI;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DartFormulaAI.Tests
{
    /// <summary>
    /// Each test runs in a new working directory, so MyDart.db starts empty.
    /// </summary>
    public abstract class DatabaseTest
    {
        protected DatabaseTest()
        {
            string dir = Path.Combine(Path.GetTempPath(), "dart-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Directory.SetCurrentDirectory(dir);
            DatabaseSchema.EnsureCreated();
        }

        /// <summary>
        /// A player whose throws are the given darts; "#" after a dart marks it not counted.
        /// </summary>
        protected static Player NewPlayer(string name, int score, int wonLegs, params string[] darts)
        {
            var player = new Player(name, 0) { Score = score, WonLegs = wonLegs };
            foreach (var dart in darts)
                player.Throws.Add(new ThrowRecord(dart.TrimEnd('#'), !dart.EndsWith("#")));
            return player;
        }

        protected static int SaveLeg(string notes, int leg, Player winner, params Player[] others)
        {
            var players = new[] { winner }.Concat(others).ToList();
            return GameRepository.InsertGame("501 First to 2", winner.Name, winner.GetStringLastVisitThrows(),
                winner.ValidThrowsCount(), notes, leg, players);
        }

        private static readonly Lazy<SynchronizationContext> UiThread = new Lazy<SynchronizationContext>(() =>
        {
            SynchronizationContext context = null;
            var ready = new ManualResetEventSlim();
            var thread = new Thread(() =>
            {
                context = new WindowsFormsSynchronizationContext();
                SynchronizationContext.SetSynchronizationContext(context);
                // Work is posted only once the message loop runs.
                EventHandler started = null;
                started = (s, e) => { Application.Idle -= started; ready.Set(); };
                Application.Idle += started;
                Application.Run();
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.Wait();
            return context;
        });

        /// <summary>
        /// Runs the body on the UI thread, where the program's windows live.
        /// </summary>
        protected static void OnUi(Func<Task> body)
        {
            var done = new TaskCompletionSource<bool>();
            UiThread.Value.Post(async _ =>
            {
                try { await body(); done.TrySetResult(true); }
                catch (Exception ex) { done.TrySetException(ex); }
            }, null);
            if (!done.Task.Wait(TimeSpan.FromMinutes(2)))
                throw new TimeoutException("The UI thread did not finish.");
            done.Task.GetAwaiter().GetResult();
        }

        /// <summary>
        /// Runs the body with the main window open, as the program runs it.
        /// </summary>
        protected static void OnForm(Func<Form1, Task> body)
        {
            OnUi(async () =>
            {
                // The window is closed only after the finish table it starts at load has arrived,
                // so the worker never reports to a closed window.
                var worked = new TaskCompletionSource<bool>();
                EventHandler<List<(int darts, int artNum, int score, int fillCount)>> done = (s, e) => worked.TrySetResult(true);
                Worker.WorkCompleted += done;
                var form = new Form1(new string[0]);
                form.Show();
                try { await body(form); }
                finally
                {
                    await Task.WhenAny(worked.Task, Task.Delay(10000));
                    Worker.WorkCompleted -= done;
                    form.Close();
                }
            });
        }

        protected static async Task Throw(Form1 form, params string[] darts)
        {
            foreach (var dart in darts)
                await form.ThrowDart(dart, false);
        }

        /// <summary>
        /// The starter scores 501 in nine darts while the other player throws singles.
        /// </summary>
        protected static async Task NineDarter(Form1 form, DartGame game, int legsSaved)
        {
            await Throw(form, "T20", "T20", "T20", "S1", "S1", "S1", "T20", "T20", "T20", "S1", "S1", "S1", "T20", "T19", "D12");
            await Until(() => GameHistory.GetGamesE().Count == legsSaved && (game.IsGameOver || game.CurrentPlayer.Score == 501));
        }

        protected static async Task Until(Func<bool> condition, int seconds = 10)
        {
            var end = DateTime.UtcNow.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.UtcNow > end) throw new TimeoutException("Condition not reached.");
                await Task.Delay(20);
            }
        }
    }
}
