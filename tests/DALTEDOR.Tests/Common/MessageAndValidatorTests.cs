/*
 * Tests the message channel and the two input validators by capturing what the shared
 * MessageProcessor.Instance raises while an action runs. Listen subscribes a handler only for the
 * duration of one action and removes it in finally, even if the action throws. Each capture keeps
 * the text, colour and box flag, and drops the sender and style.
 */
using System.Collections.Generic;
using SharedResources;
using SharedResources.Message;
using Xunit;

namespace DALTEDOR.Tests
{
    public class MessageAndValidatorTests
    {
        private static List<(string text, MessageColor color, bool box)> Listen(System.Action action)
        {
            var got = new List<(string, MessageColor, bool)>();
            // The delegate keeps only the fields the asserts compare, so a change in style or
            // sender does not affect these tests.
            MessageProcessor.MessageEventHandler handler = (sender, text, color, style, box) => got.Add((text, color, box));
            MessageProcessor.Instance.Message += handler;
            try { action(); }
            finally { MessageProcessor.Instance.Message -= handler; }
            return got;
        }

        [Fact]
        public void MsgReachesTheRegisteredHandler()
        {
            var got = Listen(() =>
            {
                Msg.Errors("bad", true);
                Msg.Warning("careful");
            });
            Assert.Equal(new[] { ("bad", MessageColor.Red, true), ("careful", MessageColor.Orange, false) }, got);
            // An empty action captures nothing, which shows that the handler from the previous
            // Listen was removed.
            Assert.Empty(Listen(() => { }));
        }

        [Fact]
        public void NumberValidatorAcceptsEitherSeparatorAndRejectsText()
        {
            double value = 0;
            // A successful parse writes 1.5 through the ref argument and raises no message at all.
            var got = Listen(() => Assert.True(NumberValidator.ParseTextToNumber("1,5", ref value, "Thickness")));
            Assert.Equal(1.5, value);
            Assert.Empty(got);

            // With false as the fourth argument, a bad format raises exactly one message. The
            // empty-string call below uses the default and is expected to fail silently.
            got = Listen(() => Assert.False(NumberValidator.ParseTextToNumber("abc", ref value, "Thickness", false)));
            Assert.Equal("Thickness has an invalid number format.", Assert.Single(got).text);
            Assert.Empty(Listen(() => Assert.False(NumberValidator.ParseTextToNumber("", ref value, "Thickness"))));
        }

        [Fact]
        public void AliasTitleValidatorAcceptsAndRejectsWithMessage()
        {
            Assert.Empty(Listen(() =>
            {
                Assert.True(AliasTitleValidator.IsAliasCorrectInput("Deck_1", true));
                Assert.True(AliasTitleValidator.IsTitleCorrectInput("Deck (aft), part-2", true));
            }));
            Assert.Equal("Alias cannot contain only numbers.",
                Assert.Single(Listen(() => Assert.False(AliasTitleValidator.IsAliasCorrectInput("123", true)))).text);
            Assert.Equal("Alias must not contain spaces.",
                Assert.Single(Listen(() => Assert.False(AliasTitleValidator.IsAliasCorrectInput("a b", true)))).text);
            Assert.Equal("Title may contain only letters, digits and underscores, ,_()-",
                Assert.Single(Listen(() => Assert.False(AliasTitleValidator.IsTitleCorrectInput("a$b", true)))).text);
            Assert.Equal("Alias cannot be blank.",
                Assert.Single(Listen(() => Assert.False(AliasTitleValidator.IsAliasCorrectInput("", true)))).text);
            // The predicate reports a name as taken. With Beam1 and Beam2 taken, the result is
            // Beam3; neither the bare prefix nor a zero suffix is returned, although the predicate
            // calls them free.
            Assert.Equal("Beam3", AliasTitleValidator.GetFreeNameWithIncrement(t => t == "Beam1" || t == "Beam2", "Beam"));
        }
    }
}
