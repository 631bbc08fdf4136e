/*
 * Builds a device-interface filter for the USB device class in unmanaged memory and registers the
 * given window with RegisterDeviceNotification. The buffer is freed afterwards, and errors from
 * loading or finding the function are swallowed.
 */
using System;
using System.Runtime.InteropServices;

namespace CYVATRA
{
    /// <summary>
    /// Asks Windows to send WM_DEVICECHANGE to a window when a USB device comes or goes.
    /// </summary>
    public static class UsbNotification
    {
        private const int DBT_DEVTYP_DEVICEINTERFACE = 5;
        private static readonly Guid GUID_DEVINTERFACE_USB_DEVICE = new Guid("A5DCBF10-6530-11D2-901F-00C04FB951ED");

        /// <summary>
        /// Sequential layout makes Marshal copy the fields in their declared order to form the
        /// native filter header.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct DevBroadcastDeviceinterface
        {
            internal int Size;
            internal int DeviceType;
            internal int Reserved;
            internal Guid ClassGuid;
            internal short Name;
        }

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr RegisterDeviceNotification(IntPtr recipient, IntPtr notificationFilter, int flags);

        /// <summary>
        /// Where the host has no user32 (Mono), nothing is registered.
        /// </summary>
        public static void RegisterUsbDeviceNotification(IntPtr windowHandle)
        {
            var dbi = new DevBroadcastDeviceinterface
            {
                DeviceType = DBT_DEVTYP_DEVICEINTERFACE,
                ClassGuid = GUID_DEVINTERFACE_USB_DEVICE
            };
            // Size must hold the struct's own marshalled byte count, so it can only be set once
            // the struct exists.
            dbi.Size = Marshal.SizeOf(dbi);
            IntPtr buffer = Marshal.AllocHGlobal(dbi.Size);
            try
            {
                Marshal.StructureToPtr(dbi, buffer, true);
                // Flags 0 tells Windows that the recipient is a window handle.
                RegisterDeviceNotification(windowHandle, buffer, 0);
            }
            catch (EntryPointNotFoundException)
            {
            }
            catch (DllNotFoundException)
            {
            }
            finally
            {
                // Runs on every path after allocation, including the swallowed exceptions, so the
                // buffer is always released.
                Marshal.FreeHGlobal(buffer);
            }
        }
    }
}
