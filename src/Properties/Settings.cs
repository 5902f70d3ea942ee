/*
 * Keeps the folders last used by the open, save and image export dialogs as per-user settings.
 * Each property reads and writes its value by name through the base class indexer.
 */
using System.Configuration;

namespace AutomatGenerator.Properties
{
    /// <summary>
    /// User settings: the folders last used by the open, save and image export dialogs.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the single shared instance so that calls from different threads are
        /// serialised, and Default hands out that one instance.
        /// </summary>
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// The empty default means no folder has been remembered yet.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string OpenFileDialogDirectory
        {
            get { return (string)this["OpenFileDialogDirectory"]; }
            set { this["OpenFileDialogDirectory"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string FileSaveFileDialogDirectory
        {
            get { return (string)this["FileSaveFileDialogDirectory"]; }
            set { this["FileSaveFileDialogDirectory"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ImageSaveFileDialogDirectory
        {
            get { return (string)this["ImageSaveFileDialogDirectory"]; }
            set { this["ImageSaveFileDialogDirectory"] = value; }
        }
    }
}
