/*
 * Tests Program.CallIt against the stub service, once with a listener running and once on a port
 * where none is started, checking the text each call returns.
 */
using CallWebService;
using Stubs;
using Xunit;

namespace Tests
{
    public class ProgramTests
    {
        [Fact]
        public void CallItRunsProcessAll()
        {
            using (Service.Start("http://127.0.0.1:8090/"))
            {
                Assert.Contains("<ProcessAllResponse xmlns=\"http://tempuri.org/\" />", Program.CallIt("http://127.0.0.1:8090/"));
            }
        }

        [Fact]
        public void CallItReturnsTheErrorMessage()
        {
            // No listener is started on 8091, so the test expects CallIt to return an error text
            // containing "refused" instead of throwing.
            Assert.Contains("refused", Program.CallIt("http://127.0.0.1:8091/"));
        }
    }
}
