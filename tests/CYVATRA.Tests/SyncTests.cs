using System;
using System.Threading;
using Xunit;

namespace CYVATRA.Tests
{
    public class SyncTests
    {
        [Fact]
        public void FailedRequestEndsAndCanBeStartedAgain()
        {
            // The site's name does not resolve here, so the request fails.
            var sync = new Sync();
            Assert.True(sync.start());
            DateTime until = DateTime.Now.AddSeconds(60);
            while (!sync.start())
            {
                Assert.True(DateTime.Now < until);
                Thread.Sleep(50);
            }
        }
    }
}
