/*
 * Checks that Zallavia.Data's registration gate keeps the data provider from connecting or
 * querying, and how many wrong keys it counts. The private static failedAttempts field is read
 * through reflection.
 */
using System.Reflection;
using Xunit;
using Zallavia.Data;

public class RegisterTests
{
    static int FailedAttempts()
    {
        // The field is static, so its value lasts for the whole test process. The test expects it
        // to reach exactly 4, starting from zero.
        return (int)typeof(Register).GetField("failedAttempts", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
    }

    [Fact]
    public void DataProviderNeitherConnectsNorQueriesWhileUnregistered()
    {
        var provider = new DataProvider("Data Source=localhost;Initial Catalog=none");
        Assert.Null(provider.Connection);
        Assert.Null(provider.RunQuery("SELECT 1", null, null));
        Assert.Null(provider.RunQueryR("SELECT 1", null, null));
        Assert.Null(provider.RunQuery("SELECT 1", null, null, true));
    }

    [Fact]
    public void WrongKeysAreRefusedAndTheFifthTryIsNotEvenCounted()
    {
        // Four wrong keys bring the count to 4, and the fifth call leaves it at 4.
        for (int i = 0; i < 4; i++)
        {
            Register.DoRegister("wrong key " + i);
            Assert.False(Register.Registered);
        }
        Assert.Equal(4, FailedAttempts());
        Register.DoRegister("another");
        Assert.False(Register.Registered);
        Assert.Equal(4, FailedAttempts());
    }
}
