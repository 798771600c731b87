/*
 * Guards a results folder with a lock file holding two lines: the Windows user name and the
 * motherboard serial read over WMI. LockResults creates the file or adopts one written by the same
 * user and board. UnLockResults deletes the file only for that owner. The two query methods test
 * the file without changing it. The session's IsResultsLocked flag records whether this process
 * holds the lock.
 */
using System;
using System.IO;
using System.Management;
using SharedResources.Message;

namespace DALTEDOR.ApplicationLevel
{
    public class ResultsSessionLocker
    {
        /// <summary>
        /// Cache for the serial, filled only once a non-empty value is read, so an empty result or
        /// a failure is queried again on the next call.
        /// </summary>
        private static string _motherBoardSerial = "";
        private const string SerialNumber = "SerialNumber";
        private const string Win32Baseboard = "Select * From Win32_BaseBoard";

        private static string GetMotherBoardSerial()
        {
            if (_motherBoardSerial.Length > 0) return _motherBoardSerial;
            try
            {
                var searcher = new ManagementObjectSearcher(Win32Baseboard);
                var collection = searcher.Get();
                // Takes the first board returned and stops; with no rows the method returns an
                // empty string.
                foreach (var obj in collection)
                {
                    _motherBoardSerial = Convert.ToString(obj[SerialNumber].ToString());
                    return _motherBoardSerial;
                }
            }
            catch (Exception)
            {
                // A WMI failure returns the fixed fallback text without caching it, and that text
                // then goes into the lock file.
                return "0000";
            }
            return "";
        }

        public static bool LockResults(bool showErrorMessage)
        {
            try
            {
                var lockFileFullPath = ApplicationSession.GetInstance().LockResultsFilePath;
                // Once the session flag is set, the file is not checked again and true is returned
                // directly.
                if (!ApplicationSession.GetInstance().IsResultsLocked)
                {
                    if (!File.Exists(lockFileFullPath))
                    {
                        string userName = Environment.UserName;
                        string mother = GetMotherBoardSerial();
                        string fileContent = userName + Environment.NewLine + mother;
                        File.WriteAllText(lockFileFullPath, fileContent);
                        Msg.Important("Result folder was locked to prevent results overwriting", false);
                        ApplicationSession.GetInstance().IsResultsLocked = true;
                    }
                    else
                    {
                        var lockFileContent = File.ReadAllLines(lockFileFullPath);

                        string userName = Environment.UserName;
                        string mother = GetMotherBoardSerial();

                        // Same user and same board means the lock belongs to this user on this
                        // machine, so it is adopted without rewriting the file.
                        if (lockFileContent[0] == userName && mother == lockFileContent[1])
                        {
                            ApplicationSession.GetInstance().IsResultsLocked = true;
                            return true;
                        }

                        ApplicationSession.GetInstance().IsResultsLocked = false;
                        Msg.Errors("Currently results are used by: " + lockFileContent[0] + ". " + "Change result folder or contact " + lockFileContent[0] + " to unlock results", false);
                        return false;
                    }
                }

                return ApplicationSession.GetInstance().IsResultsLocked;
            }
            catch (Exception ex)
            {
                // Any failure, including a lock file with fewer than two lines, ends here with
                // false; the message box appears only when showErrorMessage is true, and the log
                // entry is written every time.
                if (showErrorMessage)
                {
                    Msg.Errors(ex.Message, true);
                }
                Logger.Log(ex.ToString());
                return false;
            }
        }

        public static bool UnLockResults(bool showErrorMessage)
        {
            try
            {
                var lockFileFullPath = ApplicationSession.GetInstance().LockResultsFilePath;

                // Nothing is done unless this session holds the lock; the final line then reports
                // true because the flag is already false.
                if (ApplicationSession.GetInstance().IsResultsLocked)
                {
                    if (File.Exists(lockFileFullPath))
                    {
                        var lockFileContent = File.ReadAllLines(lockFileFullPath);

                        string userName = Environment.UserName;
                        string mother = GetMotherBoardSerial();

                        if (lockFileContent[0] == userName && mother == lockFileContent[1])
                        {
                            File.Delete(lockFileFullPath);
                            Msg.Important("Result folder was unlocked. No data protection is available", false);
                            ApplicationSession.GetInstance().IsResultsLocked = false;
                            return true;
                        }

                        // A file held by another user or board stays in place, the session flag
                        // stays true, and false is returned.
                        if (showErrorMessage)
                        {
                            Msg.Errors("Results are used by: " + lockFileContent[0] + ". " + "Change result folder or contact " + lockFileContent[0] + " to unlock results", false);
                        }
                        return false;
                    }

                    // With the file already gone, only the flag is cleared.
                    ApplicationSession.GetInstance().IsResultsLocked = false;
                }

                return !ApplicationSession.GetInstance().IsResultsLocked;
            }
            catch (Exception ex)
            {
                if (showErrorMessage)
                {
                    Msg.Errors(ex.Message, true);
                }
                Logger.Log(ex.ToString());
                return false;
            }
        }

        public static bool IsResultsAccesibleDeleteWrite()
        {
            try
            {
                var lockFileFullPath = ApplicationSession.GetInstance().LockResultsFilePath;
                if (File.Exists(lockFileFullPath))
                {
                    var lockFileContent = File.ReadAllLines(lockFileFullPath);
                    string userName = Environment.UserName;
                    string mother = GetMotherBoardSerial();

                    // Returns false when the file exists and either the user or the serial
                    // differs; the second half of the condition matters only when the user
                    // matches.
                    if (lockFileContent[0] != userName || (lockFileContent[0] == userName && mother != lockFileContent[1]))
                    {
                        return false;
                    }
                }

                return true;

            }
            catch (Exception ex)
            {
                Msg.Errors(ex.Message, false);
                Logger.Log(ex);
                // On error the folder is reported as accessible.
                return true;
            }
        }

        public static bool IsResultsLockedFileExist()
        {
            try
            {
                return File.Exists(ApplicationSession.GetInstance().LockResultsFilePath);
            }
            catch (Exception ex)
            {
                Logger.Log(ex.ToString());
                // On error the lock file is treated as present.
                return true;
            }
        }
    }
}
