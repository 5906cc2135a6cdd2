/*
 * Checks that the data update rewrites gold stored as a plain int as an encoded string that still
 * decodes to the same amount.
 */
using Xunit;

public class DataTests : GameTest
{
    [Fact]
    public void UpdateDataMigratesPlainCurrenciesToTheEncodedForm()
    {
        Data.SetInt(250, User.GoldKey);

        DataUpdater.UpdateData();

        Assert.Equal(250, Data.GetString(User.GoldKey).DecodeToInt());
        Assert.NotEqual("250", Data.GetString(User.GoldKey));
    }
}
