using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

// The board runs on a WinForms timer, so the tests share one thread's message loop.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AutomatGenerator.Tests
{
    /// <summary>
    /// Builds cell types and boards for the tests, and joins a view to a Manager as MainForm does.
    /// </summary>
    static class Support
    {
        public static Cell NewCell(int index, Color color, bool isDefault = false)
        {
            var image = new Bitmap(4, 4);
            using (Graphics g = Graphics.FromImage(image)) g.Clear(color);
            return new Cell { Index = index, Title = "Buňka " + index, Image = image, IsDefault = isDefault };
        }

        public static Manager NewManager()
        {
            var view = new AutomatView();
            // Loading a file invokes on the view, which needs its handle.
            GC.KeepAlive(view.Handle);
            var manager = new Manager();
            manager.Automat = view;
            view.History = manager.History;
            return manager;
        }

        /// <summary>
        /// Hands cell types, rules and the grid to the view through ChangeStates, as the settings
        /// dialog does.
        /// </summary>
        public static void Apply(Manager manager, List<Cell> cells, List<Rule> rules, Action<StateWithoutHistory> change = null)
        {
            StateWithoutHistory current = manager.GetStateWithoutHistory();
            StateWithoutHistory changing = current.DeepClone();
            changing.Cells = cells;
            changing.Rules = rules;
            if (change != null) change(changing);
            manager.Automat.ChangeStates(current, changing, true);
        }

        /// <summary>
        /// Runs the timer until the generation is reached, pumping messages, with a bound. The
        /// view is stopped from its Updated event, so no further tick slips in.
        /// </summary>
        public static void RunTo(AutomatView view, int generation)
        {
            AutomatUpdatedEventHandler stopAtGeneration = (sender, e) =>
            {
                if (view.Generation >= generation) view.Stop();
            };
            view.Updated += stopAtGeneration;
            view.Start();
            DateTime end = DateTime.Now.AddSeconds(20);
            while (view.TimerEnabled && DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(1);
            }
            view.Updated -= stopAtGeneration;
            view.Stop();
            Assert.Equal(generation, view.Generation);
        }
    }
}
