// Stand-in for System.Management (WMI), a Windows service that this machine lacks.
// It holds only the members that Form1.GetDiskInfo calls, and answers its five Win32_ classes
// from this Linux machine itself: PCI controllers and block devices from /sys, volumes from DriveInfo.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

namespace System.Management
{
	public class ManagementObject
	{
		internal Dictionary<string, object> Properties = new Dictionary<string, object>();

		//A property WMI has no value for is null.
		public object GetPropertyValue(string propertyName)
		{
			object value;
			// Any name not set gives null here, even one the class does not define, where
			// System.Management throws a ManagementException.
			Properties.TryGetValue(propertyName, out value);
			return value;
		}
	}

	public class ManagementObjectSearcher
	{
		[DllImport("libc")] static extern int readlink(string path, byte[] buffer, int size);

		private string className;

		/// <summary>
		/// Only the class name is taken; a where clause or property list in the query is ignored
		/// here, whereas WMI filters by them.
		/// </summary>
		public ManagementObjectSearcher(string queryString)
		{
			//The class asked for is the word after "from".
			className = Regex.Match(queryString, @"\bfrom\s+(\w+)", RegexOptions.IgnoreCase).Groups[1].Value;
		}

		public List<ManagementObject> Get()
		{
			List<ManagementObject> results = new List<ManagementObject>();
			switch (className.ToLower())
			{
				case "win32_idecontroller": GetControllers(results, true); break;
				case "win32_scsicontroller": GetControllers(results, false); break;
				case "win32_diskdrive": GetDrives(results, false); break;
				case "win32_cdromdrive": GetDrives(results, true); break;
				case "win32_logicaldisk": GetVolumes(results); break;
			}
			return results;
		}

		private static string ReadSys(string path)
		{
			return File.Exists(path) ? File.ReadAllText(path).Trim() : null;
		}

		private static string LinkTarget(string path)
		{
			byte[] buffer = new byte[4096];
			int length = readlink(path, buffer, buffer.Length);
			return length > 0 ? Encoding.UTF8.GetString(buffer, 0, length) : "";
		}

		private static string[] SortedDirectories(string path)
		{
			string[] entries = Directory.Exists(path) ? Directory.GetDirectories(path) : new string[0];
			Array.Sort(entries, StringComparer.Ordinal);
			return entries;
		}

		//PCI mass storage is class 0x01: IDE (0x0101) and SATA (0x0106) are IDE controllers, the rest SCSI.
		private static void GetControllers(List<ManagementObject> results, bool ide)
		{
			foreach (string device in SortedDirectories("/sys/bus/pci/devices"))
			{
				string pciClass = ReadSys(device + "/class") ?? "";
				if (!pciClass.StartsWith("0x01")) continue;
				if ((pciClass.StartsWith("0x0101") || pciClass.StartsWith("0x0106")) != ide) continue;

				string driver = Path.GetFileName(LinkTarget(device + "/driver"));
				ManagementObject result = new ManagementObject();
				result.Properties["Name"] = (driver == "" ? "PCI storage controller" : driver) + " ["
					+ ReadSys(device + "/vendor").Substring(2) + ":" + ReadSys(device + "/device").Substring(2) + "] at " + Path.GetFileName(device);
				result.Properties["Status"] = "OK";
				results.Add(result);
			}
		}

		//Block devices: the CD-ROM drives are the sr* ones, the disks the others that have a size.
		private static void GetDrives(List<ManagementObject> results, bool cdrom)
		{
			foreach (string block in SortedDirectories("/sys/block"))
			{
				string name = Path.GetFileName(block);
				if (name.StartsWith("sr") != cdrom) continue;
				if (!cdrom && ReadSys(block + "/size") == "0") continue;

				string devicePath = LinkTarget(block);
				ManagementObject result = new ManagementObject();
				result.Properties["DeviceID"] = "/dev/" + name;
				result.Properties["Caption"] = ReadSys(block + "/device/model") ?? name;
				result.Properties["Model"] = result.Properties["Caption"];
				result.Properties["Status"] = "OK";
				if (cdrom)
				{
					result.Properties["MediaType"] = "CD-ROM";
					result.Properties["RevisionLevel"] = ReadSys(block + "/device/rev");
				}
				else
				{
					result.Properties["InterfaceType"] = devicePath.Contains("/usb") ? "USB" : devicePath.Contains("/ata") ? "IDE" : "SCSI";
					result.Properties["MediaType"] = ReadSys(block + "/removable") == "1" ? "Removable Media" : "Fixed hard disk media";
				}

				//SCSI address host:channel:target:lun.
				Match address = Regex.Match(devicePath, @"/(\d+):(\d+):(\d+):(\d+)/block/");
				if (address.Success)
				{
					result.Properties["SCSIPort"] = uint.Parse(address.Groups[1].Value);
					result.Properties["SCSIBus"] = uint.Parse(address.Groups[2].Value);
					result.Properties["SCSITargetId"] = uint.Parse(address.Groups[3].Value);
					result.Properties["SCSILogicalUnit"] = uint.Parse(address.Groups[4].Value);
				}
				results.Add(result);
			}
		}

		private static void GetVolumes(List<ManagementObject> results)
		{
			foreach (DriveInfo drive in DriveInfo.GetDrives())
			{
				ManagementObject result = new ManagementObject();
				//WMI's DeviceID has no trailing separator ("C:"), so the root volume's is empty.
				result.Properties["DeviceID"] = drive.Name.TrimEnd('/');
				result.Properties["VolumeName"] = drive.VolumeLabel;
				result.Properties["FileSystem"] = drive.DriveFormat;
				switch (drive.DriveType)
				{
					case DriveType.Fixed: result.Properties["Description"] = "Local Fixed Disk"; break;
					case DriveType.Removable: result.Properties["Description"] = "Removable Disk"; break;
					case DriveType.CDRom: result.Properties["Description"] = "CD-ROM Disc"; break;
					case DriveType.Network: result.Properties["Description"] = "Network Connection"; break;
					case DriveType.Ram: result.Properties["Description"] = "RAM Disk"; break;
				}
				results.Add(result);
			}
		}
	}
}
