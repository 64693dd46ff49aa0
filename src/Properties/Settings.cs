/*
 * Keeps three user-scoped timings in whole seconds, each defaulting to 0, behind one synchronized
 * shared instance reached through Default. Each property reads and writes the settings store
 * through a key string that must match its own name. Changed values persist only once Save is
 * called on the instance.
 */
using System.Configuration;

namespace CalmeVik.GBMMS.DAL.Properties
{
    /// <summary>
    /// 用户设置:各查询上次的用时(秒)
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int InStorageTime
        {
            get { return (int)this["InStorageTime"]; }
            set { this["InStorageTime"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int UnCheckStorageTime
        {
            get { return (int)this["UnCheckStorageTime"]; }
            set { this["UnCheckStorageTime"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int UnCheckChsStorageTime
        {
            get { return (int)this["UnCheckChsStorageTime"]; }
            set { this["UnCheckChsStorageTime"] = value; }
        }
    }
}
