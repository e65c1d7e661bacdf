using CALVOTOR.RaspberryHAL.Boards;
using CALVOTOR.RaspberryHAL.Devices;

namespace Tests;

// The board is one per process, so every test that touches it stays in this class.
public class BoardTests
{
    [Fact]
    public void Instance_HandsBackTheSameBoard()
    {
        Assert.Same(WaveShareCM4DualETH4G.Instance(), WaveShareCM4DualETH4G.Instance());
    }

    [Fact]
    public void Initialize_PicksTheDeviceAndReplacesTheOneBefore()
    {
        var board = WaveShareCM4DualETH4G.Instance();

        board.Initialize(true);
        var simulator = Assert.IsType<SIM7600DeviceSimulator>(board.SIM7600);
        board.Initialize(false);
        Assert.IsType<SIM7600Device>(board.SIM7600);
        board.Initialize(true);
        Assert.NotSame(simulator, Assert.IsType<SIM7600DeviceSimulator>(board.SIM7600));
    }
}
