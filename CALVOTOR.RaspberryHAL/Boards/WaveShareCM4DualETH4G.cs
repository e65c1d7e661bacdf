/*
 * Gives one shared board object whose SIM7600 modem is chosen at Initialize time as a simulator or
 * a serial-port device, so Initialize must run before SIM7600 is read.
 */
using CALVOTOR.RaspberryHAL.Devices;

namespace CALVOTOR.RaspberryHAL.Boards
{
    public class WaveShareCM4DualETH4G
    {


        static WaveShareCM4DualETH4G? _instance;
        public static WaveShareCM4DualETH4G Instance()
        {
            // The first call creates the instance, and later calls return that same one.
            if (_instance == null)
            {
                _instance = new WaveShareCM4DualETH4G();

            }
            return _instance;
        }

        public void Initialize(bool useSimulation)
        {
            if (useSimulation)
            {
                SIM7600 = new SIM7600DeviceSimulator();
            }
            else
            {
                // Used GNU/Linux CLient
                SIM7600 = new SIM7600Device("/dev/ttyUSB2");
            }
        }
        /// <summary>
        /// This stays null until Initialize runs, and each later Initialize call replaces the
        /// device.
        /// </summary>
        public ISIM7600Device SIM7600 { get; private set; }
        private WaveShareCM4DualETH4G()
        {
        }

    }
}
