/*
 * Checks how MldTestActions orders and filters its actions. The Action helper builds an action
 * from an execution type and a load percentage. It stores the drop height in ArrayData slot 20 and
 * the isometric percentage in slot 21, which are the values the sorting reads for drop jumps and
 * isometric actions.
 */
using System.Collections.Generic;
using System.Linq;
using ObraNex.Data.ORM;
using Xunit;
using Exec = ObraNex.Data.ORM.MldAction.ExecutionTypeEnum;

namespace ObraNex.Data.Tests
{
    public class TestActionsTests
    {
        private static MldAction Action(Exec type, double load, double isoPercent = 0, double dropHeight = 0)
        {
            var action = new MldAction { Ausfuehrung = type, LastinProzent = load };
            action.ArrayData[20] = dropHeight;
            action.ArrayData[21] = isoPercent;
            return action;
        }

        [Fact]
        public void SortedListFollowsTheDisplayOrder()
        {
            var elastoHigh = Action(Exec.elasto, 120);
            var elastoLow = Action(Exec.elasto, 90);
            var statoHigh = Action(Exec.stato, 130);
            var statoLow2 = Action(Exec.stato, 100);
            var statoLow1 = Action(Exec.stato, 80);
            var drop40 = Action(Exec.reaktiv, 0, dropHeight: 40);
            var drop20 = Action(Exec.reaktiv, 0, dropHeight: 20);
            var iso100 = Action(Exec.ignore, 0, isoPercent: 100);
            var iso70 = Action(Exec.ignore, 0, isoPercent: 70);
            var right = Action(Exec.einbeinRechts, 100);
            var left = Action(Exec.einbeinLinks, 120);
            var undefined = Action(Exec.undefiniert, 50);
            var noIsoPercent = Action(Exec.ignore, 10);
            var actions = new MldTestActions
            {
                ActionList = new List<MldAction> { elastoHigh, right, drop40, statoHigh, iso100, undefined, statoLow2, left, elastoLow, noIsoPercent, drop20, iso70, statoLow1 }
            };

            // 110 is the load limit that splits stato and elasto actions into a lower group and a
            // higher group.
            var sorted = actions.getSortedActionList(110);

            // The expected order runs as follows. Stato actions below the limit come first, sorted
            // by load (80, then 100), then elasto below it (90). Next come stato at or above the
            // limit (130), then elasto (120). Drop jumps follow by height (20, then 40), then
            // isometric actions by percentage (70, then 100). Single-leg actions come next with
            // left before right. The isometric action without a percentage comes next, and
            // undefiniert is last.
            Assert.Equal(new[] { statoLow1, statoLow2, elastoLow, statoHigh, elastoHigh, drop20, drop40, iso70, iso100, left, right, noIsoPercent, undefined }, sorted);
            // The single-leg list keeps ActionList order, so right comes before left here, unlike
            // in the sorted list.
            Assert.Equal(new[] { right, left }, actions.getSingleLegList());
        }

        [Fact]
        public void LoadLimitSplitsEachTypeIntoTwoLists()
        {
            // A load of exactly 110 belongs to the MKO list and 109.9 to the SKO list. The limit
            // itself therefore counts as high.
            var atLimit = Action(Exec.elasto, 110);
            var below = Action(Exec.elasto, 109.9);
            var actions = new MldTestActions { ActionList = new List<MldAction> { atLimit, below, Action(Exec.stato, 110) } };

            Assert.Equal(new[] { below }, actions.getElastoSKOList());
            Assert.Equal(new[] { atLimit }, actions.getElastoMKOList());
            Assert.Single(actions.getStatoMKOList());
            Assert.Empty(actions.getStatoSKOList());
            // An MldTestActions built with no actions sorts to an empty list.
            Assert.Empty(new MldTestActions().getSortedActionList(110));
        }
    }
}
