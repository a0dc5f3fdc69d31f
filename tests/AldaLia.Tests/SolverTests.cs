/*
 * Tests the solver through File > Solve, through Help > Hint and directly through SodukoSolver.
 * Results are judged with Game.AssertSolved, which wants 1 to 9 in every line, column and box.
 * Puzzles come from the starting grid, a fixed digit string and File > New > Easy.
 */
using System.Linq;
using Xunit;

namespace AldaLia.Tests
{
    public class SolverTests
    {
        [Fact]
        public void SolveFillsPb1AndKeepsClues()
        {
            using (var form = Game.Start())
            {
                var grid = Game.Grid(form);
                var clues = Game.Values(grid);
                Game.Click(form, "File", "Solve");
                Game.AssertSolved(grid);
                var solved = Game.Values(grid);
                // Every cell that held a clue keeps its digit; cells are indexed over the
                // flattened grid.
                Assert.All(Enumerable.Range(0, 81).Where(k => clues[k] != 0), k => Assert.Equal(clues[k], solved[k]));

                // A File > New > Hard puzzle, row by row, that the guessing once filled with clashes.
                string hard = "800100000010067040000008000000024970700000004049670000000400000060750090000006002";
                for (int k = 0; k < 81; k++)
                {
                    // k % 9 picks the column and k / 9 the row, so k = 10 puts hard[10], a 1, into
                    // grid[1, 1]; only the zeros stay unlocked, as clues would leave them.
                    grid[k % 9, k / 9].Value = hard[k] - '0';
                    grid[k % 9, k / 9].Enabled = hard[k] == '0';
                }
                Game.Click(form, "File", "Solve");
                Game.AssertSolved(grid);
            }
        }

        [Fact]
        public void HintFillsOnlyDigitsOfTheSolution()
        {
            using (var form = Game.Start())
            {
                var grid = Game.Grid(form);
                var before = Game.Values(grid);
                Game.Click(form, "Help", "Hint");
                var hinted = Game.Values(grid);
                // Solve after Hint gives the full solution to compare against: each changed cell
                // must have been blank and now hold its solved digit, and at least one cell must
                // change.
                Game.Click(form, "File", "Solve");
                var solution = Game.Values(grid);
                var changed = Enumerable.Range(0, 81).Where(k => hinted[k] != before[k]).ToList();
                Assert.NotEmpty(changed);
                Assert.All(changed, k => { Assert.Equal(0, before[k]); Assert.Equal(solution[k], hinted[k]); });
            }
        }

        [Fact]
        public void BlockedTellsAnUnsolvableMoveApart()
        {
            using (var form = Game.Start())
            {
                var grid = Game.Grid(form);
                Assert.True(new SodukoSolver(grid, true).Solve(true));
                // 2 is a candidate of the third cell of the top row, whose solution is 8.
                grid[2, 0].Value = 2;
                // The result is false here although 2 clashes with nothing, so Solve(true) reports
                // a move that leaves no solution, not only a direct clash.
                Assert.False(new SodukoSolver(grid, true).Solve(true));
            }
        }

        [Fact]
        public void NewEasyLeavesLockedCluesThatSolve()
        {
            using (var form = Game.Start())
            {
                var grid = Game.Grid(form);
                Game.Click(form, "File", "New", "Easy");
                var cells = grid.Cast<SodukoElement>().ToList();
                Assert.All(cells, c => Assert.Equal(c.Value == 0, c.Enabled));
                // 40 to 44 cells are asked for, blanked in pairs; the centre blanks one for two.
                Assert.InRange(cells.Count(c => c.Value == 0), 39, 44);
                Game.Click(form, "File", "Solve");
                Game.AssertSolved(grid);
            }
        }
    }
}
