/*
 * Checks the Pairwise extension. For each element after the first, it hands the predecessor and
 * that element to the selector, so n elements give n - 1 results and fewer than two give none.
 */
using System;
using System.Linq;
using ObraNex.ElroLin;
using Xunit;

namespace ObraNex.ElroLin.Tests
{
    public class PairwiseTests
    {
        [Fact]
        public void EachElementIsPairedWithItsPredecessor()
        {
            // Three gradient stops give two bands: 0 to 50 and 50 to 100. The middle stop appears
            // in both.
            var gradient = new[] { (0, "red"), (50, "yellow"), (100, "orange") };

            var pairs = gradient.Pairwise((a, b) => new { Lower = a, Upper = b }).ToList();

            Assert.Equal(2, pairs.Count);
            Assert.Equal((0, "red"), pairs[0].Lower);
            Assert.Equal((50, "yellow"), pairs[0].Upper);
            Assert.Equal((50, "yellow"), pairs[1].Lower);
            Assert.Equal((100, "orange"), pairs[1].Upper);
        }

        [Fact]
        public void ShortSourcesYieldNothing()
        {
            Assert.Empty(new int[0].Pairwise((a, b) => a + b));
            Assert.Empty(new[] { 1 }.Pairwise((a, b) => a + b));
        }

        [Fact]
        public void NullArgumentsThrowAtTheCall()
        {
            // Assert.Throws only makes the call and never enumerates the result. The null check
            // must therefore run when Pairwise is called, not on enumeration.
            Assert.Throws<ArgumentNullException>(() => ((int[])null).Pairwise((a, b) => a + b));
            Assert.Throws<ArgumentNullException>(() => new[] { 1 }.Pairwise<int, int>(null));
        }
    }
}
