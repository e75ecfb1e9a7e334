/*
 * Supplies sample company records for the tests. It also makes test classes in this assembly run
 * one at a time, so they never drive the shared forms or databases together.
 */
using IGOConnector;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GP_GOConnector.Tests
{
    /// <summary>The sample GP companies of the stand-in's data.</summary>
    public static class Sample
    {
        /// <summary>
        /// Each getter builds a new instance on every read, so a test that changes one record
        /// cannot affect another test.
        /// </summary>
        public static TheirCompany Two { get { return new TheirCompany("TWO", "Fabrikam, Inc.", "3125550100", "36-1234567"); } }
        public static TheirCompany North { get { return new TheirCompany("NORTH", "North Supply Co.", "6125550120", "41-7654321"); } }
        public static TheirCompany South { get { return new TheirCompany("SOUTH", "South Services LLC", "5045550130", "72-5550123"); } }
    }
}
