using System.Linq;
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
                Assert.Equal(new[] { 3, 5, 0, 0, 0, 0, 0, 4, 7 }, Enumerable.Range(0, 9).Select(i => grid[i, 0].Value));
                Assert.All(grid.Cast<SodukoElement>(), c => Assert.Equal(c.Value == 0, c.Enabled));
            }
        }
    }
}
