/*
 * Runs CommandStack with Item entries that write "undo X" or "redo X" to a shared log. Each test
 * checks the order of operations through that log and through CanUndo and CanRedo. The tests cover
 * redo order, the loss of undone items when a new item is pushed, and a capacity limit that drops
 * the oldest item.
 */
using System.Collections.Generic;
using global::CalviVel.Controls.InkPad;
using Xunit;

namespace CalviVel.Tests.Ink
{
    // A page's undo list (Clip.Undo/Redo run it; Clip itself holds WPF strokes, which Mono lacks).
    public class UndoStackTests
    {
        /// <summary>
        /// Records each call by name instead of changing anything, so the log alone shows the order
        /// the stack ran them in.
        /// </summary>
        private class Item : CommandItem
        {
            private readonly string name;
            private readonly List<string> log;

            public Item(string name, List<string> log)
            {
                this.name = name;
                this.log = log;
            }

            public override void Undo() => log.Add("undo " + name);

            public override void Redo() => log.Add("redo " + name);
        }

        [Fact]
        public void RedoTakesTheUndoneItemsBackInTheReverseOrderOfTheirUndo()
        {
            var log = new List<string>();
            var stack = new CommandStack();
            foreach (var name in new[] { "A", "B", "C" })
                stack.Push(new Item(name, log));

            stack.Undo();
            stack.Undo();
            stack.Redo();
            stack.Redo();
            Assert.False(stack.CanRedo);
            // After both redos, C is on top again, so this undo logs "undo C".
            stack.Undo();

            Assert.Equal(new[] { "undo C", "undo B", "redo B", "redo C", "undo C" }, log);
        }

        [Fact]
        public void AnItemPushedAfterAnUndoDropsTheUndoneOnes()
        {
            var log = new List<string>();
            var stack = new CommandStack();
            stack.Push(new Item("A", log));
            stack.Push(new Item("B", log));
            stack.Undo();
            // Pushing D after B was undone discards B, so the next two undos log D and then A.
            stack.Push(new Item("D", log));

            Assert.False(stack.CanRedo);
            stack.Undo();
            stack.Undo();
            Assert.False(stack.CanUndo);
            Assert.Equal(new[] { "undo B", "undo D", "undo A" }, log);
        }

        [Fact]
        public void AFullStackDropsItsOldestItem()
        {
            var log = new List<string>();
            // With capacity 2, pushing C drops A, so only two undos, C then B, are possible.
            var stack = new CommandStack(2);
            foreach (var name in new[] { "A", "B", "C" })
                stack.Push(new Item(name, log));

            stack.Undo();
            stack.Undo();

            Assert.False(stack.CanUndo);
            Assert.Equal(new[] { "undo C", "undo B" }, log);
        }
    }
}
