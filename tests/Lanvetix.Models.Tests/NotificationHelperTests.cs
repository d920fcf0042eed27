/*
 * Exercises the notification extension helpers: naming who dismissed a notification, gathering the
 * ids of everyone who dismissed any notification, flattening comments into one string, and
 * deciding whether a user may dismiss a notification. Every case builds its notifications inline,
 * mostly through Dismissed, so the expectations depend only on the ids and the lists passed in.
 */
using Lanvetix.Models.Extensions;

namespace Lanvetix.Models.Tests;

public class NotificationHelperTests
{
    /// <summary>
    /// Sets IsDismissed to true and adds one dismissal per id; with no ids the Dismissals list is
    /// empty.
    /// </summary>
    private static Notification Dismissed(params string[] byIds) => new()
    {
        IsDismissed = true,
        Dismissals = byIds.Select(id => new NotificationDismissal { DismissedByUserId = id }).ToList()
    };

    [Fact]
    public void NotificationHelpers_NameDismissersAndFlattenComments()
    {
        var users = new List<IdName> { new() { Id = "u1", Name = "Ada" } };
        var entities = new List<IdName> { new() { Id = "e1", Name = "Badge 7" } };
        // Holds a two-dismisser entry, an item dismisser, an empty id, a repeated "u1" and an
        // entry with no dismissals; the expected result at 23 leaves out "u2", the empty id and
        // the second "u1".
        var notifications = new List<Notification> { Dismissed("u1", "u2"), Dismissed("e1"), Dismissed(""), Dismissed("u1"), new() { Dismissals = new() } };
        var comments = new List<NotificationComment> { new() { UserFullName = "A", Comment = "hi" }, new() { UserFullName = "B", Comment = "ok" } };

        // The first dismissal id, "u1", is found in the users list, so the user's name comes back.
        Assert.Equal("Ada", notifications[0].DismissedBy(users, entities).Name);
        Assert.Equal(new[] { "e1", "u1" }, notifications.ItemIdsThatDismissedNotifications().OrderBy(x => x));
        // Each comment becomes "name - text", and the pieces are joined with ", "; an empty list
        // gives an empty string.
        Assert.Equal("A - hi, B - ok", comments.Flattened());
        Assert.Equal("", new List<NotificationComment>().Flattened());
    }

    [Fact]
    public void IsUserDismissable_NeedsADismissibleUserOrGroup_AbsentListsHoldNone()
    {
        // A notification whose lists were never set counts as not dismissable, while one
        // dismissible group is enough.
        Assert.False(new Notification().IsUserDismissable);
        Assert.True(new Notification { DismissibleGroupIds = new() { new NotificationRecipient { Id = "g1" } } }.IsUserDismissable);
    }

    /// <summary>
    /// Rows: not dismissed gives null; an id found among the items gives the item's name; an
    /// unknown id gives "System"; no dismissal with a timeout 5 minutes past gives "Timeout", and a
    /// timeout still ahead gives "System".
    /// </summary>
    [Theory]
    [InlineData(false, "u1", null, null)]
    [InlineData(true, "e1", null, "Badge 7")]
    [InlineData(true, "gone", null, "System")]
    [InlineData(true, null, -5, "Timeout")]
    [InlineData(true, null, 5, "System")]
    public void DismissedBy_FallsBackFromUsersToItemsToTimeoutOrSystem(bool isDismissed, string byId, int? timeoutMinutes, string expected)
    {
        var notification = byId == null ? new Notification { IsDismissed = isDismissed, Dismissals = new() } : Dismissed(byId);
        // Needed because Dismissed always sets IsDismissed to true, and the first row expects
        // false.
        notification.IsDismissed = isDismissed;
        // The timeout is taken from the current UTC time, and a 5-minute margin keeps it clearly
        // past or clearly ahead.
        notification.Timeout = timeoutMinutes == null ? null : DateTime.UtcNow.AddMinutes(timeoutMinutes.Value);

        var by = notification.DismissedBy(new List<IdName> { new() { Id = "u1", Name = "Ada" } }, new List<IdName> { new() { Id = "e1", Name = "Badge 7" } });

        Assert.Equal(expected, by?.Name);
    }
}
