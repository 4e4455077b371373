using UnityEngine;
using Xunit;

public class ProfileTests : Play
{
	static DataManager Alive()
	{
		DataManager data = new GameObject("DataManager").AddComponent<DataManager>();
		new GameObject("SystemManager").AddComponent<SystemManager>();
		Engine.Step(0.02f);
		return data;
	}

	[Fact]
	public void NewProfileWrittenByDataSaveComesBackFromDataLoad()
	{
		DataManager data = Alive();
		data.DataLoad();
		Assert.Equal(5000, data.myData.gold);
		data.myData.userID = "hexa";
		data.DataSave();

		Engine.Reset();
		DataManager fresh = Alive();
		fresh.DataLoad();
		Assert.Equal("hexa", fresh.myData.userID);
		Assert.Equal(100, fresh.myData.cash);
		Assert.Equal(new[] { 5, 5 }, fresh.myData.fatique);
	}

	[Fact]
	public void GoldUpdateAddsAfterItsWaitAndIsSaved()
	{
		DataManager data = Alive();
		data.DataLoad();
		data.SetGoldUpdate(250);
		Engine.Step(0.02f);
		Assert.Equal(5000, data.myData.gold);
		for(int i = 0; i < 5; i++) Engine.Step(0.02f);
		Assert.Equal(5250, data.myData.gold);

		Engine.Reset();
		DataManager fresh = Alive();
		fresh.DataLoad();
		Assert.Equal(5250, fresh.myData.gold);
	}
}
