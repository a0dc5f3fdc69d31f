using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AldaLia.Tests
{
    /// <summary>
    /// Starts the main window as the program does, reaches its grid and menu, and answers the
    /// popups and message boxes that a job opens.
    /// </summary>
    static class Game
    {
        const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;

        public static SodukoForm Start()
        {
            var form = new SodukoForm();
            form.Show();
            return form;
        }

        public static SodukoElement[,] Grid(SodukoForm form)
        {
            return (SodukoElement[,])typeof(SodukoForm).GetField("SodukoControls", Hidden).GetValue(form);
        }

        public static Color Status(SodukoForm form)
        {
            return ((SolidBrush)typeof(SodukoForm).GetField("statusBrush", Hidden).GetValue(form)).Color;
        }

        public static void Click(SodukoForm form, params string[] path)
        {
            Menu menu = form.Menu;
            foreach (string text in path)
                menu = menu.MenuItems.Cast<MenuItem>().First(m => m.Text == text);
            ((MenuItem)menu).PerformClick();
        }

        /// <summary>A click on the cell, as the mouse gives it.</summary>
        public static void Tap(SodukoElement cell)
        {
            typeof(Control).GetMethod("OnClick", Hidden).Invoke(cell, new object[] { EventArgs.Empty });
        }

        public static Action<Menu> Pick(string text)
        {
            return menu => menu.MenuItems.Cast<MenuItem>().First(m => m.Text == text).PerformClick();
        }

        /// <summary>
        /// Runs job and, while it runs, closes each popup menu that the form opens, taking the
        /// next step on it, and closes each message box. Returns the messages shown; fails when the
        /// popups opened are not one a step. Mono reaches a shown popup only through the form's
        /// menu tracker.
        /// </summary>
        public static List<string> Answer(SodukoForm form, Action job, params Action<Menu>[] steps)
        {
            var messages = new List<string>();
            int next = 0;
            bool done = false;
            Action tick = () =>
            {
                if (done) return;
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f != form).ToList())
                {
                    messages.Add((string)box.GetType().GetField("msgbox_text", Hidden)?.GetValue(box));
                    box.Close();
                }
                object tracker = typeof(Control).GetProperty("ActiveTracker", Hidden).GetValue(form);
                if (tracker == null) return;
                var menu = (Menu)tracker.GetType().GetField("TopMenu", Hidden).GetValue(tracker);
                tracker.GetType().GetMethod("Deactivate", Hidden, null, Type.EmptyTypes, null).Invoke(tracker, null);
                if (next++ < steps.Length) steps[next - 1](menu);
            };
            using (new System.Threading.Timer(_ => { try { form.BeginInvoke(tick); } catch (InvalidOperationException) { } }, null, 100, 100))
                job();
            done = true;
            Assert.Equal(steps.Length, next);
            return messages;
        }

        public static int[] Values(SodukoElement[,] grid)
        {
            return grid.Cast<SodukoElement>().Select(c => c.Value).ToArray();
        }

        /// <summary>Every line, column and 3x3 box holds 1 to 9.</summary>
        public static void AssertSolved(SodukoElement[,] grid)
        {
            for (int k = 0; k < 9; k++)
            {
                Assert.Equal(Enumerable.Range(1, 9), Enumerable.Range(0, 9).Select(i => grid[k, i].Value).OrderBy(v => v));
                Assert.Equal(Enumerable.Range(1, 9), Enumerable.Range(0, 9).Select(i => grid[i, k].Value).OrderBy(v => v));
                Assert.Equal(Enumerable.Range(1, 9), Enumerable.Range(0, 9).Select(i => grid[k / 3 * 3 + i / 3, k % 3 * 3 + i % 3].Value).OrderBy(v => v));
            }
        }
    }
}
