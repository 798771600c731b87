/*
 * Collects serial numbers of the machine's removable and fixed drives through USBSerial, one per
 * drive that answers; a lookup that throws is logged and skipped, so the list can be shorter than
 * the drive count.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.VisualBasic.Devices;
using DALTEDOR.ApplicationLevel;
using Common.Converter;

namespace DALTEDOR.Model
{
    public class ComputerInfo : ComputerInfoBase
    {
        public static IList<string> GetUsbsSerialNumbers()
        {
            var usbSerialNumbers = new List<string>();
            var usbSer = new USBSerial();
            foreach (var drive in new ServerComputer().FileSystem.Drives.Where(drive => drive.DriveType == DriveType.Removable | drive.DriveType == DriveType.Fixed))
            {
                try
                {
                    // Drive names end in a backslash, which is trimmed before the lookup.
                    usbSerialNumbers.Add(usbSer.GetSerialNumber(drive.Name.TrimEnd('\\')));
                }
                catch (Exception ex)
                {
                    Logger.Log(ex);
                }
            }
            return usbSerialNumbers;
        }
    }
}
