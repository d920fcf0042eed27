/*
 * Checks how a profile resolves per-object permissions, how a par level decides whether it watches
 * a location and where its current level falls, how a location hierarchy searches its subtree, and
 * how a simulation step becomes a schedule. Every object is built in memory, and each test reads
 * one computed member or method of it.
 */
using Lanvetix.Models.Extensions;

namespace Lanvetix.Models.Tests;

public class ProfileParLevelTests
{
    [Fact]
    public void ProfilePermissions_UseTheObjectEntryElseTheDefault()
    {
        // "r1" is listed twice with None first, and the test expects None, so the first matching
        // entry wins; an id missing from a list falls back to that kind's default.
        var profile = new Profile
        {
            DefaultReportPermission = Permission.Read,
            DefaultDashboardPermission = Permission.None,
            DefaultEntityModelPermission = Permission.Read | Permission.Update,
            ReportPermissions = new() { new() { ObjectId = "r1", Permission = Permission.None }, new() { ObjectId = "r1", Permission = Permission.Delete } },
            DashboardPermissions = new() { new() { ObjectId = "d1", Permission = Permission.Create } },
            EntityModelPermissions = new() { new() { ObjectId = "m1", Permission = Permission.Delete } }
        };

        Assert.Equal(Permission.None, profile.GetReportPermission("r1"));
        Assert.Equal(Permission.Read, profile.GetReportPermission("r2"));
        Assert.Equal(Permission.Create, profile.GetDashboardPermission("d1"));
        // "m1" only appears in the entity model list, so a dashboard lookup for it ignores that
        // list and gets the dashboard default, None.
        Assert.Equal(Permission.None, profile.GetDashboardPermission("m1"));
        Assert.Equal(Permission.Delete, profile.GetEntityModelPermission("m1"));
        Assert.Equal(Permission.Read | Permission.Update, profile.GetEntityModelPermission("d1"));
    }

    /// <summary>
    /// Rows: with no parent and no collective monitoring, even the listed "l1" is not monitored; a
    /// null location is never monitored; with a parent set, "l1" matches by id and "l2" matches
    /// through group "g1"; "l3" fails as a collective root.
    /// </summary>
    [Theory]
    [InlineData(null, false, "l1", false)]
    [InlineData("", true, null, false)]
    [InlineData("parent", false, "l1", true)]
    [InlineData("parent", false, "l2", true)]
    [InlineData("", true, "l3", false)]
    public void IsMonitoringLocation_ChecksRootIdsThenGroups(string parentId, bool collectively, string locationId, bool expected)
    {
        var parLevel = new ParLevel
        {
            ParentParLevelId = parentId, MonitorLocationsCollectively = collectively,
            MonitoredLocations = new() { "l1" }, MonitoredLocationGroups = new() { "g1" }
        };
        // Only "l2" gets groups, g0 and g1, so it can match only through g1; every other location
        // has an empty group list.
        var location = locationId == null ? null : new Location { Id = locationId, GroupIds = locationId == "l2" ? new() { "g0", "g1" } : new() };

        Assert.Equal(expected, parLevel.IsMonitoringLocation(location));
    }

    /// <summary>
    /// With no parent and no collective monitoring the status is NotApplicable whatever the level;
    /// otherwise the level is compared with 2..5, both bounds inclusive: 1 is below, 2 and 5 are in
    /// range, 6 is above.
    /// </summary>
    [Theory]
    [InlineData(null, false, 0u, ParLevelStatus.NotApplicable)]
    [InlineData("parent", false, 1u, ParLevelStatus.BelowRange)]
    [InlineData(null, true, 2u, ParLevelStatus.InRange)]
    [InlineData(null, true, 5u, ParLevelStatus.InRange)]
    [InlineData(null, true, 6u, ParLevelStatus.AboveRange)]
    public void CurrentStatus_ComparesWithInclusiveBounds(string parentId, bool collectively, uint level, ParLevelStatus expected)
    {
        var parLevel = new ParLevel { ParentParLevelId = parentId, MonitorLocationsCollectively = collectively, MinimumLevel = 2, MaximumLevel = 5, CurrentLevel = level };

        Assert.Equal(expected, parLevel.CurrentStatus);
    }

    [Fact]
    public void IsMemberOfHierarchy_SearchesEveryDescendant()
    {
        // The tree is root with children a and b, and b has the child b1, so b1 sits two levels
        // down.
        var root = new LocationHierarchy
        {
            Id = "root",
            SubLocationHierarchies = new()
            {
                new() { Id = "a", SubLocationHierarchies = new() },
                new() { Id = "b", SubLocationHierarchies = new() { new() { Id = "b1", SubLocationHierarchies = new() } } }
            }
        };

        Assert.True(root.IsMemberOfHierarchy("root"));
        Assert.True(root.IsMemberOfHierarchy("b1"));
        Assert.False(root.IsMemberOfHierarchy("c"));
        // The search looks only downward from the node it starts at, so "a" does not find its
        // sibling's child "b1".
        Assert.False(root.SubLocationHierarchies[0].IsMemberOfHierarchy("b1"));
    }

    [Fact]
    public void GetSchedule_RunsTheStepOnItsDaysAndTime()
    {
        var step = new SimulationStep
        {
            Id = "s1", EntityId = "e1", Action = SimulationActions.TemperatureC, ActionValue = "4.5",
            ExecutionTime = new DateTime(2024, 1, 1, 6, 30, 0), ExecutionDays = DaysOfWeekFlags.Monday | DaysOfWeekFlags.Friday
        };

        // Passing null as the time zone still gives a schedule.
        var schedule = Assert.IsType<SimulationStepSchedule>(step.GetSchedule(null));

        // Id, entity id and action value are copied, and StartDateTime is the step's execution
        // time; Action and Days are compared as raw numbers.
        Assert.Equal(("s1", "e1", 2, "4.5", (DaysOfWeekFlags)34, step.ExecutionTime), (schedule.Id, schedule.EntityId, schedule.Action, schedule.ActionDetail, schedule.Days, schedule.StartDateTime));
        // A null time zone falls back to the UTC zone id, and the schedule is active on specific
        // days.
        Assert.Equal((true, ScheduleFrequency.SpecificDays, TimeZoneInfo.Utc.Id), (schedule.IsActive, schedule.ScheduleFrequency, schedule.TimeZone));
        // A given zone id is passed through unchanged.
        Assert.Equal("Europe/Paris", step.GetSchedule("Europe/Paris").TimeZone);
    }
}
