/*
 * Backup kinds with implicit values 0 to 3. Each Description holds an underscore token rather than
 * spaced display text.
 */
using System.ComponentModel;

namespace Common.Enums
{
    public enum BackupType
    {
        [Description("_autobackup_")]
        Auto,
        [Description("_dailybackup_")]
        Daily,
        [Description("_backup_")]
        Hour,
        [Description("_Restore")]
        Crash,
    }
}
