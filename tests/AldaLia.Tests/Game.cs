using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AldaLia.Tests
{
    /// <summary>
    /// Starts the main window as the program does and reaches its grid and menu.
    /// </summary>
    static class Game
    {
        public static SodukoForm Start()
        {
            var form = new SodukoForm();
            form.Show();
            return form;
        }

        public static SodukoElement[,] Grid(SodukoForm form)
        {
            return (SodukoElement[,])typeof(SodukoForm).GetField("SodukoControls", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        public static MenuItem Item(SodukoForm form, params string[] path)
        {
            Menu menu = form.Menu;
            foreach (string text in path)
                menu = menu.MenuItems.Cast<MenuItem>().First(m => m.Text == text);
            return (MenuItem)menu;
        }

        public static void Click(SodukoForm form, params string[] path)
        {
            Item(form, path).PerformClick();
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
