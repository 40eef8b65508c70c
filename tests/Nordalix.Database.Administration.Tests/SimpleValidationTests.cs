/*
 * Checks the Simple model's validation classes against in-memory items built by SimpleItems: table
 * and field names and display names, option keys and texts, and names of groups, users and
 * policies. Each validation is built from the languages and the items to compare with, and is then
 * given the item to check. A call returns normally when the item passes and throws a rule-specific
 * exception otherwise. Names compare without case, and an existing item validated against the list
 * that holds it passes.
 */
using System;
using System.Collections.Generic;
using Nordalix.Database.Administration.Core;
using Nordalix.Database.Administration.Simple;
using Xunit;
using static Nordalix.Database.Administration.Tests.SimpleItems;

namespace Nordalix.Database.Administration.Tests
{
    public class SimpleValidationTests
    {
        /// <summary>
        /// Tables 1001 and 1002, named company and person, with the display names Company and
        /// Person.
        /// </summary>
        private static readonly Table[] Tables =
        {
            SimpleItems.Table(1001, "company", "Company"),
            SimpleItems.Table(1002, "person", "Person")
        };

        [Theory]
        [InlineData(null, typeof(TableNameIsNullException))]
        [InlineData("Person", typeof(TableNameAlreadyExistsException))]
        [InlineData("deal-2", typeof(InvalidTableNameException))]
        [InlineData("Company", typeof(TableNameConflictsDisplayNameException))]
        public void TableValidationRefusesBadNames(string name, Type expected)
        {
            // Each theory name breaks one rule: null, person in another case, a hyphen, or the
            // display name of another table.
            var table = SimpleItems.Table(-1, name, "New table");
            // "Company" is another table's display name only when that table is not named so.
            var others = new[] { SimpleItems.Table(1001, "firm", "Company"), Tables[1] };

            // Each case is expected to throw its specific exception type.
            Assert.Throws(expected, () => new TableValidation(Languages, others, table).Validate());
        }

        [Fact]
        public void TableValidationChecksDisplayNamesPerLanguage()
        {
            var table = SimpleItems.Table(-1, "deal", "Person");

            // The display name Person matches that of table person, and the message names en_us,
            // the language where the match was found.
            var error = Assert.Throws<TableDisplayNameAlreadyExistsException>(() => new TableValidation(Languages, Tables, table).Validate());
            Assert.Contains("en_us", error.Message);
            var others = new[] { SimpleItems.Table(1001, "firm", "Company") };
            // "Firm" is the name of table 1001 in another case, so a display name may not equal
            // any other table's name.
            Assert.Throws<TableDisplayNameConflictsNameException>(() => new TableValidation(Languages, others, SimpleItems.Table(-2, "deal", "Firm")).Validate());
            // "Deal" matches neither a name nor a display name of company or person, so the call
            // returns normally.
            new TableValidation(Languages, Tables, SimpleItems.Table(-3, "deal", "Deal")).Validate();
        }

        [Theory]
        [InlineData(null, typeof(FieldNameIsNullException))]
        [InlineData("Phone", typeof(FieldNameAlreadyExistsException))]
        [InlineData("e mail", typeof(InvalidFieldNameException))]
        [InlineData("2nd", typeof(InvalidFieldNameFirstCharException))]
        [InlineData("timestamp", typeof(SystemFieldNameConflictException))]
        [InlineData("Telephone", typeof(FieldNameConflictsDisplayNameException))]
        public void FieldValidationRefusesBadNames(string name, Type expected)
        {
            // Both fields belong to table 1001, as does the new field. "Phone" clashes with phone,
            // "2nd" starts with a digit, "timestamp" is a system field name, and "Telephone" is
            // phone's display name.
            var fields = new[] { SimpleItems.Field(1001, 1001, "phone", "Telephone"), SimpleItems.Field(1002, 1001, "email", "E-mail") };

            // Only ValidateName runs, so the display name "New field" plays no part.
            Assert.Throws(expected, () => new FieldValidation(Languages, fields, SimpleItems.Field(-1, 1001, name, "New field")).ValidateName());
        }

