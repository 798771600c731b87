/*
 * Finds the serial number of a USB drive from its drive letter by walking Windows device data
 * through SetupAPI, configuration manager and USB hub IOCTL calls. GetSerialNumber first has
 * FindDiskDevice match the drive's disk interface by device number and climb two parents to reach
 * the USB device instance ID and its hub's device path. It then reads the hub's port count and,
 * for each port, turns the connected device's driver key name back into an instance ID. When that
 * ID equals the drive's, it reads the device descriptor and, if it names a serial string, that
 * string descriptor. Every hub query opens and closes its own handle, and every unmanaged buffer
 * is freed before returning.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
 
namespace Common.Converter
{
    public partial class USBSerial
    {
        private const int GENERIC_WRITE = 0x40000000;
        private const int FILE_SHARE_WRITE = 2;
        private const UInt32 OPEN_EXISTING = 3;
        /// <summary>
        /// Handles from CreateFile and SetupDiGetClassDevs are compared with this value after being
        /// turned into an integer.
        /// </summary>
        private const int INVALID_HANDLE_VALUE = -1;
        private const int USB_DEVICE_DESCRIPTOR_TYPE = 0x1;
        private const int USB_STRING_DESCRIPTOR_TYPE = 0x3;
        private const int IOCTL_USB_GET_DESCRIPTOR_FROM_NODE_CONNECTION = 0x220410;
        private const int IOCTL_STORAGE_GET_DEVICE_NUMBER = 0x2d1080;
        private const int IOCTL_USB_GET_NODE_CONNECTION_DRIVERKEY_NAME = 0x220420;
        private const int IOCTL_USB_GET_NODE_INFORMATION = 0x220408;
        private const int IOCTL_USB_GET_NODE_CONNECTION_INFORMATION_EX = 0x220448;
        private const string GUID_DEVINTERFACE_DISK = "53f56307-b6bf-11d0-94f2-00a0c91efb8b";
        private const string GUID_DEVINTERFACE_USB_HUB = "f18a0e88-c30c-11d0-8815-00a0c906bed8";
        private const int SPDRP_DRIVER = 0x9;
        private const int REG_SZ = 0x1;
        private const int DIGCF_ALLCLASSES = 0x4;
        private const int DIGCF_PRESENT = 0x2;
        private const int DIGCF_DEVICEINTERFACE = 0x10;
        private const string REGSTR_KEY_USB = "USB";
        private const int MAXIMUM_USB_STRING_LENGTH = 255;
        /// <summary>
        /// Size in bytes of the shared unmanaged buffers for device IDs, registry properties and
        /// descriptor requests, and the character count of the driver key name field.
        /// </summary>
        private const int BUFFER_SIZE = 2048;
        /// <summary>
        /// Used as the DevicePath character count and as wValue in GetDeviceDescriptor, where 256
        /// equals USB_DEVICE_DESCRIPTOR_TYPE shifted left by 8 with index 0, the same layout
        /// GetStringDescriptor builds.
        /// </summary>
        private const int MAX_SIZE = 256;
 
        /// <summary>
        /// Values are implicit from zero, so UsbHub is 0; this order must match the native node
        /// type codes written into USB_NODE_INFORMATION.
        /// </summary>
        private enum USB_HUB_NODE
        {
            UsbHub,
            UsbMIParent
        }
 
        /// <summary>
        /// Compared as an int against ConnectionStatus from the hub, so DeviceConnected must stay
        /// at 1; reordering the members would change which ports are read.
        /// </summary>
        private enum USB_CONNECTION_STATUS
        {
            NoDeviceConnected,
            DeviceConnected,
            DeviceFailedEnumeration,
            DeviceGeneralFailure,
            DeviceCausedOvercurrent,
            DeviceNotEnoughPower,
            DeviceNotEnoughBandwidth,
            DeviceHubNestedTooDeeply,
            DeviceInLegacyHub
        }
 
        /// <summary>
        /// Writes the parent's device instance handle into the first argument; FindDiskDevice calls
        /// it twice to go from disk to USB device to hub.
        /// </summary>
        [DllImport("setupapi.dll", SetLastError = true)]
        private static extern int CM_Get_Parent(ref IntPtr pdnDevInst, IntPtr dnDevInst, int ulFlags);
 
        [DllImport("setupapi.dll",CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int CM_Get_Device_ID(IntPtr pdnDevInst, IntPtr Buffer, int BufferLen, int ulFlags);
 
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern IntPtr CreateFile(string lpFileName, uint dwDesiredAccess, uint dwShareMode, IntPtr lpSecurityAttributes, uint dwCreationDisposition, uint dwFlagsAndAttributes, IntPtr hTemplateFile);
 
        [DllImport("kernel32", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr hObject);
 
        [DllImport("kernel32", SetLastError = true)]
        private static extern bool DeviceIoControl(IntPtr hDevice, int dwIoControlCode, IntPtr lpInBuffer, int nInBufferSize, IntPtr lpOutBuffer, int nOutBufferSize, ref int lpBytesReturned, IntPtr lpOverlapped);
 
        [DllImport("setupapi.dll", SetLastError = true)]
        private static extern IntPtr SetupDiGetClassDevs(ref Guid ClassGuid, int Enumerator, IntPtr hwndParent, int Flags);
 
        /// <summary>
        /// Overload used with the "USB" enumerator name and a zero int in place of a class GUID, so
        /// the list covers all present devices under that enumerator.
        /// </summary>
        [DllImport("setupapi.dll", SetLastError = true)]
        private static extern IntPtr SetupDiGetClassDevs(ref int ClassGuid, string Enumerator, IntPtr hwndParent, int Flags);
 
        [DllImport("setupapi.dll", SetLastError = true)]
        private static extern bool SetupDiEnumDeviceInterfaces(
            IntPtr DeviceInfoSet,
            IntPtr DeviceInfoData,
            ref Guid InterfaceClassGuid,
            int MemberIndex,
            ref SP_DEVICE_INTERFACE_DATA DeviceInterfaceData);
 
        [DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
        [CLSCompliant(false)]
        private static extern bool SetupDiGetDeviceInterfaceDetail(
            IntPtr DeviceInfoSet,
            ref SP_DEVICE_INTERFACE_DATA DeviceInterfaceData,
            ref SP_DEVICE_INTERFACE_DETAIL_DATA DeviceInterfaceDetailData,
            uint DeviceInterfaceDetailDataSize,
            ref uint RequiredSize,
            ref SP_DEVINFO_DATA DeviceInfoData);
 
        [DllImport("setupapi.dll", SetLastError = true)]
        private static extern bool SetupDiGetDeviceInstanceId(
            IntPtr DeviceInfoSet,
            ref SP_DEVINFO_DATA DeviceInfoData,
            System.Text.StringBuilder DeviceInstanceId,
            int DeviceInstanceIdSize,
            ref int RequiredSize);
 
        [DllImport("setupapi.dll", SetLastError = true)]
        private static extern bool SetupDiEnumDeviceInfo(
            IntPtr DeviceInfoSet,
            int MemberIndex,
            ref SP_DEVINFO_DATA DeviceInfoData);
 
        [DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool SetupDiGetDeviceRegistryProperty(
            IntPtr DeviceInfoSet,
            ref SP_DEVINFO_DATA DeviceInfoData,
            int iProperty,
            ref int PropertyRegDataType,
            IntPtr PropertyBuffer,
            int PropertyBufferSize,
            ref int RequiredSize);
 
        [DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool SetupDiDestroyDeviceInfoList(IntPtr DeviceInfoSet);
 
        public struct SP_DEVICE_INTERFACE_DATA
        {
            public int cbSize;
            public System.Guid InterfaceClassGuid;
            public int Flags;
            public UIntPtr Reserved;
        }
 
        /// <summary>
        /// CharSet Auto makes DevicePath marshal with the platform's default character size, which
        /// the cbSize choice in FindDiskDevice depends on.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct SP_DEVICE_INTERFACE_DETAIL_DATA
        {
            public uint cbSize;
            /// <summary>
            /// DevicePath is read back as a fixed block of MAX_SIZE characters.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_SIZE)]
            public string DevicePath;
        }
 
        public struct SP_DEVINFO_DATA
        {
            public int cbSize;
            public System.Guid ClassGuid;
            public int DevInst;
            public IntPtr Reserved;
        }
 
        public struct STORAGE_DEVICE_NUMBER
        {
            public int DeviceType;
            public int DeviceNumber;
            public int PartitionNumber;
        }
 
        /// <summary>
        /// Returns the serial string, or an empty string when no port's instance ID matches or the
        /// matching device has iSerialNumber 0. It throws ApplicationException when the disk can't
        /// be found, when its parent ID does not start with "USB\", or when the hub reports no
        /// ports.
        /// </summary>
        public string GetSerialNumber(string DriveLetter)
        {
            string str = "";
            string deviceId = "";
            string hubDevicePath = "";
            int numberOfPorts = 0;
 
            if (!FindDiskDevice(DriveLetter, ref hubDevicePath, ref deviceId))
            {
                throw new ApplicationException("Cant find");
            }
 
            // deviceId is the disk's parent instance ID, so this prefix test is what separates
            // USB-attached disks from others.
            if (deviceId.StartsWith("USB\\") == false)
            {
                throw new ApplicationException("Drive isn not usb");
            }
 
            numberOfPorts = GetPortCount(hubDevicePath);
 
            if (numberOfPorts == 0)
            {
                throw new ApplicationException("cant get number of ports");
            }
 
            // Hub ports are numbered from 1, so the loop runs 1 through numberOfPorts inclusive.
            for (int i = 1; i <= numberOfPorts; i++)
            {
                string driverKey = GetDriverKeyName(hubDevicePath, i);
                // Empty and unconnected ports give an empty driver key, so they fall through to
                // the next port.
                if (FindInstanceIDByKeyName(driverKey) != deviceId)
                {
                    continue;
                }
                USB_DEVICE_DESCRIPTOR DevDesc = GetDeviceDescriptor(hubDevicePath, i);
 
                // A zero index means the device has no serial string; the loop then keeps going,
                // but the other ports' IDs differ from deviceId.
                if (DevDesc.iSerialNumber > 0)
                {
                    str = GetStringDescriptor(hubDevicePath, i, DevDesc.iSerialNumber);
                    break;
                }
            }
            return str;
        }
        /// <summary>
        /// Returns true and fills both ref strings only when a present disk interface has the same
        /// device number as the drive; otherwise the ref values are left unchanged.
        /// </summary>
        private static bool FindDiskDevice(string driveLetter, ref string hubDevicePath, ref string instanceId)
        {
            bool success = false;
            // A drive letter such as "E:\" loses its trailing backslash and becomes "\\.\E:"; a
            // negative number from GetDeviceNumber ends the search.
            int deviceNumber = GetDeviceNumber(@"\\.\" + driveLetter.TrimEnd('\\'));
            if (deviceNumber < 0)
            {
                return false;
            }
            Guid interfaceClassGuid = new Guid(GUID_DEVINTERFACE_DISK);
            IntPtr deviceInfoSet = SetupDiGetClassDevs(ref interfaceClassGuid, 0,
            IntPtr.Zero, (DIGCF_PRESENT | DIGCF_DEVICEINTERFACE));
 
            // Compares the handle as a 64-bit or 32-bit integer to match the pointer size of the
            // process.
            if ((IntPtr.Size == 8 ? deviceInfoSet.ToInt64() == INVALID_HANDLE_VALUE : deviceInfoSet.ToInt32() == INVALID_HANDLE_VALUE) == false)
            {
                bool enumDevicesResult;
                int index = 0;
 
                // Enumeration index grows by one each pass and stops when
                // SetupDiEnumDeviceInterfaces returns false past the last interface, or earlier on
                // a match.
                do
                {
                    SP_DEVICE_INTERFACE_DATA DeviceInterfaceData = new SP_DEVICE_INTERFACE_DATA();
                    DeviceInterfaceData.cbSize = Marshal.SizeOf(DeviceInterfaceData);
                    enumDevicesResult = Convert.ToBoolean(SetupDiEnumDeviceInterfaces(deviceInfoSet, IntPtr.Zero,
                        ref interfaceClassGuid, index, ref DeviceInterfaceData));
 
                    if (enumDevicesResult)
                    {
                        SP_DEVINFO_DATA strtInterfaceData = new SP_DEVINFO_DATA();
                        strtInterfaceData.cbSize = Marshal.SizeOf(strtInterfaceData);
 
                        SP_DEVICE_INTERFACE_DETAIL_DATA DetailedInterfaceDataStructure = new SP_DEVICE_INTERFACE_DETAIL_DATA();
 
                        // cbSize must hold the size of the native header the API expects rather
                        // than Marshal.SizeOf of this managed struct: 8 in a 64-bit process, or 4
                        // plus the character size (6 with two-byte characters) in a 32-bit one.
                        if (IntPtr.Size == 8)
                        {
                            DetailedInterfaceDataStructure.cbSize = 8;
                        }
                        else
                        {
                            DetailedInterfaceDataStructure.cbSize = 4 + (uint)Marshal.SystemDefaultCharSize;
                        }
 
                        uint RequiredSize = 0;
 
                        if (SetupDiGetDeviceInterfaceDetail(deviceInfoSet,
                            ref DeviceInterfaceData, ref DetailedInterfaceDataStructure,
                            BUFFER_SIZE, ref RequiredSize, ref strtInterfaceData))
                        {
                            // The same device number on the interface path and on the drive path
                            // marks the disk that holds this drive letter.
                            if (GetDeviceNumber(DetailedInterfaceDataStructure.DevicePath) == deviceNumber)
                            {
                                IntPtr intptr = new IntPtr();
                                // First parent of the disk devnode is the USB device; its instance
                                // ID becomes instanceId, later compared against each port's
                                // device.
                                CM_Get_Parent(ref intptr, (IntPtr)strtInterfaceData.DevInst, 0);
 
                                IntPtr ptrBuf = Marshal.AllocHGlobal(BUFFER_SIZE); 
                                CM_Get_Device_ID(intptr, ptrBuf, BUFFER_SIZE, 0);
 
                                instanceId = Marshal.PtrToStringAuto(ptrBuf);
 
                                // The second call overwrites intptr with the parent of the USB
                                // device, which is the hub it is plugged into.
                                CM_Get_Parent(ref intptr, intptr, 0);
 
                                CM_Get_Device_ID(intptr, ptrBuf, BUFFER_SIZE, 0);
                                string hubDeviceInstanceID = Marshal.PtrToStringAuto(ptrBuf);
 
                                Marshal.FreeHGlobal(ptrBuf);
                                // Builds an openable hub interface path from the instance ID:
                                // backslashes become '#', with "\\.\" in front and "#{hub
                                // interface GUID}" after, so "USB\X\Y" becomes
                                // "\\.\USB#X#Y#{...}".
                                hubDevicePath = @"\\.\" + (hubDeviceInstanceID.Replace(@"\", "#")) + "#{" + GUID_DEVINTERFACE_USB_HUB + "}";
                                success = true;
                                break;
                            }
                        }
                        else
                        {
                            int error = Marshal.GetLastWin32Error();
                        }
                    }
                    index += 1;
                }
                while (enumDevicesResult);
            }
 
            // The device info list is destroyed on every path after the handle check, including
            // when nothing matched.
            SetupDiDestroyDeviceInfoList(deviceInfoSet);
            return success;
        }
 
        /// <summary>
        /// Input and output for the driver key IOCTL: ConnectionIndex names the port going in, and
        /// DriverKeyName comes back as a fixed block of BUFFER_SIZE characters.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct USB_NODE_CONNECTION_DRIVERKEY_NAME
        {
            public Int32 ConnectionIndex;
            public Int32 ActualLength; 
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = BUFFER_SIZE)]
            public String DriverKeyName;
        }
 
        /// <summary>
        /// Returns the driver key name of the device on the given port, or an empty string if the
        /// hub can't be opened, a call fails or the port has no connected device.
        /// </summary>
        private string GetDriverKeyName(string HubPath, int PortNumber)
        {
            string Key = "";
            IntPtr HubHandle = CreateFile(HubPath, GENERIC_WRITE, FILE_SHARE_WRITE, IntPtr.Zero, OPEN_EXISTING, 0, IntPtr.Zero);
            if (HubHandle.ToInt32() != INVALID_HANDLE_VALUE)
            {
                int nBytes = 0;
 
                int size = Marshal.SizeOf(typeof(USB_NODE_CONNECTION_INFORMATION_EX));
                IntPtr ptrNodeConnection = Marshal.AllocHGlobal(size);
                USB_NODE_CONNECTION_INFORMATION_EX nodeConnection = new USB_NODE_CONNECTION_INFORMATION_EX();
                nodeConnection.ConnectionIndex = PortNumber;
                Marshal.StructureToPtr(nodeConnection, ptrNodeConnection, true);
                // The same unmanaged block serves as input, carrying ConnectionIndex, and as
                // output, so it is read back only after the call succeeds.
                if (DeviceIoControl(HubHandle, IOCTL_USB_GET_NODE_CONNECTION_INFORMATION_EX, ptrNodeConnection, size, ptrNodeConnection, size, ref nBytes, IntPtr.Zero))
                {
                    nodeConnection = (USB_NODE_CONNECTION_INFORMATION_EX)Marshal.PtrToStructure(ptrNodeConnection, typeof(USB_NODE_CONNECTION_INFORMATION_EX));
                    // The driver key is requested only for a port whose status is DeviceConnected;
                    // other states leave Key empty.
                    if (nodeConnection.ConnectionStatus == (int )USB_CONNECTION_STATUS.DeviceConnected)
                    {
                        USB_NODE_CONNECTION_DRIVERKEY_NAME driverKey = new USB_NODE_CONNECTION_DRIVERKEY_NAME();
                        driverKey.ConnectionIndex = PortNumber;
                        size = Marshal.SizeOf(driverKey);
                        IntPtr ptrDriverKey = Marshal.AllocHGlobal(size);
                        Marshal.StructureToPtr(driverKey, ptrDriverKey, true);
                        // nBytes is reused from the first call and is overwritten by this one.
                        if (DeviceIoControl(HubHandle, IOCTL_USB_GET_NODE_CONNECTION_DRIVERKEY_NAME, ptrDriverKey, size, ptrDriverKey, size, ref nBytes, IntPtr.Zero))
                        {
                            driverKey = (USB_NODE_CONNECTION_DRIVERKEY_NAME)Marshal.PtrToStructure(ptrDriverKey, typeof(USB_NODE_CONNECTION_DRIVERKEY_NAME));
                            Key = driverKey.DriverKeyName;
                        }
 
                        Marshal.FreeHGlobal(ptrDriverKey);
                    }
                }
                // ptrNodeConnection is freed after both branches, and the hub handle closed, only
                // when the handle was valid.
                Marshal.FreeHGlobal(ptrNodeConnection);
                CloseHandle(HubHandle);
            }
            return Key;
        }
 
        public struct USB_HUB_INFORMATION
        {
            public USB_HUB_DESCRIPTOR HubDescriptor;
            public byte HubIsBusPowered;
        }
 
        /// <summary>
        /// Pack 1 keeps the byte fields and the 16-bit wHubCharacteristics in the hub's packed byte
        /// order, so bNumberOfPorts is read from the right offset.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct USB_HUB_DESCRIPTOR
        {
            public byte bDescriptorLength;
            public byte bDescriptorType;
            public byte bNumberOfPorts;
            public Int16 wHubCharacteristics;
            public byte bPowerOnToPowerGood;
            public byte bHubControlCurrent;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            public byte[] bRemoveAndPowerMask;
        }
 
        public struct USB_NODE_INFORMATION
        {
            public Int32 NodeType;
            public USB_HUB_INFORMATION HubInformation;
        }
 
        /// <summary>
        /// Returns the port count from the hub descriptor, or 0 if the hub can't be opened or the
        /// IOCTL fails, which GetSerialNumber treats as an error.
        /// </summary>
        private int GetPortCount(string HubDevicePath)
        {
            int count = 0;
            IntPtr HubHandle = CreateFile(HubDevicePath, GENERIC_WRITE, FILE_SHARE_WRITE, IntPtr.Zero, OPEN_EXISTING, 0, IntPtr.Zero);
 
            if (HubHandle.ToInt32() != INVALID_HANDLE_VALUE)
            {
                int nBytes = 0;
                USB_NODE_INFORMATION NodeInformation = new USB_NODE_INFORMATION();
                // NodeType is set to UsbHub (0) before the structure is copied into the buffer
                // sent with the request.
                NodeInformation.NodeType = (int )USB_HUB_NODE.UsbHub;
                int size = Marshal.SizeOf(NodeInformation);
                IntPtr ptrNodeInformation = Marshal.AllocHGlobal(size);
                Marshal.StructureToPtr(NodeInformation, ptrNodeInformation, true);
 
                if (DeviceIoControl(HubHandle, IOCTL_USB_GET_NODE_INFORMATION, ptrNodeInformation, size, ptrNodeInformation, size, ref nBytes, IntPtr.Zero))
                {
                    NodeInformation = (USB_NODE_INFORMATION)Marshal.PtrToStructure(ptrNodeInformation, typeof(USB_NODE_INFORMATION));
                    count = NodeInformation.HubInformation.HubDescriptor.bNumberOfPorts;
                }
 
                Marshal.FreeHGlobal(ptrNodeInformation);
                CloseHandle(HubHandle);
            }
            return count;
        }
 
        /// <summary>
        /// Scans present devices under the "USB" enumerator for one whose SPDRP_DRIVER registry
        /// property equals the given key and returns its instance ID, or an empty string if none
        /// does.
        /// </summary>
        private string FindInstanceIDByKeyName(string DriverKeyName)
        {
            string str = "";
            int nIndex = 0;
            IntPtr hDevInfo = SetupDiGetClassDevs(ref nIndex, REGSTR_KEY_USB, IntPtr.Zero, DIGCF_ALLCLASSES | DIGCF_PRESENT);
            // One BUFFER_SIZE block is reused for every device's driver property and freed after
            // the loop.
            IntPtr ptrBuf = Marshal.AllocHGlobal(BUFFER_SIZE);
            bool enumDevicesResult;
            int index = 0;
            do
            {
                SP_DEVINFO_DATA DetailedInterfaceDataStructure = new SP_DEVINFO_DATA();
                DetailedInterfaceDataStructure.cbSize = Marshal.SizeOf(DetailedInterfaceDataStructure);
 
                enumDevicesResult = Convert.ToBoolean(SetupDiEnumDeviceInfo(hDevInfo, index, ref DetailedInterfaceDataStructure));
                if (enumDevicesResult)
                {
                    int RequiredSize = 0;
                    int type = REG_SZ;
                    string DeviceKeyName = "";
 
                    // When the property read fails, DeviceKeyName stays empty for this device.
                    if (SetupDiGetDeviceRegistryProperty(hDevInfo, ref DetailedInterfaceDataStructure,
                    SPDRP_DRIVER, ref type, ptrBuf, BUFFER_SIZE, ref RequiredSize))
                    {
                        DeviceKeyName = Marshal.PtrToStringAuto(ptrBuf);
                    }
 
                    if (DeviceKeyName == DriverKeyName)
                    {
                        StringBuilder DeviceInstance = new StringBuilder(BUFFER_SIZE);
                        // RequiredSize is reused here; the instance ID is written into a
                        // StringBuilder of BUFFER_SIZE capacity.
                        SetupDiGetDeviceInstanceId(hDevInfo, ref DetailedInterfaceDataStructure, DeviceInstance, BUFFER_SIZE, ref RequiredSize);
 
                        str = DeviceInstance.ToString();
                        break;
                    }
                }
                index += 1;
            } while (enumDevicesResult);
 
            Marshal.FreeHGlobal(ptrBuf);
            SetupDiDestroyDeviceInfoList(hDevInfo);
            return str;
        }
        /// <summary>
        /// Mirrors the USB setup packet; GetStringDescriptor places the descriptor type in the high
        /// byte of wValue and the descriptor index in the low byte.
        /// </summary>
        public struct USB_SETUP_PACKET
        {
            public byte bmRequest;
            public byte bRequest;
            public Int16 wValue;
            public Int16 wIndex;
            public Int16 wLength;
        }
 
        /// <summary>
        /// Header sent ahead of the descriptor: a 4-byte ConnectionIndex plus the 8-byte setup
        /// packet give 12 bytes, so the reply starts at offset 12 in the buffer.
        /// </summary>
        public struct USB_DESCRIPTOR_REQUEST
        {
            public Int32 ConnectionIndex;
            public USB_SETUP_PACKET SetupPacket;
        }
 
        /// <summary>
        /// Pack 1 gives the packed 18-byte device descriptor layout, so iSerialNumber lands at the
        /// byte the device returns.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct USB_DEVICE_DESCRIPTOR
        {
            public byte bLength;
            public byte bDescriptorType;
            public Int16 bcdUSB;
            public byte bDeviceClass;
            public byte bDeviceSubClass;
            public byte bDeviceProtocol;
            public byte bMaxPacketSize0;
            public Int16 idVendor;
            public Int16 idProduct;
            public Int16 bcdDevice;
            public byte iManufacturer;
            public byte iProduct;
            public byte iSerialNumber;
            public byte bNumConfigurations;
        }
 
        /// <summary>
        /// Packed to match the native layout read by GetDriverKeyName; the ConnectionStatus offset
        /// depends on every field before it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct USB_NODE_CONNECTION_INFORMATION_EX
        {
            public Int32 ConnectionIndex;
            public USB_DEVICE_DESCRIPTOR DeviceDescriptor;
            public byte CurrentConfigurationValue;
            public byte Speed;
            public byte DeviceIsHub;
            public Int16 DeviceAddress;
            public Int32 NumberOfOpenPipes;
            public Int32 ConnectionStatus;
        }
 
        /// <summary>
        /// bString holds the descriptor text after the two header bytes, marshalled as up to 255
        /// characters of the platform's default character type.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct USB_STRING_DESCRIPTOR
        {
            public byte bLength;
            public byte bDescriptorType;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAXIMUM_USB_STRING_LENGTH)]
            public String bString;
        }
 
        /// <summary>
        /// Returns the port's device descriptor, or a zeroed one when the IOCTL fails, which leaves
        /// iSerialNumber 0 so GetSerialNumber skips it.
        /// </summary>
        private USB_DEVICE_DESCRIPTOR GetDeviceDescriptor(string hubPath, int portNumber)
        {
            USB_DEVICE_DESCRIPTOR deviceDescriptor = new USB_DEVICE_DESCRIPTOR();
            int nBytes = 0;
            IntPtr HubHandle = CreateFile(hubPath, GENERIC_WRITE, FILE_SHARE_WRITE, IntPtr.Zero, OPEN_EXISTING, 0, IntPtr.Zero);
            USB_DESCRIPTOR_REQUEST Request = new USB_DESCRIPTOR_REQUEST();
            Request.ConnectionIndex = portNumber;
            Request.SetupPacket.wValue = MAX_SIZE;
            // wLength is the room left after the request header: 2048 minus 12 gives 2036.
            Request.SetupPacket.wLength = (short )(BUFFER_SIZE - Marshal.SizeOf(Request));
            IntPtr ptrRequest = Marshal.AllocHGlobal(BUFFER_SIZE);
            Marshal.StructureToPtr(Request, ptrRequest, true);
            if (DeviceIoControl(HubHandle, IOCTL_USB_GET_DESCRIPTOR_FROM_NODE_CONNECTION, ptrRequest, BUFFER_SIZE, ptrRequest, BUFFER_SIZE, ref nBytes, IntPtr.Zero ))
            {
                // The descriptor follows the request header in the same buffer, so its address is
                // the buffer start plus Marshal.SizeOf(Request), done in 64-bit or 32-bit
                // arithmetic by pointer size.
                IntPtr ptrDevice = IntPtr.Size == 8 ? new IntPtr(ptrRequest.ToInt64() + Marshal.SizeOf(Request)) : new IntPtr(ptrRequest.ToInt32() + Marshal.SizeOf(Request));
                deviceDescriptor = (USB_DEVICE_DESCRIPTOR)Marshal.PtrToStructure(ptrDevice, typeof(USB_DEVICE_DESCRIPTOR));
            }
            Marshal.FreeHGlobal(ptrRequest);
            CloseHandle(HubHandle);
            return deviceDescriptor;
        }
 
        /// <summary>
        /// Returns the string descriptor with the given index from the device on the given port, or
        /// an empty string when the request fails.
        /// </summary>
        private static string GetStringDescriptor(string HubPath, int PortNumber, int Index)
        {
            string str = "";
            int nBytes = 0;
            IntPtr HubHandle = CreateFile(HubPath, GENERIC_WRITE, FILE_SHARE_WRITE, IntPtr.Zero, OPEN_EXISTING, 0, IntPtr.Zero);
 
            USB_DESCRIPTOR_REQUEST Request = new USB_DESCRIPTOR_REQUEST();
            Request.ConnectionIndex = PortNumber;
            // Type 3 goes in the high byte and the index in the low byte; with Index 3 this is 3 *
            // 256 + 3 = 771.
            Request.SetupPacket.wValue = Convert.ToInt16((USB_STRING_DESCRIPTOR_TYPE << 8) + Index);
            Request.SetupPacket.wLength = (short )(BUFFER_SIZE - Marshal.SizeOf(Request) );
            Request.SetupPacket.wIndex = 1033;
            // A zero-filled string of BUFFER_SIZE / character-size characters gives, through
            // StringToHGlobalAuto, a zeroed block of at least BUFFER_SIZE bytes (1024 two-byte
            // characters plus a terminator), large enough for the request and the reply.
            string buf = new string('\0', BUFFER_SIZE / Marshal.SystemDefaultCharSize );
            IntPtr ptrRequest = Marshal.StringToHGlobalAuto(buf);
            // The request header is written over the start of that zeroed block and the rest is
            // left for the reply.
            Marshal.StructureToPtr(Request, ptrRequest, true);
            if (DeviceIoControl(HubHandle, IOCTL_USB_GET_DESCRIPTOR_FROM_NODE_CONNECTION, ptrRequest, BUFFER_SIZE, ptrRequest, BUFFER_SIZE, ref nBytes, IntPtr.Zero))
            {
                // The string descriptor starts right after the 12-byte request header, the same
                // offset GetDeviceDescriptor uses.
                IntPtr ptrStringDesc = IntPtr.Size == 8 ? new IntPtr(ptrRequest.ToInt64() + Marshal.SizeOf(Request)) : new IntPtr(ptrRequest.ToInt32() + Marshal.SizeOf(Request));
                USB_STRING_DESCRIPTOR stringDescriptor = (USB_STRING_DESCRIPTOR)Marshal.PtrToStructure(ptrStringDesc, typeof(USB_STRING_DESCRIPTOR));
                str = stringDescriptor.bString;
            }
            // The buffer from StringToHGlobalAuto is released with FreeHGlobal, the matching
            // allocator, and the hub handle is closed after either outcome.
            Marshal.FreeHGlobal(ptrRequest);
            CloseHandle(HubHandle);
            return str;
        }
    }
}
