namespace CALVOTOR.RaspberryHAL.Devices
{
    /// <summary>
    /// The SIM7600 4G modem that the board owns, real or simulated.
    /// </summary>
    public interface ISIM7600Device
    {
    }
}
