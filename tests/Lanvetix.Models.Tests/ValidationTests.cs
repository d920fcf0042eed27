/*
 * Runs DataAnnotations validation on users, profiles and entities, and checks which member names
 * the errors report. It covers email and password rules, the password's character and length
 * rules, and list attributes that require items, reject duplicates and validate each item.
 */
using System.ComponentModel.DataAnnotations;

namespace Lanvetix.Models.Tests;

public class ValidationTests
{
    /// <summary>
    /// Passing true makes the validator check every property attribute, not only Required, and
    /// errors are collected instead of thrown.
    /// </summary>
    private static List<ValidationResult> Validate(object model)
    {
        var results = new List<ValidationResult>();
        Validator.TryValidateObject(model, new ValidationContext(model), results, true);
        return results;
    }

    /// <summary>
    /// Fills every required field, so only the email and password can cause errors.
    /// </summary>
    private static User NewUser(string email, string password) => new()
    {
        FirstName = "Ada", LastName = "Lovelace", Username = "ada", TimezoneId = "UTC", Email = email, Password = password,
        UserCustomer = new UserCustomer { CustomerId = "c1", LocationHierarchyId = "lh1", ProfileId = "p1" }
    };

    [Fact]
    public void User_IsCheckedForEmailAndPassword()
    {
        Assert.Empty(Validate(NewUser("ada@example.org", "Secret-pw")));
        // Null email and password pass, so neither rule rejects a missing value.
        Assert.Empty(Validate(NewUser(null, null)));

        var results = Validate(NewUser("ada.example.org", "secret"));

        Assert.Equal(new[] { "Email", "Password" }, results.SelectMany(r => r.MemberNames).OrderBy(n => n));
    }

    /// <summary>
    /// Rows: 8 characters pass and 7 fail; 25 pass and 26 fail; a missing upper or lower case
    /// letter fails; "Abcdef 12" fails although it has both cases.
    /// </summary>
    [Theory]
    [InlineData("Abcdef!1", true)]
    [InlineData("Abcde!1", false)]
    [InlineData("Abcdefghijklmnopqrstuvwx!", true)]
    [InlineData("Abcdefghijklmnopqrstuvwxy!", false)]
    [InlineData("abcdef!1", false)]
    [InlineData("ABCDEF!1", false)]
    [InlineData("Abcdef 12", false)]
    public void Password_NeedsBothCasesASymbolAnd8To25Characters(string password, bool valid)
    {
        Assert.Equal(valid, Validate(NewUser(null, password)).Count == 0);
    }

    [Fact]
    public void ListAttributes_RequireItemsRejectDuplicatesAndValidateEachItem()
    {
        // The empty EntityModelPermissions is reported on its own name, and the item with a null
        // ObjectId is reported as "DashboardPermissions.ObjectId".
        var profile = new Profile
        {
            Name = "p", LocationHierarchyId = "lh1",
            EntityModelPermissions = new List<ObjectPermission>(),
            DashboardPermissions = new List<ObjectPermission> { new() { ObjectId = "d1" }, new() { ObjectId = null } }
        };
        // The repeated "g1" gives exactly one error on GroupIds, and a null list gives none.
        var entity = new Entity { Name = "e", EntityModelId = "m1", LocationHierarchyId = "lh1", GroupIds = new List<string> { "g1", "g1" } };

        var profileErrors = Validate(profile);

        Assert.Equal(new[] { "DashboardPermissions.ObjectId", "EntityModelPermissions" },
            profileErrors.SelectMany(r => r.MemberNames).OrderBy(n => n));
        Assert.Equal("GroupIds", Assert.Single(Validate(entity)).MemberNames.Single());
        entity.GroupIds = null;
        Assert.Empty(Validate(entity));
    }
}
