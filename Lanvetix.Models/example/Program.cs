// Lanvetix.Models example: reads a rule from JSON through the rule converters, then validates
// a user with the model's own attributes, as a caller of the library would.
using System.ComponentModel.DataAnnotations;
using Lanvetix.Models;
using Lanvetix.Models.JsonConverters;
using Lanvetix.Models.Rules;
using Newtonsoft.Json;

// The trigger and action kinds are given by enum member name, and the printout below shows which
// class each one became.
const string ruleJson = """
{
  "Name": "Freezer too warm",
  "LocationHierarchyId": "lh-1",
  "Subject": { },
  "Triggers": [ { "TriggerType": "EnvironmentalMonitoringOutOfRange", "TimeRequired": "00:10:00" } ],
  "Actions": [ { "ActionType": "CreateNotification" } ]
}
""";

// The converters apply only to calls that are passed these settings.
var settings = new JsonSerializerSettings
{
    Converters = { new RuleTriggerConverter(), new RuleConditionConverter(), new RuleActionConverter() }
};
var rule = JsonConvert.DeserializeObject<Rule>(ruleJson, settings)!;
// Indexing [0] relies on the JSON above giving at least one trigger and one action.
Console.WriteLine($"Rule '{rule.Name}': trigger {rule.Triggers[0].GetType().Name} ({rule.Triggers[0].TriggerType}), action {rule.Actions[0].GetType().Name}");

// Built by hand, so only the DataAnnotations attributes on User decide whether it is valid.
var user = new User
{
    FirstName = "Ada",
    LastName = "Lovelace",
    Username = "ada",
    Email = "ada.lovelace",
    Password = "short",
    TimezoneId = "UTC",
    UserCustomer = new UserCustomer { CustomerId = "c-1", LocationHierarchyId = "lh-1", ProfileId = "p-1" }
};
var results = new List<ValidationResult>();
// The final true makes Validator check every attribute rather than only [Required]. Nested objects
// such as UserCustomer are not validated by this call.
var valid = Validator.TryValidateObject(user, new ValidationContext(user), results, true);
Console.WriteLine($"User '{user.Name}' valid: {valid}");
foreach (var result in results)
{
    // MemberNames can be empty, in which case the line starts with ": ".
    Console.WriteLine($"  {string.Join(", ", result.MemberNames)}: {result.ErrorMessage}");
}
