// Stand-in for the real SIM7600 modem on its serial port: it keeps the port's path and opens
// nothing, since no caller uses the port yet.
namespace CALVOTOR.RaspberryHAL.Devices
{
    public class SIM7600Device : ISIM7600Device
    {
        private readonly string _serialPortPath;

        public SIM7600Device(string serialPortPath)
        {
            _serialPortPath = serialPortPath;
        }
    }
}
