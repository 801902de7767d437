/*
 * Starts with 120 stored coins and character 1 selected, waits half a second, then checks the
 * hero's model, the idle state and coin count in status, grounding, the first segment's tiles, and
 * the title and coin displays.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests {
    [Fact]
    public void StartLoadsScenesJoinsSelectedCharacterLaysPathAndShowsCoins() {
        Host.Start("TOTAL_COINS=120 SELECTED_CHARACTER=1");
        string status = Host.Do("wait 0.5");

        Assert.StartsWith("Character1", Hero.obj.transform.GetChild(0).gameObject.name);
        Assert.Contains("state=idle", status);
        Assert.Contains("coins=120", status);
        Assert.True(Hero.obj.isGrounded);
        // A tile numbered firstSegmentLength exists, so the path is laid past the first segment
        // before any play.
        Assert.Contains(Object.FindObjectsOfType<Tile>(), t => t.number == Scenario.obj.firstSegmentLength);
        Assert.NotNull(GameObject.Find("TitleCanvas"));
        Assert.NotNull(GameObject.Find("Coins"));
    }
}
