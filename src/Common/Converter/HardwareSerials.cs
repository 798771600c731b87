using System;
using System.Linq;
using System.Management;

namespace Common.Converter
{
    /// <summary>
    /// Add  reference from
    /// System.Management 
    /// </summary>
    public class HardwareSerials
    {
        /// <summary>
        /// Return System Motherboard Serial Number using Windows Management Instrumentation (WMI).
        /// Use Add Reference to System.Management
        /// </summary>
        public static string MotherBoard()
        {
            ManagementObjectCollection mbsList = null;
            ManagementObjectSearcher mbs = new ManagementObjectSearcher("Select * From Win32_BaseBoard");
            mbsList = mbs.Get();
            // Only the first instance WMI returns is used, and none gives "". A null SerialNumber
            // makes ToString throw.
            foreach (ManagementObject mo in mbsList)
                return mo["SerialNumber"].ToString();
            return "";
        }

        /// <summary>
        /// Return processor serial number using Windows Management Instrumentation (WMI).
        /// Use Add Reference to System.Management
        /// </summary>
        /// <returns>Processor serial number</returns>
        public static string Processor()
        {
            ManagementObjectCollection mbsList = null;
            ManagementObjectSearcher mbs = new ManagementObjectSearcher("Select * From Win32_processor");
            mbsList = mbs.Get();

            // Only the first processor is read, so multi-socket machines report one ID.
            foreach (ManagementObject mo in mbsList)
            {
                return mo["ProcessorID"].ToString();
            }

            return "";
        }

        /// <summary>
        /// Returns Bios Caption using Windows Management Instrumentation (WMI).
        /// Use Add Reference to System.Management
        /// </summary>
        /// <returns>Caption</returns>
        public static string Bios()
        {
            ManagementObjectCollection moc = null;
            ManagementObjectSearcher mo = new ManagementObjectSearcher(@"root\CIMV2", "SELECT * FROM Win32_BIOS");
            moc = mo.Get();

            foreach (ManagementObject Bios in moc)
            {
                // Caption of the first BIOS instance. A null value throws, as in the other
                // queries.
                return Bios["Caption"].ToString();
            }
            return "";
        }

        public static string HDD()
        {
            ManagementObjectCollection moc = null;
            ManagementObjectSearcher mo = new ManagementObjectSearcher("SELECT * FROM Win32_DiskDrive");
            moc = mo.Get();

            // Signature of whichever disk WMI lists first. The query does not fix the order, so
            // the value can differ when drives change.
            foreach (ManagementObject Bios in moc)
            {
                return Bios["Signature"].ToString();
            }
            return "";
        }
    }

}
