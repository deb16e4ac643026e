/*
 * xUnit tests that drive the camp through Program.Start and Program.Run, then check the printed
 * state or the objects left afterwards. Each test calls Start first, which wipes the world, but
 * the save file in persistentDataPath outlives a run, and the Data tests read and write it.
 */
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class CampTests : Game
{
    static string DataFile => Path.Combine(Application.persistentDataPath, "gameData.json");

    static Data TheData() => Object.FindObjectsOfType<Data>()[0];

    [Fact]
    public void AClickWalksThePlayerAndTheCameraFollowsItWithinItsBounds()
    {
        Program.Start();
        // click 1500 540 is 540 pixels right of centre, and 540 / 108 = 5 units; wait 2 runs 120
        // frames for the walk.
        Program.Run("click 1500 540");
        Assert.Contains("player (5.00, 0.00, 0.00) camera (5.00, 0.00, -10.00)", Program.Run("wait 2"));

        // From the camera at (5, 0), 756 / 108 = 7 and 864 / 108 = 8 give (12, 8), while the
        // camera stops short at (10.5, 6.5).
        Program.Run("click 1716 1404");
        Assert.Contains("player (12.00, 8.00, 0.00) camera (10.50, 6.50, -10.00)", Program.Run("wait 3"));
    }

    [Fact]
    public void TheObeliskStopsThePlayerWhereTheirBoxesMeet()
    {
        Program.Start();
        // Aims straight up at (0, 5), through the Obelisk at (0, 3); the 1 by 1 boxes meet once y
        // passes 2, and the check allows one step of 5/60 past it.
        Program.Run("click 960 1080");
        Program.Run("wait 2");

        Vector3 position = GameObject.Find("Player").transform.position;
        Assert.Equal(0, position.x);
        Assert.InRange(position.y, 2, 2 + 5 / 60f);
    }

    [Fact]
    public void BackCampHidesTheObeliskPanelAndGivesTheWalkBack()
    {
        Program.Start();
        GameObject.Find("Player").GetComponent<PlayerCamp>().inUI = true;

        Assert.EndsWith("panel hidden", Program.Run("BackCamp"));
        Program.Run("click 1500 540");
        Assert.Contains("player (5.00, 0.00, 0.00)", Program.Run("wait 2"));
    }

    [Fact]
    public void GoFieldLoadsTheFieldWhereOnlyTheDataOfTheCampStays()
    {
        Program.Start();
        Data data = TheData();

        Assert.StartsWith("FieldScene", Program.Run("GoField"));
        Assert.Null(GameObject.Find("Obelisk"));
        // The same instance: it is marked kept, so Engine.Load left it in place.
        Assert.Equal(new[] { data }, Object.FindObjectsOfType<Data>());
    }

    [Fact]
    public void DataStartsAtItsDefaultsAndSaveInJsonWritesEveryFieldForTheNextRun()
    {
        Program.Start();
        Assert.Equal((1, 1, 0, 1, 1), (TheData().waveLevel, TheData().waveStage, TheData().gold, TheData().nbSorcerer, TheData().turretList.Count));

        TheData().gold = 7;
        TheData().lightningChainLv = 2;
        Program.Run("SaveInJson");
        string json = File.ReadAllText(DataFile);
        foreach (string field in new[] { "waveLevel", "waveStage", "gold", "lifeBaseLv", "sorcererDamageLv", "sorcererAttackSpeedLv", "nbSorcerer", "iaType01Lv", "lightningChainLv", "turretList" })
        {
            Assert.Contains($"\"{field}\":", json);
        }

        Program.Start();
        Assert.Equal((7, 2, 1), (TheData().gold, TheData().lightningChainLv, TheData().turretList.Count));
    }

    [Fact]
    public void AFieldMissingOrSavedAsZeroIsReadAsItsDefaultWithOneTurretPerSorcerer()
    {
        // waveLevel 0 and the absent waveStage both read as 1, and two sorcerers give two turrets.
        File.WriteAllText(DataFile, "{\"waveLevel\":0,\"gold\":120,\"nbSorcerer\":2}");
        Program.Start();

        Assert.Equal((1, 1, 120, 2, 2), (TheData().waveLevel, TheData().waveStage, TheData().gold, TheData().nbSorcerer, TheData().turretList.Count));
    }

    [Fact]
    public void ASecondDataDestroysItselfAndTheFirstStays()
    {
        Program.Start();
        Data first = TheData();

        new GameObject("Data").AddComponent<Data>();
        // Round(0.1 × 60) = 6 frames, enough for the new Data to start and for its destroy to fall
        // due.
        Program.Run("wait 0.1");
        Assert.Equal(new[] { first }, Object.FindObjectsOfType<Data>());
    }
}
