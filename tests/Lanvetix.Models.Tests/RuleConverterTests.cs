/*
 * Deserializes rules and filter condition groups with Newtonsoft.Json, using three custom
 * converters that choose each trigger, action or condition class from its type-name property. One
 * test checks that each name maps to the expected class with its fields filled in, and that the
 * property name is matched in any letter case. The other checks which exception type comes out for
 * an unknown, missing or unhandled name.
 */
using Lanvetix.Models.JsonConverters;
using Lanvetix.Models.Rules;
using Lanvetix.Models.Rules.Conditions;
using Lanvetix.Models.Rules.RuleActions;
using Lanvetix.Models.Rules.Triggers;
using Newtonsoft.Json;

namespace Lanvetix.Models.Tests;

public class RuleConverterTests
{
    /// <summary>
    /// Shared by both tests, with one converter each for triggers, conditions and actions.
    /// </summary>
    private static readonly JsonSerializerSettings Settings = new()
    {
        Converters = { new RuleTriggerConverter(), new RuleConditionConverter(), new RuleActionConverter() }
    };

    [Fact]
    public void Converters_ReadEachTypeNameAsItsConcreteClass()
    {
        // The JSON spells the type property as "TriggerType", "triggertype" and "actionType", so
        // the converters must find it in any letter case.
        var rule = JsonConvert.DeserializeObject<Rule>("""
            {
              "Name": "r",
              "Triggers": [
                { "TriggerType": "ParLevelBelowRange", "ParStatus": "BelowRange" },
                { "triggertype": "MilestoneChanged", "MilestoneId": "m1" }
              ],
              "Actions": [ { "actionType": "UpdateMilestone", "MilestoneId": "m2" }, { "ActionType": "CheckOut" } ]
            }
            """, Settings)!;
        // Conditions are read inside a group, so the condition converter also applies to nested
        // lists.
        var group = JsonConvert.DeserializeObject<FilterConditionGroup>("""
            { "Conditions": [ { "ConditionType": "ExtendedTransitionCondition", "FieldId": "f1" }, { "ConditionType": "LookUpCondition" } ] }
            """, Settings)!;

        var parLevel = Assert.IsType<ParLevelStatusChangeRuleTrigger>(rule.Triggers[0]);
        // Three trigger names share one class, so the class keeps the name it was read with.
        Assert.Equal(RuleTriggerType.ParLevelBelowRange, parLevel.TriggerType);
        Assert.Equal(ParLevelStatus.BelowRange, parLevel.ParStatus);
        Assert.Equal("m1", Assert.IsType<MilestoneChangeRuleTrigger>(rule.Triggers[1]).MilestoneId);
        Assert.Equal("m2", Assert.IsType<UpdateWorkflowMilestoneAction>(rule.Actions[0]).MilestoneId);
        // "CheckOut" with no other fields still produces its concrete class.
        Assert.IsType<CheckoutAction>(rule.Actions[1]);
        Assert.Equal("f1", Assert.IsType<ExtendedTransitionCondition>(group.Conditions[0]).FieldId);
        Assert.IsType<LookUpCondition>(group.Conditions[1]);
    }

    /// <summary>
    /// Assert.IsType needs an exact type match, so the third row needs a plain Exception and not a
    /// subclass of it.
    /// </summary>
    [Theory]
    [InlineData("""{ "Triggers": [ { "TriggerType": "Teleport" } ] }""", typeof(ArgumentException))]
    [InlineData("""{ "Actions": [ { "Id": "a1" } ] }""", typeof(ArgumentNullException))]
    [InlineData("""{ "Actions": [ { "ActionType": "99" } ] }""", typeof(Exception))]
    public void Converters_RejectUnknownMissingOrUnhandledTypeNames(string json, Type expected)
    {
        // Record.Exception captures the exception instead of failing the test, so its exact type
        // can be checked.
        var error = Record.Exception(() => JsonConvert.DeserializeObject<Rule>(json, Settings));

        Assert.IsType(expected, error);
    }
}
