/*
 * Reads hardware identifiers through WMI queries: the baseboard serial, processor ID, BIOS caption
 * and disk signature or serial. Each getter uses only the first object its query returns and
 * stores that value in its static field. Later calls return the stored value without querying
 * again. An empty result set, or any exception, gives an empty string, and exceptions are logged
 * through Logger. An empty field counts as "not read yet", so an empty or failed read is retried
 * on the next call.
 */
using System;
using System.Management;

namespace DALTEDOR.ApplicationLevel
{
    public class ComputerInfoBase
    {
        private const string SerialNumber = "SerialNumber";
        private const string Win32Baseboard = "Select * From Win32_BaseBoard";
        private const string Win32Diskdrive = "SELECT * FROM Win32_DiskDrive";
        private const string Signature = "Signature";
        private const string Win32Processor = "Select * From Win32_processor";
        private const string ProcessorId = "ProcessorID";
        private const string Win32Bios = "SELECT * FROM Win32_BIOS";
        private const string RootCimv2 = "root\\CIMV2";
        private const string Caption = "Caption";
        private static string _motherBoardSerial = "";
        private static string _biosSerial = "";
        private static string _hddSerial = "";
        private static string _processorSerial = "";

        public static string GetMotherBoardSerial()
        {
            // A non-empty cached value is returned at once; an empty one falls through to a fresh
            // query.
            if (_motherBoardSerial.Length > 0) return _motherBoardSerial;
            try
            {
                var mo = new ManagementObjectSearcher(Win32Baseboard);
                var moc = mo.Get();
                foreach (var o in moc)
                {
                    // If WMI reports SerialNumber as null, ToString throws; the catch logs that
                    // and the method returns an empty string with nothing cached.
                    _motherBoardSerial = Convert.ToString(o[SerialNumber].ToString());
                    return _motherBoardSerial;
                }
            }
            catch (Exception exception)
            {
                Logger.Log(exception);
            }
            return "";
        }

        public static string GetProcessorSerial()
        {
            if (_processorSerial.Length > 0) return _processorSerial;
            try
            {
                var mo = new ManagementObjectSearcher(Win32Processor);
                var moc = mo.Get();
                foreach (var o in moc)
                {
                    _processorSerial = Convert.ToString(o[ProcessorId].ToString());
                    return _processorSerial;
                }
            }
            catch (Exception exception)
            {
                Logger.Log(exception);
            }
            return "";
        }

        public static string GetBiosSerial()
        {
            if (_biosSerial.Length > 0) return _biosSerial;
            try
            {
                // This query names the root\CIMV2 namespace explicitly; the other getters rely on
                // the searcher's default scope.
                var mo = new ManagementObjectSearcher(RootCimv2, Win32Bios);
                var moc = mo.Get();
                foreach (var o in moc)
                {
                    // The BIOS Caption property is what gets cached here, not a serial-number
                    // property.
                    _biosSerial = Convert.ToString(o[Caption].ToString());
                    return _biosSerial;
                }
            }
            catch (Exception exception)
            {
                Logger.Log(exception);
            }
            return "";
        }

        public static string GetHddSerial()
        {
            if (_hddSerial.Length > 0) return _hddSerial;
            try
            {
                var mo = new ManagementObjectSearcher(Win32Diskdrive);
                var moc = mo.Get();
                foreach (var o in moc)
                {
                    // The disk Signature is preferred. Only when it is null does the code fall
                    // back to the trimmed SerialNumber, and either value is then converted to
                    // text.
                    _hddSerial = (o[Signature] ?? o.GetPropertyValue(SerialNumber).ToString().Trim()).ToString();
                    return _hddSerial;
                }
            }
            catch (Exception exception)
            {
                Logger.Log(exception);
            }
            return "";
        }
    }
}
