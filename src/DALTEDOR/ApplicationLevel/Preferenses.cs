/*
 * Mirrors the application's stored user preferences as plain properties. The constructor reads
 * them from Settings.Default, Save writes them all back, and the SaveX methods each write one
 * value. Copy builds a detached snapshot that includes unsaved edits. No method here calls
 * Settings.Default.Save, so writes only change the in-memory settings object. GetEncryptedPassword
 * AES-encrypts the session's proxy password into a Base64 string.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using DALTEDOR.ApplicationLevel.Properties;

namespace DALTEDOR.ApplicationLevel
{
  public class Preferenses
  {
    /// <summary>
    /// Proxy user name, password, UseProxyAuthetication and ReadElementCenterResults are not loaded
    /// here, so a new instance has them as null or false.
    /// </summary>
    public Preferenses()
    {
      ScratchFolder = Settings.Default.ScratchFolder;
      // Several settings keys differ from their property names (UseCurrentViewAsStart,
      // KeepHourFiles, KeepDailyFiles, SaveLoaResultsToFiles, the SaveLoad/SaveCheck IL, LS and LG
      // keys without "ToFiles"), and Save and the SaveX methods use the same mapping.
      UseCurrentModelViewAsStartView = Settings.Default.UseCurrentViewAsStart;
      RecalculateJobs = Settings.Default.RecalculateJobs;
      UpdateBeforeAnalysis = Settings.Default.UpdateBeforeAnalysis;
      UpdateBeforeReport = Settings.Default.UpdateBeforeReport;
      FixSmallNumbersFormat = Settings.Default.FixSmallNumbersFormat;
      ShowWarningMaxRowCount = Settings.Default.ShowWarningMaxRowCount;
      MaxRowTableResultCount = Settings.Default.MaxRowTableResultCount;
      BackupInterval = Settings.Default.BackupInterval;
      EnabledBackup = Settings.Default.EnabledBackup;
      KeepHourBackupFiles = Settings.Default.KeepHourFiles;
      EnableHourBackup = Settings.Default.EnableHourBackup;
      KeepDailyBackupFiles = Settings.Default.KeepDailyFiles;
      EnableDailyBackup = Settings.Default.EnableDailyBackup;
      ProxyAddress = Settings.Default.ProxyAddress;
      AutoDetectProxy = Settings.Default.AutoDetectProxy;
      ProxyPort = Settings.Default.ProxyPort;
      SendComputerInfo = Settings.Default.SendComputerInfo;
      SaveWithModel = Settings.Default.SaveWithModel;
      AskDelete = Settings.Default.AskDelete;
      EmbedInFemap = Settings.Default.EmbedInFemap;
      UseCurrentWindowSize = Settings.Default.UseCurrentWindowSize;
      ReportWindowHeight = Settings.Default.ReportWindowHeight;
      ReportWindowWidth = Settings.Default.ReportWindowWidth;
      UseFemapTitles = Settings.Default.UseFemapTitles;
      Density = Settings.Default.Density;
      ShowDiagramPlot = Settings.Default.ShowDiagramPlot;
      Gravity = Settings.Default.Gravity;
      // The settings key is spelled SaveLoaResultsToFiles, and every read and write of this value
      // uses that spelling.
      SaveLoadResultsToFiles = Settings.Default.SaveLoaResultsToFiles;
      SaveCheckResultsToFiles = Settings.Default.SaveCheckResultsToFiles;
      SaveLoadILResultsToFiles = Settings.Default.SaveLoadILResults;
      SaveLoadLSResultsToFiles = Settings.Default.SaveLoadLSResults;
      SaveLoadLGResultsToFiles = Settings.Default.SaveLoadLGResults;
      SaveCheckILResultsToFiles = Settings.Default.SaveCheckILResults;
      SaveCheckLSResultsToFiles = Settings.Default.SaveCheckLSResults;
      SaveCheckLGResultsToFiles = Settings.Default.SaveCheckLGResults;
      UseAbbreviationForLoadType = Settings.Default.UseAbbreviationForLoadType;
      UpdateRecognitionTools = Settings.Default.UpdateRecognitionTools;
      ShowWizardOnStartup = Settings.Default.ShowWizardOnStartup;
      ComputerGuid = Settings.Default.ComputerGuid;
      // DpiAwareness is stored as an int and cast to the enum; an int with no matching member
      // still casts without error.
      DpiAwareness = (DpiAwarenessContext) Settings.Default.DpiAwareness;
      ReadAnsysBodiesAsSeparateProperties = Settings.Default.ReadAnsysBodiesAsSeparateProperties;
      ShowUpdateModelWindowOnProjectOpening = Settings.Default.ShowUpdateModelWindowOnProjectOpening;
      SaveReportItemsInstances = Settings.Default.SaveReportItemsInstances;
      UseComObjInExcelExport = Settings.Default.UseComObjInExcelExport;
      SendAnalyticsInfo = Settings.Default.SendAnalyticsInfo;
    }

    /// <summary>
    /// Writes every property back into Settings.Default. Proxy credentials are not written at all.
    /// </summary>
    public void Save()
    {
      // Each key here matches the one the constructor reads, so a value saved now loads back into
      // the same property.
      Settings.Default.ScratchFolder = ScratchFolder;
      Settings.Default.UseCurrentViewAsStart = UseCurrentModelViewAsStartView;
      Settings.Default.RecalculateJobs = RecalculateJobs;
      Settings.Default.UpdateBeforeAnalysis = UpdateBeforeAnalysis;
      Settings.Default.UpdateBeforeReport = UpdateBeforeReport;
      Settings.Default.FixSmallNumbersFormat = FixSmallNumbersFormat;
      Settings.Default.ShowWarningMaxRowCount = ShowWarningMaxRowCount;
      Settings.Default.MaxRowTableResultCount = MaxRowTableResultCount;
      Settings.Default.BackupInterval = BackupInterval;
      Settings.Default.EnabledBackup = EnabledBackup;
      Settings.Default.KeepHourFiles = KeepHourBackupFiles;
      Settings.Default.EnableHourBackup = EnableHourBackup;
      Settings.Default.KeepDailyFiles = KeepDailyBackupFiles;
      Settings.Default.EnableDailyBackup = EnableDailyBackup;
      // Only address, auto-detect and port are written; ReadElementCenterResults is skipped as
      // well.
      Settings.Default.ProxyAddress = ProxyAddress;
      Settings.Default.AutoDetectProxy = AutoDetectProxy;
      Settings.Default.ProxyPort = ProxyPort;
      Settings.Default.SendComputerInfo = SendComputerInfo;
      Settings.Default.SaveWithModel = SaveWithModel;
      Settings.Default.AskDelete = AskDelete;
      Settings.Default.EmbedInFemap = EmbedInFemap;
      Settings.Default.UseCurrentWindowSize = UseCurrentWindowSize;
      Settings.Default.ReportWindowHeight = ReportWindowHeight;
      Settings.Default.ReportWindowWidth = ReportWindowWidth;
      Settings.Default.UseFemapTitles = UseFemapTitles;
      Settings.Default.Density = Density;
      Settings.Default.ShowDiagramPlot = ShowDiagramPlot;
      Settings.Default.Gravity = Gravity;
      Settings.Default.SaveLoaResultsToFiles = SaveLoadResultsToFiles;
      Settings.Default.SaveCheckResultsToFiles = SaveCheckResultsToFiles;
      Settings.Default.SaveLoadILResults = SaveLoadILResultsToFiles;
      Settings.Default.SaveLoadLSResults = SaveLoadLSResultsToFiles;
      Settings.Default.SaveLoadLGResults = SaveLoadLGResultsToFiles;
      Settings.Default.SaveCheckILResults = SaveCheckILResultsToFiles;
      Settings.Default.SaveCheckLSResults = SaveCheckLSResultsToFiles;
      Settings.Default.SaveCheckLGResults = SaveCheckLGResultsToFiles;
      Settings.Default.UseAbbreviationForLoadType = UseAbbreviationForLoadType;
      Settings.Default.UpdateRecognitionTools = UpdateRecognitionTools;
      Settings.Default.ShowWizardOnStartup = ShowWizardOnStartup;
      Settings.Default.ReadAnsysBodiesAsSeparateProperties = ReadAnsysBodiesAsSeparateProperties;
      Settings.Default.ShowUpdateModelWindowOnProjectOpening = ShowUpdateModelWindowOnProjectOpening;
      Settings.Default.SaveReportItemsInstances = SaveReportItemsInstances;
      Settings.Default.UseComObjInExcelExport = UseComObjInExcelExport;
      Settings.Default.ComputerGuid = ComputerGuid;
      // The enum is stored as its underlying int, mirroring the cast in the constructor.
      Settings.Default.DpiAwareness = (int) DpiAwareness;
      Settings.Default.SendAnalyticsInfo = SendAnalyticsInfo;
    }

    public Preferenses Copy()
    {
      // The constructor first reads every value from Settings.Default, then the initializer
      // overwrites them with this instance's values, so the copy carries unsaved edits. Copy is
      // the only member that carries the proxy user name, password and authentication flag.
      // ReadElementCenterResults is not copied and comes out false.
      Preferenses preferenses = new Preferenses()
      {
        ScratchFolder = ScratchFolder,
        UseCurrentModelViewAsStartView = UseCurrentModelViewAsStartView,
        RecalculateJobs = RecalculateJobs,
        UpdateBeforeAnalysis = UpdateBeforeAnalysis,
        UpdateBeforeReport = UpdateBeforeReport,
        FixSmallNumbersFormat = FixSmallNumbersFormat,
        ShowWarningMaxRowCount = ShowWarningMaxRowCount,
        MaxRowTableResultCount = MaxRowTableResultCount,
        BackupInterval = BackupInterval,
        EnabledBackup = EnabledBackup,
        KeepHourBackupFiles = KeepHourBackupFiles,
        EnableHourBackup = EnableHourBackup,
        KeepDailyBackupFiles = KeepDailyBackupFiles,
        EnableDailyBackup = EnableDailyBackup,
        ProxyAddress = ProxyAddress,
        AutoDetectProxy = AutoDetectProxy,
        ProxyPort = ProxyPort,
        ProxyUserName = ProxyUserName,
        ProxyPassword = ProxyPassword,
        UseProxyAuthetication = UseProxyAuthetication,
        SaveWithModel = SaveWithModel,
        AskDelete = AskDelete,
        EmbedInFemap = EmbedInFemap,
        UseCurrentWindowSize = UseCurrentWindowSize,
        ReportWindowHeight = ReportWindowHeight,
        ReportWindowWidth = ReportWindowWidth,
        UseFemapTitles = UseFemapTitles,
        Density = Density,
        ShowDiagramPlot = ShowDiagramPlot,
        Gravity = Gravity,
        SaveLoadResultsToFiles = SaveLoadResultsToFiles,
        SaveCheckResultsToFiles = SaveCheckResultsToFiles,
        SaveLoadILResultsToFiles = SaveLoadILResultsToFiles,
        SaveLoadLSResultsToFiles = SaveLoadLSResultsToFiles,
        SaveLoadLGResultsToFiles = SaveLoadLGResultsToFiles,
        SaveCheckILResultsToFiles = SaveCheckILResultsToFiles,
        SaveCheckLSResultsToFiles = SaveCheckLSResultsToFiles,
        SaveCheckLGResultsToFiles = SaveCheckLGResultsToFiles,
        UseAbbreviationForLoadType = UseAbbreviationForLoadType,
        UpdateRecognitionTools = UpdateRecognitionTools,
        ShowWizardOnStartup = ShowWizardOnStartup,
        ComputerGuid = ComputerGuid,
        DpiAwareness = DpiAwareness,
        ReadAnsysBodiesAsSeparateProperties = ReadAnsysBodiesAsSeparateProperties,
        ShowUpdateModelWindowOnProjectOpening = ShowUpdateModelWindowOnProjectOpening,
        SaveReportItemsInstances = SaveReportItemsInstances,
        UseComObjInExcelExport = UseComObjInExcelExport,
        SendAnalyticsInfo = SendAnalyticsInfo
      };
      return preferenses;
    }

    /// <summary>
    /// Each SaveX method writes a single property to its settings key, so one change can be stored
    /// without writing the others.
    /// </summary>
    public void SaveScratchFolder()
    {
      Settings.Default.ScratchFolder = ScratchFolder;
    }

    public void SaveSendAnalyticsInfo()
    {
      Settings.Default.SendAnalyticsInfo = SendAnalyticsInfo;
    }

    public void SaveUseCurrentViewAsStart()
    {
      Settings.Default.UseCurrentViewAsStart = UseCurrentModelViewAsStartView;
    }

    public void SaveRecalculateJobs()
    {
      Settings.Default.RecalculateJobs = RecalculateJobs;
    }

    public void SaveUpdateBeforeAnalysis()
    {
      Settings.Default.UpdateBeforeAnalysis = UpdateBeforeAnalysis;
    }

    public void SaveUpdateBeforeReport()
    {
      Settings.Default.UpdateBeforeReport = UpdateBeforeReport;
    }

    public void SaveFixSmallNumbersFormat()
    {
      Settings.Default.FixSmallNumbersFormat = FixSmallNumbersFormat;
    }

    public void SaveShowWarningMaxRowCount()
    {
      Settings.Default.ShowWarningMaxRowCount = ShowWarningMaxRowCount;
    }

    public void SaveMaxRowTableResultCount()
    {
      Settings.Default.MaxRowTableResultCount = MaxRowTableResultCount;
    }

    public void SaveBackupInterval()
    {
      Settings.Default.BackupInterval = BackupInterval;
    }

    /// <summary>
    /// Writes KeepHourBackupFiles under the key KeepHourFiles.
    /// </summary>
    public void SaveHourBackUpFiles()
    {
      Settings.Default.KeepHourFiles = KeepHourBackupFiles;
    }

    /// <summary>
    /// Writes KeepDailyBackupFiles under the key KeepDailyFiles.
    /// </summary>
    public void SaveDailyBackupFiles()
    {
      Settings.Default.KeepDailyFiles = KeepDailyBackupFiles;
    }

    public void SaveEnabledBackup()
    {
      Settings.Default.EnabledBackup = EnabledBackup;
    }

    public void SaveEnabledHourBackup()
    {
      Settings.Default.EnableHourBackup = EnableHourBackup;
    }

    public void SaveEnabledDailyBackup()
    {
      Settings.Default.EnableDailyBackup = EnableDailyBackup;
    }

    public void SaveDensity()
    {
      Settings.Default.Density = Density;
    }

    public void SaveShowDiagramPlot()
    {
      Settings.Default.ShowDiagramPlot = ShowDiagramPlot;
    }

    public void SaveGravity()
    {
      Settings.Default.Gravity = Gravity;
    }

    /// <summary>
    /// SaveDontShowUpdateModelWindowOnProjectOpening below writes the same key with the same, not
    /// negated, value.
    /// </summary>
    public void SaveShowUpdateModelWindowOnProjectOpening()
    {
      Settings.Default.ShowUpdateModelWindowOnProjectOpening = ShowUpdateModelWindowOnProjectOpening;
    }

    /// <summary>
    /// Uses the settings key spelled SaveLoaResultsToFiles, matching the constructor and Save.
    /// </summary>
    public void SaveSaveLoadResultsToFiles()
    {
      Settings.Default.SaveLoaResultsToFiles = SaveLoadResultsToFiles;
    }

    public void SaveSaveCheckResultsToFiles()
    {
      Settings.Default.SaveCheckResultsToFiles = SaveCheckResultsToFiles;
    }

    /// <summary>
    /// The IL, LS and LG settings keys drop the "ToFiles" suffix that the properties carry.
    /// </summary>
    public void SaveSaveLoadILResultsToFiles()
    {
      Settings.Default.SaveLoadILResults = SaveLoadILResultsToFiles;
    }

    public void SaveSaveLoadLSResultsToFiles()
    {
      Settings.Default.SaveLoadLSResults = SaveLoadLSResultsToFiles;
    }

    public void SaveSaveLoadLGResultsToFiles()
    {
      Settings.Default.SaveLoadLGResults = SaveLoadLGResultsToFiles;
    }

    public void SaveSaveCheckILResultsToFiles()
    {
      Settings.Default.SaveCheckILResults = SaveCheckILResultsToFiles;
    }

    public void SaveSaveCheckLSResultsToFiles()
    {
      Settings.Default.SaveCheckLSResults = SaveCheckLSResultsToFiles;
    }

    public void SaveSaveCheckLGResultsToFiles()
    {
      Settings.Default.SaveCheckLGResults = SaveCheckLGResultsToFiles;
    }

    public void SaveUseAbbreviationForLoadType()
    {
      Settings.Default.UseAbbreviationForLoadType = UseAbbreviationForLoadType;
    }

    public void SaveProxyAddress()
    {
      Settings.Default.ProxyAddress = ProxyAddress;
    }

    public void SaveAutoDetectProxy()
    {
      Settings.Default.AutoDetectProxy = AutoDetectProxy;
    }

    public void SaveProxyPort()
    {
      Settings.Default.ProxyPort = ProxyPort;
    }

    public void SaveSaveWithModel()
    {
      Settings.Default.SaveWithModel = SaveWithModel;
    }

    public void SaveAskDelete()
    {
      Settings.Default.AskDelete = AskDelete;
    }

    public void SaveEmbedInFemap()
    {
      Settings.Default.EmbedInFemap = EmbedInFemap;
    }

    public void SaveUseCurrentWindowSize()
    {
      Settings.Default.UseCurrentWindowSize = UseCurrentWindowSize;
    }

    public void SaveReportWindowHeight()
    {
      Settings.Default.ReportWindowHeight = ReportWindowHeight;
    }

    public void SaveReportWindowWidth()
    {
      Settings.Default.ReportWindowWidth = ReportWindowWidth;
    }

    public void SaveUseFemapTitles()
    {
      Settings.Default.UseFemapTitles = UseFemapTitles;
    }

    public void SaveShowWizardOnStartup()
    {
      Settings.Default.ShowWizardOnStartup = ShowWizardOnStartup;
    }

    public void SaveReadAnsysBodiesAsSeparateProperties()
    {
      Settings.Default.ReadAnsysBodiesAsSeparateProperties = ReadAnsysBodiesAsSeparateProperties;
    }

    /// <summary>
    /// Stores ShowUpdateModelWindowOnProjectOpening as it is, exactly like
    /// SaveShowUpdateModelWindowOnProjectOpening.
    /// </summary>
    public void SaveDontShowUpdateModelWindowOnProjectOpening()
    {
      Settings.Default.ShowUpdateModelWindowOnProjectOpening = ShowUpdateModelWindowOnProjectOpening;
    }

    public void SaveUseComObjInExcelExport()
    {
      Settings.Default.UseComObjInExcelExport = UseComObjInExcelExport;
    }

    public void SaveSaveReportItemsInstances()
    {
      Settings.Default.SaveReportItemsInstances = SaveReportItemsInstances;
    }
    /// <summary>
    /// Plain auto-properties with no validation, so values such as a negative BackupInterval or a
    /// zero ReportWindowWidth are kept as given.
    /// </summary>
    public bool SendAnalyticsInfo { get; set; }
    public bool ShowWizardOnStartup { get; set; }
    public bool ReadAnsysBodiesAsSeparateProperties { get; set; }
    public bool ShowUpdateModelWindowOnProjectOpening { get; set; }
    public bool SaveReportItemsInstances { get; set; }
    public bool UseComObjInExcelExport { get; set; }
    public bool UseCurrentModelViewAsStartView { get; set; }
    public string ScratchFolder { get; set; }
    public bool RecalculateJobs { get; set; }
    public bool UpdateBeforeAnalysis { get; set; }
    public bool UpdateBeforeReport { get; set; }
    public bool FixSmallNumbersFormat { get; set; }
    public bool ShowWarningMaxRowCount { get; set; }
    /// <summary>
    /// The value is kept as given; comparing it with a result table's row count is left to the code
    /// that reads it.
    /// </summary>
    public int MaxRowTableResultCount { get; set; }
    public int BackupInterval { get; set; }
    public int KeepHourBackupFiles { get; set; }
    public int KeepDailyBackupFiles { get; set; }
    public bool EnabledBackup { get; set; }
    public bool EnableHourBackup { get; set; }
    public bool EnableDailyBackup { get; set; }
    public string ProxyAddress { get; set; }
    public bool AutoDetectProxy { get; set; }
    /// <summary>
    /// An int with no range check; any value, including 0 or one above 65535, is stored and saved
    /// as is.
    /// </summary>
    public int ProxyPort { get; set; }
    public string ComputerGuid { get; set; }
    public bool SendComputerInfo { get; set; }

    public bool SaveWithModel { get; set; }
    public bool AskDelete { get; set; }
    public bool EmbedInFemap { get; set; }
    public bool UseCurrentWindowSize { get; set; }
    public int ReportWindowHeight { get; set; }
    public int ReportWindowWidth { get; set; }
    public bool UseFemapTitles { get; set; }
    /// <summary>
    /// Density and Gravity are plain doubles with no unit conversion here; they round-trip
    /// unchanged through Settings.Default.
    /// </summary>
    public double Density { get; set; }
    public bool ShowDiagramPlot { get; set; }
    public double Gravity { get; set; }
    public bool UpdateRecognitionTools { get; set; }
    public bool SaveLoadResultsToFiles { get; set; }
    public bool SaveCheckResultsToFiles { get; set; }
    public bool SaveLoadILResultsToFiles { get; set; }
    public bool SaveLoadLSResultsToFiles { get; set; }
    public bool SaveLoadLGResultsToFiles { get; set; }
    public bool SaveCheckILResultsToFiles { get; set; }
    public bool SaveCheckLSResultsToFiles { get; set; }
    public bool SaveCheckLGResultsToFiles { get; set; }
    public bool UseAbbreviationForLoadType { get; set; }
    /// <summary>
    /// Neither loaded, saved nor copied, so this value lives only on the instance where it is set.
    /// </summary>
    public bool ReadElementCenterResults { get; set; }
    /// <summary>
    /// Written only by SaveUseProxyAuthentication, whose settings key is spelled
    /// UseProxyAuthentication.
    /// </summary>
    public bool UseProxyAuthetication { get; set; }
    public string ProxyUserName { get; set; }
    /// <summary>
    /// SaveProxyPassword writes this value as given. GetEncryptedPassword reads the session's
    /// ProxyUserPassword instead of this property.
    /// </summary>
    public string ProxyPassword { get; set; }
    /// <summary>
    /// Persisted as its underlying int by Save and SaveDpiAwareness.
    /// </summary>
    public DpiAwarenessContext DpiAwareness { get; set; }

    public void SaveDpiAwareness()
    {
      Settings.Default.DpiAwareness = (int) DpiAwareness;
    }

    public void SaveProxyPassword()
    {
      Settings.Default.ProxyPassword = ProxyPassword;
    }
    public void SaveComputerGuid()
    {
      Settings.Default.ComputerGuid = ComputerGuid;
    }

    public void SaveUseProxyAuthentication()
    {
      Settings.Default.UseProxyAuthentication = UseProxyAuthetication;
    }

    public void SaveProxyUsername()
    {
      // The settings key is ProxyUsername, with a lower-case "n".
      Settings.Default.ProxyUsername = ProxyUserName;
    }

    public void SaveSendComputerInfo()
    {
      Settings.Default.SendComputerInfo = SendComputerInfo;
    }

    public void SaveUpdateRecognitionTools()
    {
      Settings.Default.UpdateRecognitionTools = UpdateRecognitionTools;
    }


    /// <summary>
    /// Derives an AES key and IV from a fixed passphrase and salt with Rfc2898DeriveBytes, which
    /// defaults to 1000 SHA-1 iterations. It then encrypts the UTF-16 bytes of the session's
    /// ProxyUserPassword and returns the ciphertext as Base64.
    /// </summary>
    public string GetEncryptedPassword()
    {
      var p = new Rfc2898DeriveBytes("<ENCRYPTION_KEY>", System.Text.Encoding.Unicode.GetBytes("<ENCRYPTION_SALT>"));
      var mStream = new MemoryStream();
      var aes = new AesManaged();
      // AesManaged defaults to a 256-bit key and a 128-bit block. So the first 32 derived bytes
      // become the key and the next 16 the IV, and decryption must draw them in the same order.
      aes.Key = p.GetBytes(aes.KeySize / 8);
      aes.IV = p.GetBytes(aes.BlockSize / 8);
      // A null session password gives an empty string instead of ciphertext.
      if (ApplicationSession.GetInstance().ProxyUserPassword == null) return "";
      string password = ApplicationSession.GetInstance().ProxyUserPassword;
      var encryptedStringBuffer = System.Text.Encoding.Unicode.GetBytes(password);
      // The encryptor pads with PKCS7 by default, so a 5-character password (10 UTF-16 bytes)
      // fills one 16-byte block and yields 24 Base64 characters.
      CryptoStream cs = new CryptoStream(mStream, aes.CreateEncryptor(), CryptoStreamMode.Write);
      cs.Write(encryptedStringBuffer, 0, encryptedStringBuffer.Length);
      // Close flushes the final padded block into mStream; ToArray still works after the
      // MemoryStream is closed.
      cs.Close();
      return Convert.ToBase64String(mStream.ToArray());
    }
  }
}
