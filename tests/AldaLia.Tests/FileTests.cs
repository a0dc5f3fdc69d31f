/*
 * Checks that a grid survives a round trip through an XML file. Cells are changed, written by
 * SaveToFile or by File > Exit, then read back through the same steps as File > Load and compared
 * by digit, lock state and notes. Each test opens its own form through Game.Start and disposes of
 * it at the end.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace AldaLia.Tests
{
    public class FileTests
    {
        static string[] Cells(SodukoElement[,] grid)
        {
            // Flattens the 9x9 grid into one string per cell, such as "8 True " for an entry
            // without notes, so a single Assert.Equal compares the digit, Enabled flag and notes
            // of all 81 cells in order.
            return grid.Cast<SodukoElement>().Select(c => c.Value + " " + c.Enabled + " " + c.Annotations).ToArray();
        }

        /// <summary>What File > Load does with the file picked.</summary>
        static void Load(SodukoForm form, string file)
        {
            form.ResetItems();
            new XMLDataWriter().LoadData(file, Game.Grid(form));
        }

        [Fact]
        public void SaveThenLoadBringsTheGridBack()
        {
            using (var form = Game.Start())
            {
                var grid = Game.Grid(form);
                grid[2, 0].Value = 8;
                grid[3, 0].Annotations = "2,6";
                var saved = Cells(grid);
                string file = Path.GetTempFileName();
                form.SaveToFile(file);
                Load(form, file);
                Assert.Equal(saved, Cells(grid));
            }
        }

        [Fact]
        public void SaveSolLocksTheFilledCellsAsClues()
        {
            using (var form = Game.Start())
            {
                var grid = Game.Grid(form);
                grid[2, 0].Value = 8;
                // Save Sol runs inside Answer with no popup steps, so any message box it shows is
                // closed; after the round trip the filled cells must come back locked.
                Game.Answer(form, () => Game.Click(form, "File", "Save Sol"));
                string file = Path.GetTempFileName();
                form.SaveToFile(file);
                Load(form, file);
                Assert.False(grid[2, 0].Enabled);
                Assert.All(grid.Cast<SodukoElement>(), c => Assert.Equal(c.Value == 0, c.Enabled));
            }
        }

        [Fact]
        public void ExitSavesTheGridBesideTheProgram()
        {
            // Deleting the file first means the later load can only succeed on what Exit writes
            // next to the program's assembly.
            string file = Path.Combine(Path.GetDirectoryName(typeof(SodukoForm).Assembly.Location), "okudos.xml");
            File.Delete(file);
            using (var form = Game.Start())
            {
                var saved = Cells(Game.Grid(form));
                Game.Click(form, "File", "Exit");
                Assert.False(form.Visible);
                using (var again = Game.Start())
                {
                    Load(again, file);
                    Assert.Equal(saved, Cells(Game.Grid(again)));
                }
            }
        }
    }
}