        [Fact]
        public void FieldValidationComparesOnlyFieldsOfTheSameTable()
        {
            // Field 1002 belongs to table 1002, so "mobile" is free for a new field in table 1001,
            // both as a name and as a display name.
            var fields = new[] { SimpleItems.Field(1001, 1001, "phone", "Telephone"), SimpleItems.Field(1002, 1002, "mobile", "Mobile") };

            new FieldValidation(Languages, fields, SimpleItems.Field(-1, 1001, "mobile", "Mobile")).ValidateName();
            new FieldValidation(Languages, fields, SimpleItems.Field(-1, 1001, "mobile", "Mobile")).ValidateDisplayName();
            // "telephone" matches phone's display name in another case, and "Phone" matches its
            // name.
            Assert.Throws<FieldDisplayNameAlreadyExistsException>(() => new FieldValidation(Languages, fields, SimpleItems.Field(-1, 1001, "tel", "telephone")).ValidateDisplayName());
            Assert.Throws<FieldDisplayNameConflictsNameException>(() => new FieldValidation(Languages, fields, SimpleItems.Field(-1, 1001, "tel", "Phone")).ValidateDisplayName());
        }

        [Fact]
        public void OptionValidationRefusesSharedKeysAndTexts()
        {
            // Two options with keys and with texts in both languages. Each new option "Green"
            // below breaks one rule in turn.
            var options = new List<LocaleString> { Text(1, "Red", "Röd", "red"), Text(2, "Blue", "Blå", "blue") };
            var validation = new OptionValidation(Languages, options);

            // In order: the text "blå" equals Blue's Swedish text, the key "RED" equals the key
            // red, the key "Blå" equals an option text, and the Swedish text "red" equals a key.
            Assert.Throws<FieldOptionStringAlreadyExistsException>(() => validation.Validate(Text(3, "Green", "blå", "green")));
            Assert.Throws<FieldOptionKeyAlreadyExistsException>(() => validation.Validate(Text(3, "Green", "Grön", "RED")));
            Assert.Throws<FieldOptionKeyConflictsWithOptionStringException>(() => validation.Validate(Text(3, "Green", "Grön", "Blå")));
            Assert.Throws<FieldOptionStringConflictsWithOptionKeyStringException>(() => validation.Validate(Text(3, "Green", "red", "green")));
            // A fully distinct option passes, and so does an existing option checked against the
            // list that holds it.
            validation.Validate(Text(3, "Green", "Grön", "green"));
            validation.Validate(options[0]);
        }

        [Fact]
        public void SecurityValidationsRefuseEmptyAndDuplicateNames()
        {
            var groups = new IGroup[] { Group(1, "Administrators"), Group(2, "Sales") };
            var users = new IUser[] { User(1, "admin") };
            var policies = new IPolicy[] { Policy(1, "Everyone") };

            // A blank name counts as missing, and group and user names are compared without case.
            Assert.Throws<SecurityObjectNameIsNullException>(() => new GroupValidation(groups).Validate(Group(-1, " ")));
            Assert.Throws<SecurityObjectNameAlreadyExistsException>(() => new GroupValidation(groups).Validate(Group(-1, "sales")));
            new GroupValidation(groups).Validate(groups[1]);
            Assert.Throws<UsernameIsNullException>(() => new UserValidation(users).Validate(User(-1, null)));
            Assert.Throws<UsernameAlreadyExistsException>(() => new UserValidation(users).Validate(User(-1, "Admin")));
            new UserValidation(users).Validate(User(-1, "anna"));
            // ValidateName can check a name on its own, and an empty name is refused the same way
            // as a blank group name.
            Assert.Throws<SecurityObjectNameIsNullException>(() => new PolicyValidation(policies).ValidateName(""));
            Assert.Throws<SecurityObjectNameAlreadyExistsException>(() => new PolicyValidation(policies).Validate(Policy(-1, "everyone")));
            new PolicyValidation(policies).Validate(Policy(-1, "Sales only"));
        }

        /// <summary>
        /// The helpers build security items with only a name attribute, which User stores under
        /// "username".
        /// </summary>
        private static Group Group(int id, string name)
        {
            return new Group(id, Attributes(("name", name)), null);
        }

        private static User User(int id, string name)
        {
            return new User(id, Attributes(("username", name)), null);
        }

        private static Policy Policy(int id, string name)
        {
            return new Policy(id, Attributes(("name", name)), null, null, false);
        }
    }
}
