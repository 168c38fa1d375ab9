using UnityEngine;
using Xunit;

public class ProgressTests : GameTest {
    [Fact]
    public void AnUnlockedLevelIsStillUnlockedAfterARelaunch() {
        launch();
        GeneralInfo.unlockLevel(1, 7);

        restart();

        Assert.True(GeneralInfo.getUnlocked(1, 7));
        Assert.False(GeneralInfo.getUnlocked(1, 8));
    }
}
