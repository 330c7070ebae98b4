using System.Linq;
using UnityEngine;
using Xunit;

public class DebugTests : Play
{
    [Fact]
    public void Switch()
    {
        Wait(0.5f);
        var mc = Object.FindObjectsOfType<ModesChanger>();
        Assert.Single(mc);
        Assert.NotNull(GameObject.Find("SwitchModesButtons")); Assert.NotNull(GameObject.Find("SwitchModesButton")); Click("SwitchModesButton"); Wait(1.2f); Assert.Equal(1, JalreTo.TorroDorArcade.instance.getCurrentGameMode());
    }
}
