/*
 * Checks the ordering that SvcEndpoint gives List.Sort.
 */
using System.Collections.Generic;
using AdmPwd.PDS;
using Xunit;

namespace AdmPwd.Tests
{
    public class SvcEndpointTests
    {
        [Fact]
        public void EndpointsSortByPriorityOnly()
        {
            var list = new List<SvcEndpoint>
            {
                new SvcEndpoint("b", 1, 20, 5, 60),
                new SvcEndpoint("a", 2, 10, 1, 60),
                new SvcEndpoint("c", 3, 15, 9, 60),
            };
            list.Sort();
            // The order a, c, b follows only the third argument, 10, 15, 20; the second argument
            // would give b, a, c.
            Assert.Equal(new[] { "a", "c", "b" }, list.ConvertAll(e => e.Host));
            Assert.Equal(1, list[0].CompareTo(null));
        }
    }
}
