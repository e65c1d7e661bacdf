namespace CALVOTOR.RaspberryHAL.Devices
{
    /// <summary>
    /// Simulated SIM7600 modem, used when the board is initialized for simulation.
    /// </summary>
    public class SIM7600DeviceSimulator : ISIM7600Device
    {
    }
}
