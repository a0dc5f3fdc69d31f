/*
 * Drives the main window as a player does. Menu items are clicked through Game.Click and cells
 * through Game.Tap. Popup choices go through Game.Answer, which closes each popup the form opens,
 * applies the next Pick to it and collects the text of any message box. The tests cover the
 * starting puzzle, digit entry, notes, the Basic and Total helpers, the completion message, Create
 * and Restart.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace AldaLia.Tests
{
    public class FormTests
    {
        [Fact]
        public void StartShowsPb1WithLockedClues()
        {
            using (var form = Game.Start())
            {
                var grid = Game.Grid(form);
                Assert.Equal(81, form.Controls.OfType<SodukoElement>().Count());
                // The first index walks across the top row: grid[i, 0] for i from 0 to 8 gives the
                // starting puzzle's first line.
                Assert.Equal(new[] { 3, 5, 0, 0, 0, 0, 0, 4, 7 }, Enumerable.Range(0, 9).Select(i => grid[i, 0].Value));
                Assert.All(grid.Cast<SodukoElement>(), c => Assert.Equal(c.Value == 0, c.Enabled));
            }
        }

        [Fact]
        public void PopupEntersADigitAndTheBlankClearsIt()
        {
            using (var form = Game.Start())
            {
                var grid = Game.Grid(form);
                List<string> items = null;
                // The step records the popup's item texts before picking 9; the empty item heads
                // the list and is the one that later clears the cell.
                Game.Answer(form, () => Game.Tap(grid[2, 0]),
                    m => { items = m.MenuItems.Cast<MenuItem>().Select(i => i.Text).ToList(); Game.Pick("9")(m); });
                Assert.Equal(new[] { "", "1", "2", "3", "4", "5", "6", "7", "8", "9", "Notes" }, items);
                Assert.Equal(9, grid[2, 0].Value);
                Assert.Equal(Color.Green, grid[2, 0].ForeColor);
                Game.Answer(form, () => Game.Tap(grid[2, 0]), Game.Pick(""));
                Assert.Equal(0, grid[2, 0].Value);
                // A clue opens no popup.
                Game.Answer(form, () => Game.Tap(grid[0, 0]));
            }
        }

        [Fact]
        public void NotesAreTickedAndUnticked()
        {
            using (var form = Game.Start())
            {
                var cell = Game.Grid(form)[2, 0];
                // Three taps give six popups. Each tap opens the digit menu, picking Notes opens a
                // second menu, and the digit picked there is ticked, so Answer needs the steps in
                // exactly this pairing.
                Game.Answer(form, () => { for (int k = 0; k < 3; k++) Game.Tap(cell); },
                    Game.Pick("Notes"), Game.Pick("2"), Game.Pick("Notes"), Game.Pick("5"),
                    Game.Pick("Notes"), Game.Pick("9"));
                Assert.Equal("2,5,9", cell.Annotations);
                // Picking a digit that is already noted removes it and leaves the others in order.
                Game.Answer(form, () => Game.Tap(cell), Game.Pick("Notes"), Game.Pick("5"));
                Assert.Equal("2,9", cell.Annotations);
            }
        }

        [Fact]
        public void BasicTicksTheDigitsAroundAndClearsAClash()
        {
            using (var form = Game.Start())
            {
                var grid = Game.Grid(form);
                Game.Click(form, "Help", "Interactive", "Basic");
                grid[1, 1].Value = 9;   // the player's own digits, in the box
                grid[2, 2].Value = 1;   // and in the line
                List<MenuItem> items = null;
                var messages = Game.Answer(form, () => Game.Tap(grid[2, 0]),
                    m => { items = m.MenuItems.Cast<MenuItem>().ToList(); Game.Pick("1")(m); });
                // Basic ticks every digit already in the tapped cell's line, column or box, 1 and
                // 9 included. Only the clue digits are also disabled, so the player's own 1 stays
                // pickable.
                Assert.Equal(new[] { "1", "3", "4", "5", "6", "7", "9" }, items.Where(i => i.Checked).Select(i => i.Text));
                Assert.Equal(new[] { "3", "4", "5", "6", "7" }, items.Where(i => !i.Enabled).Select(i => i.Text));
                // Choosing 1 clashes with the player's 1 at [2, 2]; one message names the clash
                // and the cell is set back to 0.
                Assert.Equal(new[] { "check line 3" }, messages);
                Assert.Equal(0, grid[2, 0].Value);
            }
        }

        [Fact]
        public void TotalTurnsRedWhenAMoveLeavesNoSolution()
        {
            using (var form = Game.Start())
            {
                var cell = Game.Grid(form)[2, 0];
                // 2 breaks no line, column or box here, but the solution holds 8.
                Game.Answer(form, () => Game.Tap(cell), Game.Pick("2"));
                // Total checks whether the grid can still be solved: the status is red after the
                // wrong 2, blue once it is cleared and red again when it returns, so each pick
                // reruns the check.
                Game.Click(form, "Help", "Interactive", "Total");
                Assert.Equal(Color.Red, Game.Status(form));
                Game.Answer(form, () => Game.Tap(cell), Game.Pick(""));
                Assert.Equal(Color.Blue, Game.Status(form));
                Game.Answer(form, () => Game.Tap(cell), Game.Pick("2"));
                Assert.Equal(Color.Red, Game.Status(form));
            }
        }

        [Fact]
        public void TheLastRightDigitShowsGreat()
        {
            using (var form = Game.Start())
            {
                var grid = Game.Grid(form);
                Game.Click(form, "File", "Solve");
                grid[2, 0].Value = 0;
                // After Solve, blanking one cell and entering its solved digit completes the grid,
                // which shows exactly one message.
                Assert.Equal(new[] { "GREAT !" }, Game.Answer(form, () => Game.Tap(grid[2, 0]), Game.Pick("8")));
            }
        }

        [Fact]
        public void CreateEmptiesAndUnlocksEveryCell()
        {
            using (var form = Game.Start())
            {
                var grid = Game.Grid(form);
                grid[2, 0].Annotations = "1,2";
                Game.Click(form, "File", "Create");
                Assert.All(grid.Cast<SodukoElement>(), c => Assert.Equal("0 True ", c.Value + " " + c.Enabled + " " + c.Annotations));
            }
        }

        [Fact]
        public void RestartClearsTheEntriesAndKeepsTheClues()
        {
            using (var form = Game.Start())
            {
                var grid = Game.Grid(form);
                // At start only clues are filled, so these values are the clue set that Restart
                // must bring back.
                var clues = Game.Values(grid);
                grid[2, 0].Value = 8;
                grid[3, 0].Annotations = "1,2";
                Game.Click(form, "File", "Restart");
                Assert.Equal(clues, Game.Values(grid));
                Assert.Equal("", grid[3, 0].Annotations);
                Assert.All(grid.Cast<SodukoElement>(), c => Assert.Equal(c.Value == 0, c.Enabled));
            }
        }
    }
}
