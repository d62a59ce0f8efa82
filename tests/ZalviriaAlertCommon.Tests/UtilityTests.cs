/*
 * Checks that Utility.ConvertoDebitCredit shows negatives as Dr. and zero or positives as Cr., as
 * absolute amounts with thousands separators, rounded to two places.
 */
using Xunit;
using Zalviria.Alert.Services.Common.Utilities;

namespace Zalviria.Alert.Common.Tests
{
    public class UtilityTests
    {
        [Fact]
        public void BalancesShowAsAbsoluteAmountsMarkedDebitOrCredit()
        {
            Assert.Equal("1,234.50 Dr.", Utility.ConvertoDebitCredit(-1234.5));
            Assert.Equal("1,234,567.89 Cr.", Utility.ConvertoDebitCredit(1234567.891));
            Assert.Equal("0.00 Cr.", Utility.ConvertoDebitCredit(0));
        }
    }
}
