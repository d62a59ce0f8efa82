/*
 * Collects identifying facts about the local machine: a hashed hardware code, a shortened form of
 * it, the machine name and the active MAC addresses. The nested Windows class adds the operating
 * system's name, description, service pack, version and bitness. Each class fills its properties
 * from a static constructor through Load, and Refresh reloads them on request, while MacAddresses
 * is recomputed on every read. Hardware data comes from WMI queries whose errors are caught and
 * written to the console, so a missing value falls through to the next source.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace Zalviria.Win.Core.Utilities
{
    /// <summary>
    /// Machine info module.
    /// </summary>
    public static class MachineInfo
    {
        /// <summary>
        /// Decides the Windows edition name from the version numbers returned by GetVersionEx and
        /// combines it with Environment data into a description.
        /// </summary>
        public static class Windows
        {
            /// <summary>
            /// Mirrors the native version structure field by field and in order, since the
            /// marshaller copies it sequentially; its marshalled size must be written into the
            /// first field before the call.
            /// </summary>
            [StructLayout(LayoutKind.Sequential)]
            struct OSVERSIONINFOEX
            {
                public int dwOSVersionInfoSize;

                public int dwMajorVersion;

                public int dwMinorVersion;

                public int dwBuildNumber;

                public int dwPlatformId;

                /// <summary>
                /// The service pack text is marshalled as an inline buffer of 128 characters, not
                /// as a pointer.
                /// </summary>
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
                public string szCSDVersion;

                public short wServicePackMajor;

                public short wServicePackMinor;

                public short wSuiteMask;

                public byte wProductType;

                public byte wReserved;
            }

            [DllImport("kernel32.dll")]
            private static extern bool GetVersionEx(ref OSVERSIONINFOEX osVersionInfo);

            const int VER_NT_WORKSTATION = 1;

            const int VER_NT_DOMAIN_CONTROLLER = 2;

            const int VER_NT_SERVER = 3;

            const int VER_SUITE_SMALLBUSINESS = 1;

            const int VER_SUITE_ENTERPRISE = 2;

            const int VER_SUITE_TERMINAL = 16;

            const int VER_SUITE_DATACENTER = 128;

            const int VER_SUITE_SINGLEUSERTS = 256;

            const int VER_SUITE_PERSONAL = 512;

            const int VER_SUITE_BLADE = 1024;

            private const string WINDOWS_XP = "Windows XP";

            private const string WINDOWS_SERVER_2003 = "Windows Server 2003";

            private const string WINDOWS_VISTA = "Windows Vista";

            private const string WINDOWS_SERVER_2008 = "Windows Server 2008";

            private const string WINDOWS_7 = "Windows 7";

            private const string WINDOWS_SERVER_2008_R2 = "Windows Server 2008 R2";

            private const string WINDOWS_8 = "Windows 8";

            private const string WINDOWS_SERVER_2012 = "Windows Server 2012";

            private const string WINDOWS_8_1 = "Windows 8.1";

            private const string WINDOWS_SERVER_2012_R2 = "Windows Server 2012 R2";

            private const string WINDOWS_10 = "Windows 10";

            private const string WINDOWS_SERVER_2016 = "Windows Server 2016";

            /// <summary>
            /// Accessing any static member runs Load first, so the properties are filled before
            /// they can be read.
            /// </summary>
            static Windows()
            {
                Load();
            }

            private static bool IsLoaded { get; set; }

            public static string Name { get; private set; }

            public static string Desc { get; private set; }

            public static string ServicePack { get; private set; }

            public static string Version { get; private set; }

            public static bool Is64Bit { get; private set; }

            private static string GetWindowsName()
            {
                OSVERSIONINFOEX osVersionInfo = new OSVERSIONINFOEX();
                // GetVersionEx reads this size to know which structure it was given; when the call
                // reports failure an empty name is returned, which the description later replaces
                // with Windows.
                osVersionInfo.dwOSVersionInfoSize = Marshal.SizeOf(typeof(OSVERSIONINFOEX));

                if (!GetVersionEx(ref osVersionInfo)) return string.Empty;

                string result = string.Empty;

                // Only the major/minor pairs listed below get a name, and only product type 3
                // picks the server name. For example, 6.1 with a workstation product type yields
                // Windows 7, while any unlisted version such as 6.4 leaves the result empty.
                switch (osVersionInfo.dwMajorVersion)
                {
                    case 5:

                        switch (osVersionInfo.dwMinorVersion)
                        {
                            case 1:
                                result = WINDOWS_XP;
                                break;

                            case 2:
                                // Version 5.2 covers both Server 2003 and a non-server edition;
                                // the product type alone tells them apart, and the non-server case
                                // is reported as Windows XP.
                                if (osVersionInfo.wProductType == VER_NT_SERVER)
                                {
                                    result = WINDOWS_SERVER_2003;
                                }
                                else
                                {
                                    result = WINDOWS_XP;
                                }
                                break;
                        }

                        break;

                    case 6:

                        switch (osVersionInfo.dwMinorVersion)
                        {
                            case 0:
                                if (osVersionInfo.wProductType == VER_NT_SERVER)
                                {
                                    result = WINDOWS_SERVER_2008;
                                }
                                else
                                {
                                    result = WINDOWS_VISTA;
                                }
                                break;

                            case 1:
                                if (osVersionInfo.wProductType == VER_NT_SERVER)
                                {
                                    result = WINDOWS_SERVER_2008_R2;
                                }
                                else
                                {
                                    result = WINDOWS_7;
                                }
                                break;

                            case 2:
                                if (osVersionInfo.wProductType == VER_NT_SERVER)
                                {
                                    result = WINDOWS_SERVER_2012;
                                }
                                else
                                {
                                    result = WINDOWS_8;
                                }
                                break;

                            case 3:
                                if (osVersionInfo.wProductType == VER_NT_SERVER)
                                {
                                    result = WINDOWS_SERVER_2012_R2;
                                }
                                else
                                {
                                    result = WINDOWS_8_1;
                                }
                                break;
                        }

                        break;

                    case 10:

                        switch (osVersionInfo.dwMinorVersion)
                        {
                            case 0:
                                if (osVersionInfo.wProductType == VER_NT_SERVER)
                                {
                                    result = WINDOWS_SERVER_2016;
                                }
                                else
                                {
                                    result = WINDOWS_10;
                                }
                                break;
                        }

                        break;
                }

                return result;
            }

            private static string GetWindowsDesc()
            {
                // Reads Name, Is64Bit and ServicePack, so it must run after Load has set them. A
                // 64-bit Windows 7 with Service Pack 1 gives "Microsoft Windows 7 x64 Service Pack
                // 1"; on 32 bits the empty architecture leaves a double space, and an empty
                // service pack leaves a trailing one.
                StringBuilder builder = new StringBuilder("Microsoft");
                builder.AppendFormat(" {0}", string.IsNullOrWhiteSpace(Name) ? "Windows" : Name);
                builder.AppendFormat(" {0}", Is64Bit ? "x64" : "");
                builder.AppendFormat(" {0}", ServicePack);
                return builder.ToString();
            }

            private static void Load()
            {
                // ServicePack, Version and Is64Bit are assigned before the try block, so
                // GetWindowsDesc, which reads them, sees current values.
                OperatingSystem operatingSystem = Environment.OSVersion;
                ServicePack = operatingSystem.ServicePack;
                Version = operatingSystem.Version.ToString();
                Is64Bit = Environment.Is64BitOperatingSystem;

                try
                {
                    Name = GetWindowsName();
                    Desc = GetWindowsDesc();
                }
                catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
                {
                    // Off Windows (Mono) there is no GetVersionEx: the runtime's own name stands in.
                    Name = Desc = operatingSystem.VersionString;
                }

                // IsLoaded is set even when the fallback naming was taken.
                IsLoaded = true;
            }

            public static void Refresh(bool forceLoading)
            {
                // The static constructor has already loaded once before this body can run, so
                // passing true is what causes a fresh read.
                if (!IsLoaded || forceLoading)
                {
                    Load();
                }
            }
        }

        /// <summary>
        /// Computes the hardware code and name when the class is first touched, performing the WMI
        /// queries on that first access.
        /// </summary>
        static MachineInfo()
        {
            Load();
        }

        private static bool IsLoaded { get; set; }

        public static string Code { get; private set; }

        public static string ShortCode { get; private set; }

        public static string Name { get; private set; }

        /// <summary>
        /// Gets the mac addresses.
        /// </summary>
        public static IDictionary<string, string> MacAddresses
        {
            // Not cached: each read walks the network interfaces again, so two reads can differ if
            // adapters change state.
            get
            {
                return GetMacAddresses();
            }
        }

        /// <summary>
        /// Gets the hash of a string.
        /// </summary>
        private static string GetHash(string s)
        {
            // The string is taken as ASCII, so any non-ASCII character becomes a question mark
            // before hashing; the 16-byte MD5 digest is then formatted by GetHexString.
            ASCIIEncoding enc = new ASCIIEncoding();

            byte[] arr = enc.GetBytes(s);

            MD5 md5 = new MD5CryptoServiceProvider();

            string hash = GetHexString(md5.ComputeHash(arr));

            return hash;
        }

        /// <summary>
        /// Gets the hexadecimal string of an array of byte.
        /// </summary>
        private static string GetHexString(byte[] bt)
        {
            // Writes each byte as two uppercase hex digits, high nibble first, with a dash after
            // every second byte except the last. Bytes 0x0A, 0xFF, 0x3C give "0AFF-3C"; a 16-byte
            // digest gives 32 digits in eight groups of four, 39 characters in all.
            string result = string.Empty;

            for (int i = 0; i < bt.Length; i++)
            {
                byte b = bt[i];

                int n, n1, n2;

                n = (int)b;
                // n1 is the low nibble and n2 the high one; values 10 to 15 are mapped to A to F
                // by offsetting from 'A'.
                n1 = n & 15;
                n2 = (n >> 4) & 15;

                if (n2 > 9)
                    result += ((char)(n2 - 10 + (int)'A')).ToString();
                else
                    result += n2.ToString();

                if (n1 > 9)
                    result += ((char)(n1 - 10 + (int)'A')).ToString();
                else
                    result += n1.ToString();

                if ((i + 1) != bt.Length && (i + 1) % 2 == 0) result += "-";
            }

            return result;
        }

        /// <summary>
        /// Gets the device id.
        /// </summary>
        private static string GetDeviceID(string wmiClass, string wmiProperty, string wmiMustBeTrue)
        {
            // Returns wmiProperty of the first instance whose wmiMustBeTrue property prints as
            // "True". An instance whose wanted property cannot be read is skipped by the inner
            // catch; any other error ends the scan through the outer catch, is written to the
            // console and leaves an empty string.
            string result = string.Empty;

            try
            {
                using (ManagementClass managementClass = new ManagementClass(wmiClass))
                {
                    ManagementObjectCollection moc = managementClass.GetInstances();

                    foreach (ManagementObject mo in moc)
                    {
                        // A null flag value throws here, outside the inner try, so it stops the
                        // whole scan rather than skipping one instance.
                        if (mo[wmiMustBeTrue].ToString() == "True")
                        {
                            if (result == "")
                            {
                                try
                                {
                                    result = mo[wmiProperty].ToString();
                                    break;
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.Write(ex.ToString());
            }

            return result;
        }

        /// <summary>
        /// Gets the device id.
        /// </summary>
        private static string GetDeviceID(string wmiClass, string wmiProperty)
        {
            // Takes the property from the first instance where it is not null, even if its text is
            // empty, because the break follows any successful read; a null value throws inside
            // ToString and moves on to the next instance.
            string result = string.Empty;

            try
            {
                using (ManagementClass managementClass = new ManagementClass(wmiClass))
                {
                    ManagementObjectCollection moc = managementClass.GetInstances();

                    foreach (ManagementObject mo in moc)
                    {
                        if (result == "")
                        {
                            try
                            {
                                result = mo[wmiProperty].ToString();
                                break;
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.Write(ex.ToString());
            }

            return result;
        }

        /// <summary>
        /// Gets the motherboard id.
        /// </summary>
        private static string GetMotherboardID()
        {
            // Serial number and manufacturer are joined with no separator; the result is blank
            // only when both reads came back empty, which sends GetMachineID on to the next
            // source.
            return GetDeviceID("Win32_BaseBoard", "SerialNumber") + GetDeviceID("Win32_BaseBoard", "Manufacturer");
        }

        /// <summary>
        /// Gets the bios id.
        /// </summary>
        private static string GetBiosID()
        {
            return GetDeviceID("Win32_BIOS", "SerialNumber") + GetDeviceID("Win32_BIOS", "Manufacturer");
        }

        /// <summary>
        /// Gets the processor id.
        /// </summary>
        private static string GetProcessorID()
        {
            return GetDeviceID("Win32_Processor", "ProcessorId") + GetDeviceID("Win32_Processor", "Manufacturer");
        }

        /// <summary>
        /// Gets the HDD id.
        /// </summary>
        private static string GetHddID()
        {
            return GetDeviceID("Win32_DiskDrive", "SerialNumber") + GetDeviceID("Win32_DiskDrive", "Manufacturer");
        }

        /// <summary>
        /// Gets the machine id.
        /// </summary>
        private static string GetMachineID()
        {
            // flag stays true unless all four sources are blank (empty or whitespace); sources are
            // queried in order only until one gives a value.
            bool flag = true;

            string id = string.Empty;
            string motherboardID = GetMotherboardID();

            if (string.IsNullOrWhiteSpace(motherboardID))
            {
                string biosID = GetBiosID();

                if (string.IsNullOrWhiteSpace(biosID))
                {
                    string processorID = GetProcessorID();

                    if (string.IsNullOrWhiteSpace(processorID))
                    {
                        string hddID = GetHddID();

                        if (string.IsNullOrWhiteSpace(hddID))
                        {
                            flag = false;
                        }
                        else
                        {
                            id = string.Format("HDD >> {0}", hddID);
                        }
                    }
                    else
                    {
                        id = string.Format("Processor >> {0}", processorID);
                    }
                }
                else
                {
                    id = string.Format("BIOS >> {0}", biosID);
                }
            }
            else
            {
                // The source label is part of the hashed text, so the same raw value yields a
                // different code depending on its source; "BIOS >> X" and "Motherboard >> X" hash
                // differently.
                id = string.Format("Motherboard >> {0}", motherboardID);
            }

            string result = string.Empty;

            if (flag)
            {
                result = GetHash(id);
            }
            else
            {
                // Returned unhashed, so callers see this literal instead of the dashed hex form.
                result = "Not Available";
            }

            return result;
        }

        /// <summary>
        /// Gets the short machine id.
        /// </summary>
        private static string GetMachineID1()
        {
            string machineCode = GetMachineID();

            // Dropping the dashes leaves 32 hex digits, cut to the first 20; "Not Available" has
            // no dashes and only 13 characters, so it passes through unchanged.
            string result = machineCode.Replace("-", "");
            if (result.Length > 20) result = result.Substring(0, 20);

            return result;
        }

        /// <summary>
        /// Gets the mac addresses.
        /// </summary>
        private static IDictionary<string, string> GetMacAddresses()
        {
            IDictionary<string, string> result = new Dictionary<string, string>();

            foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
            {
                // Only interfaces that are up count; descriptions containing Virtual or Pseudo,
                // compared case-sensitively, are left out, as are interfaces with no physical
                // address.
                if (ni.OperationalStatus == OperationalStatus.Up)
                {
                    if (ni.Description.Contains("Virtual") || ni.Description.Contains("Pseudo"))
                        continue;

                    if (ni.GetPhysicalAddress().ToString() != "")
                    {
                        // PhysicalAddress prints its bytes as hex digits with no separators; this
                        // text is the key, and a repeated address keeps its first interface's name
                        // and description.
                        string macAddress = ni.GetPhysicalAddress().ToString();

                        if (!result.ContainsKey(macAddress))
                        {
                            result.Add(macAddress, string.Format("{0} | {1}", ni.Name, ni.Description));
                        }
                    }
                }
            }

            return result;
        }

        private static void Load()
        {
            Code = GetMachineID();
            // GetMachineID1 calls GetMachineID again, so the WMI queries run twice per load.
            ShortCode = GetMachineID1();
            Name = Environment.MachineName;

            IsLoaded = true;
        }

        public static void Refresh(bool forceLoading)
        {
            if (!IsLoaded || forceLoading)
            {
                Load();
                // The nested Windows data is reloaded only inside this branch, with the same force
                // flag.
                Windows.Refresh(forceLoading);
            }
        }
    }
}
