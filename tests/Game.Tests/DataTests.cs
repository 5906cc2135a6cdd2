using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DataTests : GameTest
{
    [Fact]
    public void ValuesSurviveAReloadOfTheSavedFile()
    {
        Data.SetObject(new List<int> { 3, 1, 2 }, "PreRoll");
        Data.SetBool(true, "isPayer");
        Data.Save();

        Player.Reset(); // PlayerPrefs reads its file again

        Assert.Equal(new List<int> { 3, 1, 2 }, Data.GetObjectOrNew<List<int>>("PreRoll"));
        Assert.True(Data.GetBool("isPayer"));
        Assert.Empty(Data.GetObjectOrNew<List<string>>("missing"));
    }

    [Fact]
    public void UpdateDataMigratesPlainCurrenciesToTheEncodedForm()
    {
        Data.SetInt(250, User.GoldKey);

        DataUpdater.UpdateData();

        Assert.Equal(250, Data.GetString(User.GoldKey).DecodeToInt());
        Assert.NotEqual("250", Data.GetString(User.GoldKey));
    }
}
