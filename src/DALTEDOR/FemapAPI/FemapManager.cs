/*
 * Connects a .NET application to a Femap instance over COM and wraps the calls it makes on the
 * resulting model object. Connect looks for running processes whose lowercased name contains the
 * configured name. When none run, it starts the highest-versioned registered installation, then
 * binds through GetFemapModel, writing the COM class key in HKLM only when it is absent, and
 * rejects hosts below version 1020. Later calls share FemapApp and two cached ids: the model id,
 * which ActivateModel restores before Save, and the work group id, which GetWorkingGroupId must
 * set before PrepareModel or ActivateModelGroup read it. Other methods find or create the titled
 * work view and output set, toggle panes and toolbars for embedding, and lock drawing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using femap;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.Devices;
using DALTEDOR.ApplicationLevel;
using DALTEDOR.FEMInterface;
using SharedResources.Properties;

namespace DALTEDOR.FemapAPI
{
    /// <summary>
    /// Base class supplying two string events; OnErrorMessage and OnDefaultMessage raise them only
    /// when a handler is attached, so raising with no subscribers does nothing.
    /// </summary>
    public class FemapBase
    {
        #region Delegates

        public delegate void ErrorMessageEventHandler(string message);

        public delegate void DefaultMessageEventHandler(string message);

        #endregion

        #region Events

        public event ErrorMessageEventHandler ErrorMessage;

        protected void OnErrorMessage(string message)
        {
            ErrorMessage?.Invoke(message);
        }

        public event DefaultMessageEventHandler DefaultMessage;

        protected void OnDefaultMessage(string message)
        {
            DefaultMessage?.Invoke(message);
        }

        #endregion
    }

    /// <summary>
    /// Holds one COM model reference for its lifetime. Most members call FemapApp directly, so
    /// Connect must succeed first; members without a try block throw a NullReferenceException
    /// otherwise.
    /// </summary>
    public class FemapManager : FemapBase, IFemapContext
    {
        #region Private properties
        /// <summary>
        /// Id of the work group; stays 0 until GetWorkingGroupId runs, and PrepareModel and
        /// ActivateModelGroup read it.
        /// </summary>
        private int _modelGroupId;
        /// <summary>
        /// Model id to switch back to; 0 means ActivateModel leaves the current model unchanged.
        /// </summary>
        private long _modelId;
        #endregion

        #region Public properties
        /// <summary>
        /// Set only when this class finds or starts a process; stays IntPtr.Zero if a started
        /// process shows no window within the polling time.
        /// </summary>
        public IntPtr FemapMainWindowHandler { get; private set; }
        /// <summary>
        /// Static, so shared by all instances; the last process found or started overwrites it.
        /// </summary>
        public static int FemapProcessId = 0;

        /// <summary>
        /// Binds to the running host; where that lookup throws (Mono has no running-object table),
        /// creates the object registered under the same name instead.
        /// </summary>
        public static object GetFemapModel()
        {
            // Exceptions from CreateObject are not caught here; every caller in this class wraps
            // the call in its own try block.
            try { return Interaction.GetObject(null, "femap.model"); }
            catch (Exception) { return Interaction.CreateObject("femap.model"); }
        }

        public model FemapApp { get; private set; }

        public long ModelId
        {
            get { return _modelId; }
        }
        #endregion

        #region Public methods
        public bool Connected
        {
            get
            {
                try
                {
                    int count;
                    // The count is read before any new model is created, so when none exist this
                    // call creates one yet still returns false; the next call sees the new model
                    // and returns true. Any COM failure, including a null FemapApp, reads as not
                    // connected.
                    FemapApp.feAppCountModels(out count);
                    if (count == 0)
                    {
                        FemapApp.feFileNew();
                    }
                    return count > 0;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        public void ResetActiveModelId()
        {
            _modelId = 0;
        }

        public bool DisplayMessage(string text, MessageType messageType)
        {
            // Casts MessageType straight to zMessageType, so the two enums must share numeric
            // values; -1 is treated as success, the same value LockModel and UnLockModel test.
            int retCode = (int)FemapApp.feAppMessage((zMessageType)messageType, text);
            return retCode == -1;
        }

        public bool EmbedApplication(int handle, bool embed, int location, int neighbourId)
        {
            int retCode;
            // Registers the given handle as an add-in pane; embed, location and neighbourId pass
            // through unchanged.
            retCode = (int)FemapApp.feAppRegisterAddInPane(embed, handle, handle, true, false, location, neighbourId);
            return retCode == -1;
        }

        public bool EmbedFemapIntoApplication(int handle, int positionX, int positionY, int width, int height,
            int location, int neighbourIdHanlde)
        {
            try
            {
                // Docks the caller's window as a pane, then hides all toolbars, the status bar,
                // the graphics tabs and the ten listed panes. Only the maximize result decides the
                // return value, and any exception yields false.
                FemapApp.feAppRegisterAddInPane(true, handle, handle, true, true, location, neighbourIdHanlde);
                FemapApp.feAppManageToolbars("", false);
                FemapApp.feAppManageStatusBar(false);
                FemapApp.feAppManagePanes(@"Model Info", 0);
                FemapApp.feAppManagePanes(@"Entity Editor", 0);
                FemapApp.feAppManagePanes(@"Data Table", 0);
                FemapApp.feAppManagePanes(@"Entity Info", 0);
                FemapApp.feAppManagePanes(@"Data Surface Editor", 0);
                FemapApp.feAppManagePanes(@"Meshing Toolbox", 0);
                FemapApp.feAppManagePanes(@"PostProcessing Toolbox", 0);
                FemapApp.feAppManagePanes(@"Charting", 0);
                FemapApp.feAppManagePanes(@"API Programming", 0);
                FemapApp.feAppManagePanes(@"Program File", 0);
                FemapApp.feAppManageGraphicsTabs(false);
                var retCode = (int)FemapApp.feWindowMaximize(0);
                return retCode == -1;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool UnEmbedFemapFromApplication(int handle, int positionX, int positionY, int width, int height)
        {
            // Hides all toolbars first, then shows a fixed set again, so toolbars missing from
            // this list stay hidden. Of the panes, only Model Info and Entity Info are shown
            // (state 1). Nothing is caught here, and the method returns true whenever no exception
            // is thrown.
            FemapApp.feAppManageToolbars("", false);
            FemapApp.feAppManageToolbars(@"Menu Bar", true);
            FemapApp.feAppManageToolbars("Model", true);
            FemapApp.feAppManageToolbars(@"View", true);
            FemapApp.feAppManageToolbars(@"View - Simple", true);
            FemapApp.feAppManageToolbars("View Orient", true);
            FemapApp.feAppManageToolbars(@"Entity Display", true);
            FemapApp.feAppManageToolbars(@"Select", true);
            FemapApp.feAppManageToolbars(@"Panes", true);
            FemapApp.feAppManageToolbars(@"Post", true);
            FemapApp.feAppManageStatusBar(true);
            FemapApp.feAppManagePanes(@"Model Info", 1);
            FemapApp.feAppManagePanes(@"Entity Editor", 0);
            FemapApp.feAppManagePanes(@"Data Table", 0);
            FemapApp.feAppManagePanes(@"Entity Info", 1);
            FemapApp.feAppManagePanes(@"Data Surface Editor", 0);
            FemapApp.feAppManagePanes(@"Meshing Toolbox", 0);
            FemapApp.feAppManagePanes(@"PostProcessing Toolbox", 0);
            FemapApp.feAppManagePanes(@"Charting", 0);
            FemapApp.feAppManagePanes(@"API Programming", 0);
            FemapApp.feAppManagePanes(@"Program File", 0);
            FemapApp.feAppManageGraphicsTabs(true);
            return true;
        }

        public int GetWorkingGroupId()
        {
            int tableRowCount;
            Group groups = FemapApp.feGroup;
            object ids, titles;
            // Lists every group id with its title; tableRowCount is the number of entries in both
            // arrays.
            groups.GetTitleList(0, 0, out tableRowCount, out ids, out titles);

            if (tableRowCount > 0)
            {
                int[] groupIds = (int[])ids;
                string[] groupTitles = (string[])titles;
                for (int i = 0; i < tableRowCount; i++)
                {
                    // Exact, case-sensitive title match; the first matching group wins when
                    // several share the title.
                    if (groupTitles[i] != @"DALTEDOR.WorkGroup")
                        continue;
                    _modelGroupId = groupIds[i];
                    return _modelGroupId;
                }
            }

            // No group carries the title, so one is created at the next free id; later calls then
            // find it by title instead of adding another.
            groups.Reset();
            _modelGroupId = groups.NextEmptyID();
            groups.title = @"DALTEDOR.WorkGroup";
            groups.Put(_modelGroupId);
            return _modelGroupId;
        }

        public int GetWorkingViewId()
        {
            var viewIdsAndTitles = GetViewIdsAndTitles();
            foreach (var pair in viewIdsAndTitles)
            {
                // Unlike the group and output set lookups, the view title is compared
                // case-insensitively.
                if (pair.Value.ToLower() == "daltedor.view")
                {
                    return pair.Key;
                }
            }

            var availableIds = viewIdsAndTitles.Select((p) => p.Key).ToList();
            // A new view takes one past the highest existing id, or 100 when none exist: ids {1,
            // 5} give 6. Returns 0 when CreateFemapView fails.
            var newViewId = availableIds.Count > 0 ? availableIds.Max() + 1 : 100;
            var groupId = CreateFemapView(newViewId, "daltedor.view") ? newViewId : 0;

            return groupId;
        }

        private Dictionary<int, string> GetViewIdsAndTitles()
        {

            try
            {
                int tableRowCount;
                object ids, titles;
                femap.View viewKeeper = FemapApp.feView;
                viewKeeper.GetTitleList(0, 0, out tableRowCount, out ids, out titles);

                int[] viewIds = (int[])ids;
                string[] viewTitles = (string[])titles;
                if (tableRowCount == 0)
                    return new Dictionary<int, string>();

                var viewIdsAndTitles = new Dictionary<int, string>();
                for (int i = 0; i < tableRowCount; i++)
                {
                    // Dictionary.Add throws on a repeated id; the catch below then returns an
                    // empty dictionary, which makes GetWorkingViewId create a view at id 100.
                    viewIdsAndTitles.Add(viewIds[i], viewTitles[i]);
                }

                return viewIdsAndTitles;
            }
            catch (Exception)
            {
                return new Dictionary<int, string>();
            }
        }

        private bool CreateFemapView(int id, string title)
        {
            try
            {
                femap.View viewKeeper = FemapApp.feView;
                // Any existing view at this id is deleted first, so Put writes the new title and
                // colors to a fresh view.
                if (viewKeeper.Exist(id) == zReturnCode.FE_OK)
                    FemapApp.feDelete(zDataType.FT_VIEW, -id);
                viewKeeper.Initialize();
                viewKeeper.title = title;
                viewKeeper.WindowBackColor = zColor.FCL_WHITE;
                viewKeeper.WindowBackColor2 = zColor.FCL_COBALT;
                viewKeeper.Put(id);
                viewKeeper.Visible(true);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public int GetVersion()
        {
            try
            {
                // Returns 0 on failure. ConnectToRunnedFemap treats 0 as below the minimum, and
                // GetVersionString turns it into an empty string.
                return FemapApp.feAppVersion();
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public string GetVersionString()
        {
            try
            {
                int version = GetVersion();
                // Above 1200, the hundreds give the year part and the tens the digit after the
                // point. For example, 2312 gives year 23 and week (2312 - 2300) / 10 = 1, so
                // "2023.1"; the units digit is dropped.
                int year = version / 100;
                int week = (version - year * 100) / 10;
                if (version > 1200)
                {
                    return $"20{year}.{week}";
                }

                // At 1200 or below, a point goes before the last two digits and then before the
                // last one: 1141 becomes "11.41", then "11.4.1". A value under 10, including the 0
                // from a failed GetVersion, makes Insert throw, and the catch returns "".
                string sVer = version.ToString();
                sVer = sVer.Insert(sVer.Length - 2, ".");
                sVer = sVer.Insert(sVer.Length - 1, ".");
                return sVer;
            }
            catch (Exception)
            {
                return "";
            }
        }

        public bool Connect()
        {
            try
            {
                List<Process> femapsProcess = GetFemapProcesses();

                // An empty list means no matching process runs, so one is started; otherwise a
                // running process at version 1020 or above is chosen.
                bool femapExist = femapsProcess.Count == 0 ? RunFemap() : IsFemapRunned(femapsProcess);

                if (femapExist)
                {
                    return ConnectToRunnedFemap();
                }

                // Reached when no process could be started or none running was recent enough.
                // Binding may still succeed here, and no version check applies on this path.
                try
                {
                    FemapApp = (model)GetFemapModel();
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool OpenFile(string fileName)
        {
            // A failed open throws with the resource message instead of returning false, so
            // callers must catch it.
            zReturnCode result = FemapApp.feFileOpen(false, fileName);
            if (result != zReturnCode.FE_OK)
            {
                throw new Exception(string.Format(Resources.FileCantBeOpenInFemap, fileName));
            }

            // Remembers the opened model so ActivateModel can switch back to it after another
            // model becomes active.
            FemapApp.feAppGetModel(out _modelId);

            return true;
        }

        public void UpdateActiveModelId()
        {
            try
            {
                // Errors are logged, not rethrown.
                FemapApp.feAppGetModel(out _modelId);
            }
            catch (Exception exc)
            {
                Logger.Log(exc);
            }
        }


        public bool SaveAs(string fileName)
        {
            try
            {
                // Any COM exception is reported as false.
                return FemapApp.feFileSaveAs(false, fileName) == zReturnCode.FE_OK;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool Save()
        {
            // Makes the stored model active first, so feFileSave writes that model rather than
            // whichever one is current; the activation result is not checked.
            ActivateModel();
            return FemapApp.feFileSave(true) == zReturnCode.FE_OK;
        }

        #endregion

        #region Private methods
        static private List<Process> GetFemapProcesses()
        {
            Process[] localAll = Process.GetProcesses();
            List<Process> femapsProcess = new List<Process>();
            foreach (Process process in localAll)
            {
                // Matches the lowercased process name, so the resource name must be lowercase for
                // any process to match. A process that ends after the listing has no name to read
                // any more (Mono reads it then, and throws): it is no Femap to connect to.
                try
                {
                    if (process.ProcessName.ToLower().Contains(global::FemapAPI.Resources.Resources.FemapProcessName))
                    {
                        femapsProcess.Add(process);
                    }
                }
                catch (InvalidOperationException)
                {
                }
            }

            return femapsProcess;
        }

        static private string GetFemapPath(int minVersion = 1020)
        {
            // The string with already installed products
            string uninstallKeyLocation = global::FemapAPI.Resources.Resources.PathKeyName;
            // Opens the resource-named key read-only under HKLM; a missing key yields "".
            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(uninstallKeyLocation, false);
            if (key != null)
            {
                string[] strValues = key.GetSubKeyNames();

                List<int> femapsVersion = new List<int>();
                List<string> femapsDirectories = new List<string>();
                int i = 0;
                while (i <= strValues.Length - 1)
                {
                    Microsoft.Win32.RegistryKey subKey = key.OpenSubKey(strValues[i]);
                    // A subkey that cannot be opened ends the whole scan with "", not just that
                    // entry.
                    if (subKey == null) return "";
                    string displayNameValue = subKey.GetValue("DisplayName", "").ToString();
                    if (displayNameValue.ToLower().Contains(global::FemapAPI.Resources.Resources.FemapProcessName))
                    {
                        string displayVersionValue = subKey.GetValue("DisplayVersion", "").ToString();
                        // Points are removed and a three-digit result is padded with 0, so "11.4"
                        // becomes 1140 and "11.4.1" becomes 1141. Values that do not parse are
                        // skipped.
                        displayVersionValue = displayVersionValue.Replace(".", "");
                        if (displayVersionValue.Length == 3) //Femaps recent versions registry key.
                        {
                            displayVersionValue += "0";
                        }

                        int displayVersion;
                        if (int.TryParse(displayVersionValue, out displayVersion))
                        {
                            femapsVersion.Add(displayVersion);
                            femapsDirectories.Add(subKey.GetValue("InstallLocation", "").ToString());
                        }
                    }

                    i += 1;
                }

                if (femapsVersion.Count == 0)
                    return "";

                if (femapsVersion.Max() < minVersion)
                    return "";

                // The install location of the highest version is used; when several tie, IndexOf
                // takes the first listed. "femap.exe" is appended directly, so the stored location
                // must end with a path separator.
                var femapPath = femapsDirectories[femapsVersion.IndexOf(femapsVersion.Max())];

                return femapPath + "femap.exe";
            }

            return "";
        }

        private bool RunFemap()
        {
            string femapProcessName = GetFemapPath();
            if (string.IsNullOrEmpty(femapProcessName))
            {
                return false;
            }

            // Process.Start returns null when no new process resource is started.
            Process process = Process.Start(femapProcessName);
            if (process == null)
                return false;
            FemapProcessId = process.Id;
            // Polls up to 100 times with 300 ms sleeps, about 30 seconds, until the main window
            // exists. Refresh is needed because Process caches MainWindowHandle. The method
            // returns true even when no window appears, leaving the handle unset.
            for (int i = 0; i < 100; i++)
            {
                if (process.MainWindowHandle != IntPtr.Zero)
                {
                    FemapMainWindowHandler = process.MainWindowHandle;
                    break;
                }

                Thread.Sleep(300);
                process.Refresh();
            }

            return true;
        }


        private bool ConnectToRunnedFemap(int minVersion = 1020)
        {
            var success = true;
            try
            {
                // The first attempt binds directly; if it throws, the COM class key decides the
                // next step.
                FemapApp = (model)GetFemapModel();
            }
            catch (Exception)
            {
                success = false;
            }

            if (!success)
            {
                try
                {
                    // The key exists yet binding failed, so the connection fails. Only a missing
                    // key is created, followed by one retry.
                    if (FemapComRegistryExist())
                    {
                        return false;
                    }

                    if (CreateFemapComKeys())
                    {
                        FemapApp = (model)GetFemapModel();
                    }
                }
                catch (Exception)
                {
                    return false;
                }
            }

            // Covers the case where CreateFemapComKeys returned false and no retry ran.
            if (FemapApp == null)
                return false;

            var version = 0;
            try
            {
                // A failed version query leaves 0, which fails the check below.
                version = FemapApp.feAppVersion();
            }
            catch (Exception)
            {
            }

            if (version < minVersion)
            {
                return false;
            }

            // The window is made visible only after the version check passes.
            FemapApp.feAppVisible(true);
            return true;
        }

        static private bool FemapComRegistryExist()
        {
            try
            {
                // Computer.Registry is the Visual Basic wrapper over Microsoft.Win32.Registry. Any
                // access error reads as absent, which makes ConnectToRunnedFemap try to create the
                // keys.
                object res = new Computer().Registry.LocalMachine
                    .OpenSubKey(@"SOFTWARE\Classes\femap.model", false);
                return res != null;
            }
            catch (Exception)
            {
                return false;
            }
        }

        static private bool CreateFemapComKeys()
        {
            try
            {
                // Writing under HKLM normally needs administrator rights; a denied write lands in
                // the catch and returns false.
                var key = new Computer().Registry.LocalMachine
                    .CreateSubKey(@"SOFTWARE\Classes\femap.model");
                if (key == null)
                    return false;
                // Sets the key's default value, then gives the CLSID subkey the class id as its
                // default value. A null subKey is skipped, and the method still returns true.
                key.SetValue("", "femap.model");
                Microsoft.Win32.RegistryKey subKey = key.CreateSubKey("CLSID");
                subKey?.SetValue("", "{A01DD4C4-A8F0-11D4-9FAC-00105A0A86C2}");
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        private bool IsFemapRunned(List<Process> processes, int minVersion = 1020)
        {
            if (processes == null)
            {
                return false;
            }

            if (processes.Count == 0)
            {
                return false;
            }

            foreach (Process process in processes)
            {
                try
                {
                    // MainModule can throw for processes this one cannot inspect. Any exception
                    // ends the loop with false instead of trying the next process.
                    if (GetProcessVersion(process) < minVersion) continue;

                    // The first process at or above the minimum wins; its id and window handle are
                    // recorded.
                    FemapProcessId = process.Id;
                    FemapMainWindowHandler = process.MainWindowHandle;
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }

            return false;
        }

        [DebuggerStepThrough]
        static private int GetProcessVersion(Process process)
        {
            // Builds the version from the executable's file version. With major 11 and minor 2,
            // the minor becomes (2 - 0) * 10 + 0 = 20, giving 1120, which passes the 1020 minimum.
            // A minor of 12 becomes (12 - 1) * 10 + 1 = 111.
            var majorNumber = process.MainModule.FileVersionInfo.FileMajorPart;
            var minorNumber = process.MainModule.FileVersionInfo.FileMinorPart;
            minorNumber = Convert.ToInt32(((minorNumber - (minorNumber / 10)) * 10) + (minorNumber / 10));
            return majorNumber * 100 + minorNumber;
        }

        private void ShowAllEntities()
        {
            try
            {
                // Below 1010, nothing is changed.
                if (FemapApp.feAppVersion() < 1010)
                    return;
                // One Set object is reused, and clear between calls keeps ids of one entity type
                // out of the next. Element types 1 to 38 and shapes 1 to 17 are added as fixed
                // ranges. Exceptions are swallowed, so visibility may be only partly applied.
                Set set = FemapApp.feSet;
                set.AddAll(zDataType.FT_MATL);
                FemapApp.feEntityVisibility(zVisibilityType.FVIS_MATL, set.ID,  true, false);
                set.clear();
                set.AddAll(zDataType.FT_PROP);
                FemapApp.feEntityVisibility(zVisibilityType.FVIS_PROP,
                    set.ID, true, false);
                set.clear();
                set.AddRange(1, 38, 1);
                FemapApp.feEntityVisibility(zVisibilityType.FVIS_ELEM_TYPE, set.ID, true, true);
                set.clear();
                set.AddRange(1, 17, 1);
                FemapApp.feEntityVisibility(zVisibilityType.FVIS_ELEM_SHAPE, set.ID, true, true);
            }
            catch (Exception)
            {
            }
        }

        public bool PrepareModel(FemapEntityWriter entityWriter, FemapTools femTools, FemapViewManager femViewManager)
        {
            try
            {
                // Relies on GetWorkingGroupId having set _modelGroupId; a false from
                // MoveModelToGroup skips ShowAllEntities.
                if (!femTools.MoveModelToGroup(_modelGroupId))
                {
                    return false;
                }

                ShowAllEntities();
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }


        #endregion

        public bool LockModel()
        {
            try
            {
                // -1 counts as success here, while LockDraw and UnLockDraw compare with FE_OK.
                return FemapApp.feAppLock() == -1;
            }
            catch (Exception)
            {
                return false;
            }
        }


        public bool UnLockModel()
        {
            try
            {
                return FemapApp.feAppUnlock() == -1;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool LockDraw()
        {
            try
            {
                return FemapApp.feAppLockDraw() == zReturnCode.FE_OK;
            }
            catch (Exception)
            {
                return false;
            }
        }


        public bool UnLockDraw()
        {
            try
            {
                return FemapApp.feAppUnlockDraw() == zReturnCode.FE_OK;
            }
            catch (Exception)
            {
                return false;
            }
        }


        public bool ActivateModelGroup(FemapViewManager viewManager)
        {
            // Uses the cached group id, which is 0 if GetWorkingGroupId has not run.
            return viewManager.ActivateGroup(_modelGroupId);
        }

        public bool ActivateModel(long id)
        {
            // The id is kept, so later ActivateModel and Save calls switch back to it.
            _modelId = id;
            return ActivateModel();
        }

        public bool ActivateModel()
        {
            // 0, whether set by ResetActiveModelId or never set, means there is no model to
            // restore, and this is reported as success.
            if (_modelId == 0)
                return true;
            long id;
            try
            {
                if (FemapApp.feAppGetModel(out id) != zReturnCode.FE_OK)
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }

            // Switches only when the current model differs, so an already active model needs no
            // feAppSetModel call.
            if (id == _modelId)
                return true;
            return FemapApp.feAppSetModel(_modelId) == zReturnCode.FE_OK;
        }

        public int GetWorkingOutputSetId()
        {
            string[] titles;
            int[] ids;
            int tableRowCount;
            OutputSet outputSets = FemapApp.feOutputSet;
            object titlesT, idsT;
            outputSets.GetTitleList(0, 0, out tableRowCount, out idsT, out titlesT);
            if (tableRowCount > 0)
            {
                titles = (string[])titlesT;
                ids = (int[])idsT;
            }
            else
            {
                titles = new string[0];
                ids = new int[0];
            }

            // Output sets are found by exact title. When no output sets exist at all, the working
            // set is created below.
            if (titles == null)
                return 0;
            for (int i = 0; i < titles.Length; i++)
            {
                if (titles[i] == "DALTEDOR.WorkOutputSet")
                    return ids[i];
            }

            // No set has the exact title, so one is created at the next free id with the static
            // analysis and NX Nastran program types; later calls find it by title.
            outputSets.Reset();
            int emptyId = outputSets.NextEmptyID();
            outputSets.title = "DALTEDOR.WorkOutputSet";
            outputSets.analysis = zAnalysisType.FAT_601_STATIC;
            outputSets.program = zAnalysisProgram.FAP_NX_NASTRAN;
            outputSets.Put(emptyId);
            return emptyId;
        }

        public long GetActivateModelId()
        {
            try
            {
                long modelId;
                // Returns 0 for both a failed call and an exception, the same value that makes
                // ActivateModel a no-op if stored via ActivateModel(long).
                if (FemapApp.feAppGetModel(out modelId) == zReturnCode.FE_OK)
                    return modelId;
            }
            catch
            {
                return 0;
            }

            return 0;
        }

        public bool CloseFile(bool showDialog)
        {
            try
            {
                // showDialog passes through to feFileClose, and a COM exception reads as false.
                // _modelId is left as it was.
                return FemapApp.feFileClose(showDialog) == zReturnCode.FE_OK;
                
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
