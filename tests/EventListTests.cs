/*
 * Checks that EventList raises a specific event for each edit, followed by Changed, and reports
 * the index the item gets or had. xUnit builds a new instance for each test, so every test starts
 * with an empty list and an empty log.
 */
using System.Collections.Generic;
using GarviTo.MediaMaster;
using Xunit;

namespace Tests
{
    public class EventListTests
    {
        private readonly EventList<string> list = new EventList<string>();
        private readonly List<string> log = new List<string>();

        /// <summary>
        /// Each handler logs "kind item@index", so a single assertion checks both event order and
        /// indices.
        /// </summary>
        public EventListTests()
        {
            list.ItemAdded += (s, e) => log.Add("added " + e.Item + "@" + e.Index);
            list.ItemRemoved += (s, e) => log.Add("removed " + e.Item + "@" + e.Index);
            list.ItemSet += (s, e) => log.Add("set " + e.Item + "@" + e.Index);
            list.ItemsCleared += (s, e) => log.Add("cleared");
            list.Changed += (s, e) => log.Add("changed");
        }

        [Fact]
        public void AddAndInsertRaiseTheIndexTheItemGets()
        {
            list.Add("a");
            list.Add("b");
            list.Insert(1, "c");
            Assert.Equal(new[] { "a", "c", "b" }, list);
            // "c" is reported at index 1 even though "b" shifts to index 2.
            Assert.Equal(new[] { "added a@0", "changed", "added b@1", "changed", "added c@1", "changed" }, log);
        }

        [Fact]
        public void RemoveAndRemoveAtRaiseTheIndexTheItemHad()
        {
            list.Add("a");
            list.Add("b");
            list.Add("c");
            // Clearing the log leaves only the removal events to check.
            log.Clear();
            Assert.True(list.Remove("b"));
            list.RemoveAt(1);
            // A missing item returns false and must log nothing.
            Assert.False(list.Remove("x"));
            Assert.Equal(new[] { "a" }, list);
            // After "b" is removed, "c" has moved to index 1, so RemoveAt(1) removes it.
            Assert.Equal(new[] { "removed b@1", "changed", "removed c@1", "changed" }, log);
        }

        [Fact]
        public void ClearRaisesClearedThenChanged()
        {
            list.Add("a");
            log.Clear();
            list.Clear();
            Assert.Empty(list);
            Assert.Equal(new[] { "cleared", "changed" }, log);
        }

        [Fact]
        public void IndexerRaisesSetOrRemovedAndAdded()
        {
            list.Add("a");
            list.Add("b");
            log.Clear();
            list[1] = "c";
            list.AddAndRemoveOnSet = true;
            list[0] = "d";
            Assert.Equal(new[] { "d", "c" }, list);
            // With AddAndRemoveOnSet on, the indexer raises a removal and then an addition, and
            // only one Changed follows them.
            Assert.Equal(new[] { "set c@1", "changed", "removed a@0", "added d@0", "changed" }, log);
        }
    }
}
