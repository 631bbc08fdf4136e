using CYVATRA.DeviceUI.LE;
using Xunit;

namespace CYVATRA.Tests
{
    public class LEParamsTests
    {
        [Fact]
        public void ValidateReportsTheFirstFailingRule()
        {
            Assert.Equal(LEParams.VALIDATE_OK, LEParams.validate(new LEParams()));
            // Window larger than interval, and timeout out of range: the scan rule comes first.
            Assert.Equal(LEParams.VALIDATE_SCAN_LIMITS, LEParams.validate(new LEParams(50, 60, 64, 96, 5, 0)));
            Assert.Equal(LEParams.VALIDATE_CONN_INTERVAL_LIMITS, LEParams.validate(new LEParams(50, 50, 100, 96, 100, 0)));
            // 100 * 10 ms is not above (1 + 2) * 200 * 1.25 * 2 = 1500 ms.
            Assert.Equal(LEParams.VALIDATE_CONN_PARAMS_ERR, LEParams.validate(new LEParams(50, 50, 64, 200, 100, 2)));
        }
    }
}
