/*
 * Declares a wide session contract: read-only file and folder paths, version and license data,
 * many read-write preference values, a few write-only setters, and methods returning icons,
 * strings and bool answers. Three small enums sit in the same file, two of them typing the preview
 * members. DaltedorMessenger and ResultsSessionLocker read properties with the same names as
 * several of these members from ApplicationSession.GetInstance().
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.Drawing;
using Common;
using Jobs.Enums;
using ModelInterface;
using Common.Converter;

namespace DALTEDOR.ApplicationLevel
{
    /// <summary>
    /// Members take the implicit values 0 and 1, so default(ProductType) is Verifier.
    /// </summary>
    public enum ProductType { Verifier, Reporting };
    /// <summary>
    /// DontPreview has value 0, so it is the default of this type for any field that is never
    /// assigned.
    /// </summary>
    public enum PreviewModeForAddCommand { DontPreview, Highlight };
    /// <summary>
    /// Shares the names DontPreview and Highlight, at the same values 0 and 1, with the add enum,
    /// but converting between the two types needs a cast; DisplayOnlySelected, value 2, exists only
    /// here.
    /// </summary>
    public enum PreviewModeForRemoveCommand { DontPreview, Highlight, DisplayOnlySelected };

    public interface IApplicationSession : ISharedData
    {
        bool IsSli { get; }
       
        bool IsStandalone { get; }
        bool SendAnalyticsInfo { get; set; }
        StandaloneLicenseLevel StandaloneModule { get; set; }
        Version ProductVersion { get; }

        string Separator { get; set; }
        bool IsPlatesWarningMessageShown { get; set; }
        bool IsBeamPointStressAnsysWarningShown { get; set; }
        bool IsReadResultsWarningForStandaloneShown { get; set; }
        bool IsHotSpotStressWarningShown { get; set; }

        int ProjectJobsCount { get; set; }

        string DefaultResultsFolderPath { get; set; }
        string ResultsFolder { get; set; }
        string LogFilePath { get; }
        string LogHtmlFilePath { get; }
        string TableFilterPath { get; }
        string ScriptsDirectory { get; }

        string ResultsCheckHeaderFilePath { get; }
        string ResultsLoadHeaderFilePath { get; }
        string ResultsToolsHeaderFilePath { get; }
        string ResultsOptimizationToolsHeaderFilePath { get; }

        string CheckHeaderFileName { get; }
        string LoadHeaderFileName { get; }
        string ToolsHeaderFileName { get; }
        string OptimizationToolsHeaderFileName { get; }

        /// <summary>
        /// ResultsSessionLocker reads the ApplicationSession members named IsResultsLocked and
        /// LockResultsFilePath, and sets the flag as it creates, adopts or deletes the lock file at
        /// that path.
        /// </summary>
        bool IsResultsLocked { get; set; }
        string LockResultsFilePath { get; }

        bool IsDemoLicence { get; }
        /// <summary>
        /// Declared with a setter only, so through this interface it can be assigned but never read
        /// back.
        /// </summary>
        bool DaltedorReportingLicense { set; }

        bool UseCurrentModelViewAsStartView { get; set; }
        string EducationalUniversityName { get; set; }
        string EducationalLicenseExpirationDate { get; set; }

        /// <summary>
        /// Also write-only; the one member here that returns a Preferenses value is
        /// GetPreferensesCopy.
        /// </summary>
        Preferenses Preferences { set; }

        bool DontShowCriticalNotificationAgain { get; set; }
        bool DisplayAnnotatedComponentAutomatically { get; set; }
        bool ApplyWindDragCoefficientOnPlates { get; set; }
        int DefaultSolver { get; set; }
        PreviewModeForAddCommand PreviewModeAdd { get; set; }
        PreviewModeForRemoveCommand PreviewModeRemove { get; set; }
        string ScratchFolder { get; set; }
        bool RecalculateJobs { get; set; }
        bool UpdateBeforeAnalysis { get; set; }
        bool UpdateBeforeReport { get; set; }
        bool FixSmallNumbersFormat { get; set; }
        /// <summary>
        /// DaltedorMessenger.RowCountLimitationMessage reads members of these two names: with the
        /// flag off no prompt appears, and with it on a prompt appears only when the entity count
        /// exceeds the maximum.
        /// </summary>
        bool ShowWarningMaxRowCount { get; set; }
        int MaxRowTableResultCount { get; set; }
        /// <summary>
        /// Typed by DpiAwarenessContext, whose named members carry the values 1 to 5.
        /// </summary>
        DpiAwarenessContext DpiAwareness { get; set; }
        bool ShowStartupPage { get; set; }

        string Engineer { get; set; }
        string Address { get; set; }
        string WebSite { get; set; }
        bool ReportingMode { get; }
        string Phone { get; set; }
        LicenseType LicenseType { get;  set; }
        bool IsLicenseLimitation { get; }
        string LicensePath { get; set; }
        bool UseWhiteSquare { get; set; }


        bool DeveloperMode { get; set; }
        bool UseOldReportDesigner { get; set; }
        bool IsBetaPassSaved { get; set; }
        /// <summary>
        /// The interval and the two keep counts are plain ints with no declared unit or range; the
        /// three Enabled flags are separate and not tied together here.
        /// </summary>
        int BackupInterval { get; set; }
        int KeepHourBackupFiles { get; set; }
        int KeepDailyBackupFiles { get; set; }
        bool EnabledBackup { get; set; }
        bool EnabledHourBackup { get; set; }
        bool EnabledDailyBackup { get; set; }
        string ProxyAddress { get; set; }
        bool AutoDetectProxy { get; set; }
        int ProxyPort { get; set; }
        bool UseProxyAuthentication { get; set; }
        string ProxyUserName { get; set; }
        string ComputerGuid { get; set; }
        bool SendComputerInfo { get; set; }

        string ProxyUserPassword { get; set; }
        /// <summary>
        /// The returned type's only factory, GetRecentProjectCollection, caches one static
        /// instance, so every reader shares the same pair lists.
        /// </summary>
        RecentProjectCollection RecentProjects { get; }//List<Tuple<ApplicationPath, ImageName>>
        bool FirstRun { get; set; }

        string LatestVersionFromWebsite { get; set; }
        string Email { get; set; }
        bool AutomaticallyCreateILoads { get; set; }
        bool AutoIlCreationFromOutputs { get; set; }
        string LogoPath { get; set; }
        bool SaveWithModel { get; set; }
        bool ShowRequestLicense { get; set; }
        bool MessageSent { get; set; }

        /// <summary>
        /// Declared as short and get-only; RecentProjectCollection's Add and Insert apply no upper
        /// bound themselves.
        /// </summary>
        short MaxRecentProjectsCount { get;}
        bool AskDelete { get; set; }
        bool IsAnsysEmbedMode { get; set; }
        bool EmbedInFemap { get; set; }
        bool ShowWizardOnStartup { get; set; }
        bool ReadAnsysBodiesAsSeparateProperties { get; set; }
        bool UpdateRecognitionTools { get; set; }
        bool LicenseFloatingObtained { get; set; }
        bool LicenseDongleObtained { get; set; }

        //Units
        string UnitSystemObsolate { get; set; }
        /// <summary>
        /// Each unit choice is a bare int with no enum type in this contract, so the valid values
        /// are set by the implementation.
        /// </summary>
        int UnitSystemType { get; set; }
        int UnitSystemCustomLength { get; set; }
        int UnitSystemCustomWeight { get; set; }
        int UnitSystemCustomForce { get; set; }
        int UnitSystemCustomTime { get; set; }
        int UnitSystemCustomPessure { get; set; }
        bool UseDimensions { get; set; }
        bool UseCurrentWindowSize { get; set; }
        int ReportWindowHeight { get; set; }
        int ReportWindowWidth { get; set; }

        //Preferences
        bool UseFemapTitles { get; set; }
        bool ShowDiagramPlot { get; set; }

        double Density { get; set; }
        double Gravity { get; set; }

        bool ShowUpdateModelWindowOnProjectOpening { get; set; }
        bool SaveReportItemsInstances { get; set; }
        bool UseComObjInExcelExport { get; set; }
        bool UseRoslyn { get; set; }



        /// <summary>
        /// Eight independent flags, one for each pairing of Load or Check with the plain, IL, LS or
        /// LG form; nothing in the contract links the specific forms to the plain ones.
        /// </summary>
        bool SaveLoadResultsToFiles { get; set; }
        bool SaveCheckResultsToFiles { get; set; }
        bool SaveLoadILResultsToFiles { get; set; }
        bool SaveLoadLSResultsToFiles { get; set; }
        bool SaveLoadLGResultsToFiles { get; set; }
        bool SaveCheckILResultsToFiles { get; set; }
        bool SaveCheckLSResultsToFiles { get; set; }
        bool SaveCheckLGResultsToFiles { get; set; }
        bool IsOneJob { get; set; }

        string User { get; set; }
        string StandardDbPath { get; }
        string SettingsDbPath { get; }
        string CheckDbPath { get;}
        string WindDbPath { get; }
        string EngineerAndCustomerDbPath { get; }
        string ShapeOptionsDbPath { get; }
        string ShapeLibraryDbPath { get; }
        string ImportShapesTemplatesPath { get; }
        string ImportBeamsTemplatesPath { get; }
        string ScreenshotConstructorsXmlPath { get; }
        string ScreenshotScriptPath { get; }
        string ReportLayoutXMLPath { get; }
        /// <summary>
        /// Get-only, but it is an array, so callers can still overwrite its elements.
        /// </summary>
        string[] SettingsDirectoriesOld { get; }
        string SettingsDirectory { get; }
        string SettingsPath { get; }

        string ShowNotificationsPath { get; }
        string StandardDefaultSettingsPath { get; }
        bool ShowCheckDescription { get; set; }
        string FloatingLicenseWebServiceUrl { get; }
        int FloatingLicenseLanDefaultPort { get; }
        bool UseAbbreviationForLoadType { get; set; }
        string UnitDescription { get; set; }
        bool SetWhiteBackgroundInReport { get; set; }
        /// <summary>
        ///  The stress reading option for plates only.
        /// </summary>
        StressReadingMethod PlateStressMethod { get; set; }

        /// <summary>
        /// The stress reading option for solids only.
        /// </summary>
        StressReadingMethod SolidStressMethod { get; set; }
        bool BetaFeaturesOn { get; set; }
        bool IncludeAutomaticCheckResults { get; }

        string LastScript { get; set; }
        string LastPackScript { get; set; }
        bool UseOrderedColors { get; set; }

        bool TurnOnReportOptimization { get; set; }
        bool TurnOnReportProgress { get; set; }

        bool DontShowJointsMessageInBeamMembersFinder { get; set; }
        /// <summary>
        /// Both optional flags default to false, so a call with no arguments equals passing false
        /// for each.
        /// </summary>
        string GetVersionDescription(bool add2000Suffix = false, bool skeepMinorIfZero = false);
        string GetProgramTitleVersion();
        double GetProductVersionFull();
        /// <summary>
        /// Unlike the version method, its optional flag defaults to true.
        /// </summary>
        string GetProductName(bool showLisenceType = true);

        /// <summary>
        /// Get-only fixes the list reference, not its contents: callers can still add and remove
        /// entries.
        /// </summary>
        List<OutputVectorSelection> UserOutputVectorsList { get; }
        /// <summary>
        /// Write-only; UpdateNumberWriteToFile is a separate member, so reading it need not return
        /// the value set here.
        /// </summary>
        int UpdateNumber { set; }
        int UpdateNumberWriteToFile { get; }

        string DaltedorRecentFolder { get; set; }

        Preferenses GetPreferensesCopy();


        // Structure creation
        string BoltsVdi2330LibraryPath { get; }

        //Help
        string OfflineHelpFolderPath { get; }
        string HelpUrl { get; }
        string LogoModelPath { get; }

        /// <summary>
        /// Like UserOutputVectorsList, the list itself can still be changed by whoever reads it.
        /// </summary>
        List<string> Licenses { get; }

        string GetApplicationPath();
        void SaveSettings();
        Icon GetApplicationIcon();
        ImageSource GetApplicationIconWpf();
        bool Win7System();
        bool ConfirmDelete(string text);
        bool ConfirmationDialogYesNo(string text);
        string GetVectorLibraryPath();
        void SaveOutputVectorSelections();
        void LoadOutputVectorSelections();
    }
}
