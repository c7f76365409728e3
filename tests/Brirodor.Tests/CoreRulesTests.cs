using System.Collections.Specialized;
using Brirodor.Core.ServiceModels.ModelItems;
using Brirodor.Core.Utils;
using Xunit;

namespace Brirodor.Tests
{
    /// <summary>
    /// The rules the parcel, registration and list jobs rest on, which need no server.
    /// </summary>
    public class CoreRulesTests
    {
        [Fact]
        public void CheckDigitKeepsAValidParcelNumberAndRefusesAWrongDigit()
        {
            // A number whose last digit checks out comes back unchanged; changing only that digit
            // from 1 to 2 yields an empty string.
            Assert.Equal("123456789011", CheckDigit.CheckPackLastNumber("123456789011"));
            Assert.Equal(string.Empty, CheckDigit.CheckPackLastNumber("123456789012"));
            // A 13-digit and an 11-digit number also come back unchanged, so these lengths pass
            // the check too.
            Assert.Equal("1234567890129", CheckDigit.CheckPackLastNumber("1234567890129"));
            Assert.Equal("12345678904", CheckDigit.CheckPackLastNumber("12345678904"));
        }

        [Fact]
        public void CheckEmailAcceptsAnAddressAndRefusesMalformedOnes()
        {
            // A missing dot in the domain part fails, as does a space in the local part.
            Assert.True(CheckEmail.CheckEmailAddress("anna.kovacs@example.hu"));
            Assert.False(CheckEmail.CheckEmailAddress("anna.kovacs@example"));
            Assert.False(CheckEmail.CheckEmailAddress("anna kovacs@example.hu"));
        }

        /// <summary>
        /// The collection turns a change of one item's property into a Reset event, and it must
        /// stop listening to items that are replaced or cleared.
        /// </summary>
        [Fact]
        public void TrulyObservableCollectionRaisesResetWhenAnItemChangesAndFollowsReplacedAndClearedItems()
        {
            var item = new GiftItem();
            var list = new TrulyObservableCollection<GiftItem>(new[] { item });
            NotifyCollectionChangedAction? raised = null;
            list.CollectionChanged += (s, e) => raised = e.Action;

            item.IsSelected = true;

            Assert.Equal(NotifyCollectionChangedAction.Reset, raised);

            var replacement = new GiftItem();
            list[0] = replacement;
            // Cleared only after the replacement, because the replace raises its own collection
            // event; from here only an item change can set it.
            raised = null;
            item.IsSelected = false;
            // The replaced item no longer raises anything, and the one that took its place does.
            Assert.Null(raised);
            replacement.IsSelected = true;
            Assert.Equal(NotifyCollectionChangedAction.Reset, raised);

            list.Clear();
            // Clear raises its own event, so the check is reset before touching the removed item.
            raised = null;
            replacement.IsSelected = false;
            Assert.Null(raised);
        }
    }
}
