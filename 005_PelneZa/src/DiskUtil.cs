using PelneZa.Options.ViewModels;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;

namespace PelneZa
{
    /// <summary>
    /// 磁盘使用辅助类
    /// </summary>
    public abstract partial class DiskUtil
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static List<DiskInfo> GetDiskList(bool isNeedType = false)
        {
            try
            {
                //取出文件系统为NTFS的磁盘信息,不包含光盘信息
                List<string> lstDeviceId =
                    new Func<List<string>>(GetLocalDiskNames)()
                        .Select(s => s.Split(':')[0]).ToList();

                return
                (
                    new ManagementClass("Win32_LogicalDisk").GetInstances().Cast<ManagementObject>().Where(p => (uint)p["DriveType"] == 3u).ToArray()
                ).Where(m => lstDeviceId.Contains(m.Properties["DeviceID"].Value.AsSafeString())).Where(p => p.Properties["FileSystem"].Value.AsSafeString().ToUpper() == "NTFS")
                 .Select(m => new DiskInfo(m, isNeedType))
               .ToList();
                //这里添加一个条件 "DriveType == 3"取出的是所有本地磁盘的信息。
                //取出DriveType为3(本地磁盘)的磁盘信息,不包含光盘信息

            }
            catch (Exception ex)
            {
                Log(ex.Message);
                return new List<DiskInfo>();
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static List<DiskInfo> GetDiskListWithoutZero(bool isNeedType = false)
        {
            return GetDiskList(isNeedType).Where(m => m.MaxSpace > 1).ToList();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static DiskInfo GetMaxFreeDisk()
        {
            return GetDiskListWithoutZero(true).OrderByDescending(p => p.FreeSpace).FirstOrDefault();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static DiskInfo GetDisk(string diskName)
        {
            return GetDiskListWithoutZero(true)
                .Where(t => t.DeviceId.AsSafeString().Equals(diskName))
                .OrderByDescending(p => p.FreeSpace).FirstOrDefault();
        }

        /// <summary>
        /// 获取当前磁盘信息,去除虚拟磁盘
        /// </summary>
        static List<string> GetLocalDiskNames()
        {
            try
            {
                //创建一个空的字符集合
                List<string> strReturn = new List<string>();
                //创建一个ManagementObjectSearcher对象
                ManagementObjectSearcher searcher =
                    new ManagementObjectSearcher("SELECT * FROM Win32_DiskDrive");
                //通过ManagementObject的Get()方法来将搜索到的硬盘信息全部捕获
                foreach (ManagementObject wmi_HD in searcher.Get())
                {
                    if (wmi_HD["Model"].ToString().ToLower() != "microsoft virtual disk")
                    {
                        //判断硬盘的SerialNumber是否为NULL并且wmi_HD["Partitions"].ToString()大于零，如果条件为真，则取出该硬盘的分区。
                        if (!Convert.IsDBNull(wmi_HD["SerialNumber"]) && System.Convert.ToInt32(wmi_HD["Partitions"]) > 0)
                        {
                            //调用GetRelated方法来取得ManagementObjectCollection集合对象
                            ManagementObjectCollection queryCollection = wmi_HD.GetRelated("Win32_DiskPartition");
                            foreach (ManagementObject temp in queryCollection)
                            {
                                if (temp.GetPropertyValue("Name").ToString().ToLower() == "disk #0, partition #0")
                                {
                                    continue;
                                }
                                ManagementObject MOS = new ManagementObject("Win32_LogicalDisk.DeviceID=" + "\"" + temp.GetPropertyValue("Name").ToString() + "\"");
                                strReturn.Add(MOS["Name"].ToString());
                            }
                        }
                    }
                }
                return strReturn;
            }
            catch (Exception e)
            {
                Log(e.Message);
            }

            return new List<string>();
        }
    }
}
