using System;
using System.Runtime.InteropServices;

namespace Common.Converter
{
    public partial class USBSerial
    {
        private const int FILE_SHARE_READ = 1;

        /// <summary>
        /// Opens the device at path (a volume such as "\\.\E:" or a disk interface path) and returns
        /// its storage device number, or -1 when it cannot be opened or queried.
        /// </summary>
        private static int GetDeviceNumber(string path)
        {
            int result = -1;
            IntPtr handle = CreateFile(path, 0, FILE_SHARE_READ | FILE_SHARE_WRITE, IntPtr.Zero, OPEN_EXISTING, 0, IntPtr.Zero);
            if (handle.ToInt64() == INVALID_HANDLE_VALUE)
                return result;

            int size = Marshal.SizeOf(typeof(STORAGE_DEVICE_NUMBER));
            IntPtr buffer = Marshal.AllocHGlobal(size);
            int nBytes = 0;
            if (DeviceIoControl(handle, IOCTL_STORAGE_GET_DEVICE_NUMBER, IntPtr.Zero, 0, buffer, size, ref nBytes, IntPtr.Zero))
            {
                var number = (STORAGE_DEVICE_NUMBER)Marshal.PtrToStructure(buffer, typeof(STORAGE_DEVICE_NUMBER));
                result = number.DeviceNumber;
            }
            Marshal.FreeHGlobal(buffer);
            CloseHandle(handle);
            return result;
        }
    }
}
