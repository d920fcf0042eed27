/*
 * Checks two bus message behaviours. Cloning a data source message must copy its scalar values and
 * give the clone its own field list and field objects. A dead-letter message must pick its retry
 * type from how far its RetryDateTime lies ahead while copying its identifying values and payload.
 */
using Lanvetix.Models.Bus.Messages;
using Lanvetix.Models.Bus.Messages.DeadLetter;

namespace Lanvetix.Models.Tests;

public class BusMessageTests
{
    [Fact]
    public void Clone_CopiesEveryFieldIntoItsOwnObjects()
    {
        var message = new DataSourceBusMessage
        {
            CustomerId = "c1", DataSourceId = "ds1", EntityId = "e1", DateTime = new DateTime(2024, 5, 1), IsOfflineData = true
        };
        message.Fields.Add(new DataMessageField { Name = "temp", Value = "4" });

        var clone = (DataSourceBusMessage)message.Clone();
        // Changing the clone's first field and adding another must leave the original with one
        // field holding its old value, so both the list and its items were copied.
        clone.Fields[0].Value = "9";
        clone.Fields.Add(new DataMessageField());

        Assert.Equal((message.Id, "c1", "ds1", "e1", message.DateTime, true), (clone.Id, clone.CustomerId, clone.DataSourceId, clone.EntityId, clone.DateTime, clone.IsOfflineData));
        Assert.Equal("4", message.Fields[0].Value);
        Assert.Single(message.Fields);
    }

    /// <summary>
    /// Each case sets RetryDateTime that many seconds from now; a past time and a fractional delay
    /// are included, and 100 and 610 seconds both expect DeadLetterBusMessage_1m.
    /// </summary>
    [Theory]
    [InlineData(-5, typeof(DeadLetterBusMessage_1s))]
    [InlineData(3.5, typeof(DeadLetterBusMessage_2s))]
    [InlineData(100, typeof(DeadLetterBusMessage_1m))]
    [InlineData(610, typeof(DeadLetterBusMessage_1m))]
    [InlineData(20000, typeof(DeadLetterBusMessage_1h))]
    [InlineData(90000, typeof(DeadLetterBusMessage_1d))]
    public void CreateRetryMessage_PicksTheDelayTypeAndKeepsTheMessage(double secondsAway, Type expected)
    {
        var message = new DeadLetterBusMessage
        {
            CustomerId = "c1", ObjectId = "o1", RuleId = "r1", TrackingId = "t1", Data = "payload",
            RetryDateTime = DateTime.UtcNow.AddSeconds(secondsAway)
        };

        var retry = message.CreateRetryMessage();

        Assert.IsType(expected, retry);
        Assert.Equal((message.CustomerId, message.ObjectId, message.RuleId, message.TrackingId, message.Data, message.RetryDateTime),
            (retry.CustomerId, retry.ObjectId, retry.RuleId, retry.TrackingId, retry.Data, retry.RetryDateTime));
    }
}
