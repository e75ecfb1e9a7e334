/*
 * Checks which database name GPConnector.GetDatabase returns for four kinds of company. A plain
 * company gives its own ID, and the other kinds give the value passed separately as their
 * database.
 */
using GP_GOConnector;
using IGOConnector;
using Xunit;

namespace GP_GOConnector.Tests
{
    public class RulesTests
    {
        [Fact]
        public void GetDatabaseNamesTheDatabaseOfEachKindOfCompany()
        {
            Assert.Equal("TWO", GPConnector.GetDatabase(new TheirCompany("TWO", "Fabrikam, Inc.", "", "")));
            Assert.Equal("NORTH", GPConnector.GetDatabase(new GPCombinedCompany("TWO", "Fabrikam, Inc.", "", "NORTH", false, "North Supply Co.")));
            Assert.Equal("NORTH", GPConnector.GetDatabase(new GPBinaryStreamFacility("F100", "Duluth Plant", "", "NORTH", "", "", "", "", "", "")));
            // The inner company's ID differs from its Database property, and the result follows
            // the property, not the ID.
            Assert.Equal("TWO", GPConnector.GetDatabase(new GPInnerCompany { TheirCompanyID = "TWO_1", Database = "TWO" }));
        }
    }
}
