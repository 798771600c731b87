/*
 * Holds the application-wide session state: version strings, license state, file and folder
 * locations, and many user options. Options live in two stores. Properties.Settings.Default
 * setters change only the in-memory value, and SaveSettings writes them. The Preferenses object
 * created in the constructor has forwarding setters that each call a matching Save method at once.
 * Many paths are rebuilt on each read from SettingsDirectory, ResultsFolder or the application
 * base directory, and reading some of them creates directories or replaces missing folders. Output
 * vector selections go to and from a binary file, and a binder limits which types may be
 * deserialized.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SharedResources;
using System.Windows.Forms;
using SharedResources.Message;
using System.Drawing;
using Jobs.Enums;
using Common;
using Common.Converter;
using System.Windows.Media;
using ModelInterface;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using SharedResources.Properties;
using Microsoft.Win32;



namespace DALTEDOR.ApplicationLevel
{
	/// <summary>
	/// One object serves both session interfaces. Virtual members such as IsStandalone,
	/// ProductVersion, SettingsDirectory, GetProductName, GetApplicationIcon and LogoModelPath let
	/// a derived session change its identity and file locations.
	/// </summary>
	public class ApplicationSessionMain : IApplicationSession, ISharedData
	{
		/// <summary>
		/// Raw value behind FileVersion; the getter scales it instead of returning it as stored.
		/// </summary>
		private double _version = 0;

		/// <summary>
		/// Backing field for ResultsFolder; the getter can overwrite it with
		/// DefaultResultsFolderPath.
		/// </summary>
		private string _resultsFolderPath = "";

		/// <summary>
		/// Fallback that ResultsFolder uses when the stored path's drive is missing or the path
		/// cannot be parsed; if it was never set, that fallback is an empty string.
		/// </summary>
		public string DefaultResultsFolderPath { get; set; } = "";

		/// <summary>
		/// False in this class; a derived session may override it.
		/// </summary>
		public virtual bool IsStandalone => false;

		/// <summary>
		/// Forwards to the preferences object, and the setter saves this one field immediately.
		/// </summary>
		public bool SendAnalyticsInfo
		{
			get
			{
				return _preferenses.SendAnalyticsInfo;
			}
			set
			{
				_preferenses.SendAnalyticsInfo = value;
				_preferenses.SaveSendAnalyticsInfo();
			}
		}

		public StandaloneLicenseLevel StandaloneModule { get; set; }

		public string Separator { get; set; }

		public bool IsPlatesWarningMessageShown { get; set; }

		public bool IsBeamPointStressAnsysWarningShown { get; set; }

		public bool IsReadResultsWarningForStandaloneShown { get; set; }

		public bool IsHotSpotStressWarningShown { get; set; }

		public int ProjectJobsCount { get; set; } = 0;

		/// <summary>
		/// LoadOutputVectorSelections replaces this list as a whole, so code holding a reference to
		/// the previous list will not see loaded entries.
		/// </summary>
		public List<OutputVectorSelection> UserOutputVectorsList { get; private set; } = new List<OutputVectorSelection>();

		public List<int> CustomOutputVectorIDs = new List<int>();

		/// <summary>
		/// Reading this validates the stored path and may change it. An empty path gives "". A
		/// local path whose root drive is absent falls back to DefaultResultsFolderPath. A local
		/// folder that does not exist yet is created. UNC paths skip both checks and come back as
		/// stored.
		/// </summary>
		public string ResultsFolder
		{
			get
			{
				try
				{
					if (string.IsNullOrEmpty(_resultsFolderPath)) return "";

					// For "Z:\Results" this yields "Z:\"; for a relative path such as "Results" it
					// yields an empty string.
					var drive = System.IO.Path.GetPathRoot(_resultsFolderPath);

					// A relative path makes the Uri constructor throw, and the catch below turns
					// that into the default folder.
					var uri = new Uri(_resultsFolderPath);

					if (!uri.IsUnc)
					{
						// Example: "Z:\Results" on a machine without a Z: drive resets the field
						// to the default, so later reads return the default without this failure.
						if (string.IsNullOrEmpty(drive) || !System.IO.Directory.Exists(drive))
						{
							_resultsFolderPath = DefaultResultsFolderPath;

							return DefaultResultsFolderPath;
						}

						if (!System.IO.Directory.Exists(_resultsFolderPath))
							System.IO.Directory.CreateDirectory(_resultsFolderPath);
					}
				}
				catch (Exception ex)
				{
					// Any failure, including directory creation, is logged, and the default path
					// is stored and returned.
					_resultsFolderPath = "";
					Logger.Log(ex);

					_resultsFolderPath = DefaultResultsFolderPath;

					return _resultsFolderPath;
				}

				return _resultsFolderPath;
			}
			set
			{
				// No validation on assignment; the checks run on the next read.
				_resultsFolderPath = value;

				
			}
		}

		public bool IsResultsLocked { get; set; } = false;

		public string HelpUrl => @"https://help.example";

		/// <summary>
		/// holds path to LogFile
		/// </summary>
		public string LogFilePath => SettingsDirectory + "\\log.txt";
		public string LogHtmlFilePath => SettingsDirectory + "\\log-dev.html";
		public string TableFilterPath => SettingsDirectory + "\\TableFilterLib.json";
		public string ScriptsDirectory => SettingsDirectory + @"\Scripts";

		/// <summary>
		/// Fixed array of nine flags, all false at construction; nothing in this class reads or
		/// writes them.
		/// </summary>
		public bool[] CheckedViews = new bool[9];

		/// <summary>
		/// Each results path below reads ResultsFolder, so building one can create the results
		/// folder or switch it to the default.
		/// </summary>
		public string ResultsCheckHeaderFilePath => ResultsFolder + "\\" + CheckHeaderFileName;
		public string ResultsLoadHeaderFilePath => ResultsFolder + "\\" + LoadHeaderFileName;
		public string ResultsToolsHeaderFilePath => ResultsFolder + "\\" + ToolsHeaderFileName;
		public string ResultsOptimizationToolsHeaderFilePath => ResultsFolder + "\\" + OptimizationToolsHeaderFileName;

		public string CheckHeaderFileName => "Check Results Header File.rldat";
		public string LoadHeaderFileName => "Load Results Header File.rldat";
		public string ToolsHeaderFileName => "Tools Results Header File.rldat";
		public string OptimizationToolsHeaderFileName => "Optimization Tools Results Header File.rldat";
		public string LockResultsFilePath => ResultsFolder + "\\LockResults.dat";

		#region IDaltedorApplication Members

		public string EducationalUniversityName { get; set; } = "";
		public string EducationalLicenseExpirationDate { get; set; } = "";

		public AppName ApplicationType { get; set; } = AppName.Femap;

		/// <summary>
		/// Counts as demo on a Demo licence, on a Floating licence whose seat was not obtained, or
		/// on a Dongle licence without the dongle. Other licence types count as demo only in these
		/// cases.
		/// </summary>
		public bool IsDemoLicence => 
			LicenseType == LicenseType.Demo ||
			(LicenseType == LicenseType.Floating && !LicenseFloatingObtained) ||
			(LicenseType == LicenseType.Dongle && !LicenseDongleObtained);

		/// <summary>
		/// The getter returns the stored value times 1000, rounded to a whole number with
		/// Math.Round's default to-even rule, while the setter takes the unscaled value: setting
		/// 1.234 reads back as 1234, and 1.2345 reads back as 1234.
		/// </summary>
		public double FileVersion
		{
			get
			{
				return Math.Round(_version * 1000);
			}
			set
			{
				_version = value;
			}
		}

		public string GetVersionDescription(bool add2000Suffix = false, bool skeepMinorIfZero = false)
		{
			var verStr = new StringBuilder();

			var major = add2000Suffix ? 2000 + ProductVersion.Major : ProductVersion.Major;

			verStr.Append(major);

			AppendSubVersions(verStr, skeepMinorIfZero);
			return verStr.ToString();
		}

		private void AppendSubVersions(StringBuilder sb, bool skeepMinorIfZero = false)
		{
			if (skeepMinorIfZero)
			{
				if (!(ProductVersion.Minor == 0 && ProductVersion.Build == 0) || ProductVersion.Revision != 0)
				{
					sb.Append($".{ProductVersion.Minor}");
				}
			}
			else
			{
				sb.Append($".{ProductVersion.Minor}");
			}

			if (ProductVersion.Build != 0 || ProductVersion.Revision != 0)
			{
				sb.Append($".{ProductVersion.Build}");
			}

			if (ProductVersion.Revision != 0)
			{
				sb.Append($".{ProductVersion.Revision}");
			}
		}

		public string GetProgramTitleVersion()
		{
			var progVersion = new StringBuilder();

			progVersion.Append(ProductVersion.Major + 2000);

			// A zero build omits the dotted build part from the tag.
			if (ProductVersion.Build > 0)
			{
				progVersion.Append($" R{ProductVersion.Minor}.{ProductVersion.Build}");
			}
			else
			{
				progVersion.Append($" R{ProductVersion.Minor}");
			}

			// Revision is ignored

			return progVersion.ToString();
		}

		public double GetProductVersionFull()
		{
			var s = $"{ProductVersion.Major}{System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator}{ProductVersion.Minor}{ProductVersion.Build}{ProductVersion.Revision}";

			return double.Parse(s);
		}

		/// <summary>
		/// Anyone can set it, but only this class and subclasses can read it; ReportingMode exposes
		/// it read-only. It chooses the product-name prefix and the icon branch.
		/// </summary>
		public bool DaltedorReportingLicense { protected get; set; } = false;

		/// <summary>
		/// Adds " Educational" or " Trial" from resources when showLisenceType is true. The prefix
		/// depends on DaltedorReportingLicense.
		/// </summary>
		public virtual string GetProductName(bool showLisenceType = true)
		{
			// Stays empty when showLisenceType is false or the license type is neither Educational
			// nor Trial.
			string educational = "";

			if (showLisenceType)
			{
				switch (LicenseType)
				{
					case LicenseType.Educational:
						educational = " " + SharedResources.Properties.Resources.Educational;

						break;

					case LicenseType.Trial:
						educational = " " + SharedResources.Properties.Resources.Trial;

						break;

					default:
						educational = string.Empty;
						break;
				}
			}

			if (DaltedorReportingLicense)
			{
				return $"DALTEDOR Reporting for {ApplicationType.GetDescription()} {GetProgramTitleVersion()}{educational}";
			}
			else
				return $"DALTEDOR for {ApplicationType.GetDescription()} {GetProgramTitleVersion()}{educational}";
		}

		int _updateNumber;

		/// <summary>
		/// The getter is private; other code reads the value through UpdateNumberInFile.
		/// </summary>
		public int UpdateNumber
		{
			private get { return _updateNumber; }
			set { _updateNumber = value; }
		}

		public int UpdateNumberInFile => UpdateNumber;

		/// <summary>
		/// Fixed value, independent of UpdateNumber.
		/// </summary>
		public int UpdateNumberWriteToFile => 172;

		#endregion

		#region IDaltedorGlobalSettings Members

		public string DaltedorRecentFolder { get; set; }

		public bool UseCurrentModelViewAsStartView
		{
			get
			{
				return _preferenses.UseCurrentModelViewAsStartView;
			}
			set
			{
				_preferenses.UseCurrentModelViewAsStartView = value;
			}
		}

		/// <summary>
		/// Set in the constructor and otherwise only through the Preferences setter. Every
		/// forwarding property dereferences it, so it must not be null.
		/// </summary>
		Preferenses _preferenses;

		/// <summary>
		/// Write-only: assigning replaces the whole object and saves it at once. There is no
		/// getter; readers get the result of Copy() through GetPreferensesCopy.
		/// </summary>
		public Preferenses Preferences
		{
			set
			{
				_preferenses = value;

				_preferenses.Save();
			}
		}

		public Preferenses GetPreferensesCopy() => _preferenses.Copy();

		/// <summary>
		/// Settings-backed properties like this one change only the in-memory value; they reach
		/// disk when SaveSettings runs.
		/// </summary>
		public bool DontShowCriticalNotificationAgain
		{
			get
			{
				return Properties.Settings.Default.DontShowCriticalNotificationAgain;
			}
			set
			{
				Properties.Settings.Default.DontShowCriticalNotificationAgain = value;
			}
		}

		public bool DisplayAnnotatedComponentAutomatically
		{
			get
			{
				return Properties.Settings.Default.ShowItemsUnderReport;
			}
			set
			{
				Properties.Settings.Default.ShowItemsUnderReport = value;
			}
		}

		public bool ApplyWindDragCoefficientOnPlates
		{
			get
			{
				return Properties.Settings.Default.ApplyWindDragCoefficientOnPlates;
			}
			set
			{
				Properties.Settings.Default.ApplyWindDragCoefficientOnPlates = value;
			}
		}

		public int DefaultSolver
		{
			get
			{
				return Properties.Settings.Default.DefaultSolver;
			}
			set
			{
				Properties.Settings.Default.DefaultSolver = value;
			}
		}

		/// <summary>
		/// Stored as an int and cast back; a stored number with no matching enum member still casts
		/// without error.
		/// </summary>
		public PreviewModeForAddCommand PreviewModeAdd
		{
			get
			{
				return (PreviewModeForAddCommand)Properties.Settings.Default.PreviewModeAdd;
			}
			set
			{
				Properties.Settings.Default.PreviewModeAdd = (int)value;
			}
		}

		public PreviewModeForRemoveCommand PreviewModeRemove
		{
			get
			{
				return (PreviewModeForRemoveCommand)Properties.Settings.Default.PreviewModeRemove;
			}
			set
			{
				Properties.Settings.Default.PreviewModeRemove = (int)value;
			}
		}

		/// <summary>
		/// The getter has side effects. If the stored folder no longer exists, it is replaced by
		/// the system temp path, the change is saved, and a warning names the old and new folders.
		/// Later reads return the temp path silently while it exists.
		/// </summary>
		public string ScratchFolder
		{
			get
			{
				if (System.IO.Directory.Exists(_preferenses.ScratchFolder))
				{
					return _preferenses.ScratchFolder;
				}

				// The old value is kept before overwriting so the warning can name it.
				var folder = _preferenses.ScratchFolder; 
				
				_preferenses.ScratchFolder = System.IO.Path.GetTempPath();
				_preferenses.SaveScratchFolder();

				Msg.Warning($"Scratch Folder '{folder}' does not exist and is replaced with '{_preferenses.ScratchFolder}'", false);

				return _preferenses.ScratchFolder;
			}
			set
			{
				_preferenses.ScratchFolder = value;
				_preferenses.SaveScratchFolder();
			}
		}

		public bool RecalculateJobs
		{
			get
			{
				return _preferenses.RecalculateJobs;
			}
			set
			{
				_preferenses.RecalculateJobs = value;
				_preferenses.SaveRecalculateJobs();
			}
		}

		public bool UpdateBeforeAnalysis
		{
			get
			{
				return _preferenses.UpdateBeforeAnalysis;
			}
			set
			{
				_preferenses.UpdateBeforeAnalysis = value;
				_preferenses.SaveUpdateBeforeAnalysis();
			}
		}

		public bool UpdateBeforeReport
		{
			get
			{
				return _preferenses.UpdateBeforeReport;
			}
			set
			{
				_preferenses.UpdateBeforeReport = value;
				_preferenses.SaveUpdateBeforeReport();
			}
		}

		public bool FixSmallNumbersFormat
		{
			get
			{
				return _preferenses.FixSmallNumbersFormat;
			}
			set
			{
				_preferenses.FixSmallNumbersFormat = value;
				_preferenses.SaveFixSmallNumbersFormat();
			}
		}

		public bool ShowWarningMaxRowCount
		{
			get
			{
				return _preferenses.ShowWarningMaxRowCount;
			}
			set
			{
				_preferenses.ShowWarningMaxRowCount = value;
				_preferenses.SaveShowWarningMaxRowCount();
			}
		}

		public int MaxRowTableResultCount
		{
			get
			{
				return _preferenses.MaxRowTableResultCount;
			}
			set
			{
				_preferenses.MaxRowTableResultCount = value;
				_preferenses.SaveMaxRowTableResultCount();
			}
		}

		public DpiAwarenessContext DpiAwareness
		{
			get
			{
				return _preferenses.DpiAwareness;
			}
			set
			{
				_preferenses.DpiAwareness = value;
				_preferenses.SaveDpiAwareness();
			}
		}

		public bool ShowStartupPage
		{
			get
			{
				return Properties.Settings.Default.ShowStartupPage;
			}
			set
			{
				Properties.Settings.Default.ShowStartupPage = value;
			}
		}

		public string Engineer
		{
			get
			{
				return Properties.Settings.Default.Engineer;
			}
			set
			{
				Properties.Settings.Default.Engineer = value;
			}
		}

		public string Address
		{
			get
			{
				return Properties.Settings.Default.Address;
			}
			set
			{
				Properties.Settings.Default.Address = value;
			}
		}

		public string WebSite
		{
			get
			{
				return Properties.Settings.Default.Website;
			}
			set
			{
				Properties.Settings.Default.Website = value;
			}
		}

		public bool ReportingMode => DaltedorReportingLicense;

		public string Phone
		{
			get
			{
				return Properties.Settings.Default.Phone;
			}
			set
			{
				Properties.Settings.Default.Phone = value;
			}
		}

		/// <summary>
		/// Persisted as a short and cast to and from the enum.
		/// </summary>
		public LicenseType LicenseType
		{
			get
			{
				return (LicenseType)Properties.Settings.Default.LicenseType;
			}
			set
			{
				Properties.Settings.Default.LicenseType = (short)value;
			}
		}

		/// <summary>
		/// Narrower than IsDemoLicence. A Floating license without a seat, or a Dongle license
		/// without the dongle, is not limited here. An Educational license is limited here but is
		/// not a demo there.
		/// </summary>
		public bool IsLicenseLimitation
		{
			get
			{
				return LicenseType == LicenseType.Demo || LicenseType == LicenseType.Educational;
			}
		}

		public List<string> Licenses { get; } = new List<string>();

		public string LicensePath
		{
			get
			{
				return Properties.Settings.Default.LicensePath;
			}
			set
			{
				Properties.Settings.Default.LicensePath = value;
			}
		}

		public bool UseWhiteSquare
		{
			get
			{
				return Properties.Settings.Default.UseWhiteSquare;
			}
			set
			{
				Properties.Settings.Default.UseWhiteSquare = value;
			}
		}

		public bool DeveloperMode
		{
			get
			{
				return Properties.Settings.Default.DeveloperMode;
			}
			set
			{
				Properties.Settings.Default.DeveloperMode = value;
			}
		}

		public bool UseOldReportDesigner
		{
			get
			{
				return Properties.Settings.Default.UseOldReportDesigner;
			}
			set
			{
				Properties.Settings.Default.UseOldReportDesigner = value;
			}
		}

		public bool UseRoslyn { get; set; } = true;

		public bool IsBetaPassSaved
		{
			get
			{
				return Properties.Settings.Default.IsBetaSaved;
			}
			set
			{
				Properties.Settings.Default.IsBetaSaved = value;
			}
		}

		public int BackupInterval
		{
			get
			{
				return _preferenses.BackupInterval;
			}
			set
			{
				_preferenses.BackupInterval = value;
				_preferenses.SaveBackupInterval();
			}
		}

		public int KeepHourBackupFiles
		{
			get
			{
				return _preferenses.KeepHourBackupFiles;
			}
			set
			{
				_preferenses.KeepHourBackupFiles = value;
				_preferenses.SaveHourBackUpFiles();
			}
		}

		public int KeepDailyBackupFiles
		{
			get
			{
				return _preferenses.KeepDailyBackupFiles;
			}
			set
			{
				_preferenses.KeepDailyBackupFiles = value;
				_preferenses.SaveDailyBackupFiles();
			}
		}

		public bool EnabledBackup
		{
			get
			{
				return _preferenses.EnabledBackup;
			}
			set
			{
				_preferenses.EnabledBackup = value;
				_preferenses.SaveEnabledBackup();
			}
		}

		public bool EnabledHourBackup
		{
			get
			{
				return _preferenses.EnableHourBackup;
			}
			set
			{
				_preferenses.EnableHourBackup = value;
				_preferenses.SaveEnabledHourBackup();
			}
		}

		public bool EnabledDailyBackup
		{
			get
			{
				return _preferenses.EnableDailyBackup;
			}
			set
			{
				_preferenses.EnableDailyBackup = value;
				_preferenses.SaveEnabledDailyBackup();
			}
		}

		public string ProxyAddress
		{
			get
			{
				return _preferenses.ProxyAddress;
			}
			set
			{
				_preferenses.ProxyAddress = value;
				_preferenses.SaveProxyAddress();
			}
		}

		public bool AutoDetectProxy
		{
			get
			{
				return _preferenses.AutoDetectProxy;
			}
			set
			{
				_preferenses.AutoDetectProxy = value;
				_preferenses.SaveAutoDetectProxy();
			}
		}

		public int ProxyPort
		{
			get
			{
				return _preferenses.ProxyPort;
			}
			set
			{
				_preferenses.ProxyPort = value;
				_preferenses.SaveProxyPort();
			}
		}

		public bool UseProxyAuthentication
		{
			get
			{
				return _preferenses.UseProxyAuthetication;
			}
			set
			{
				_preferenses.UseProxyAuthetication = value;
				_preferenses.SaveUseProxyAuthentication();
			}
		}

		public string ProxyUserName
		{
			get
			{
				return _preferenses.ProxyUserName;
			}
			set
			{
				_preferenses.ProxyUserName = value;
				_preferenses.SaveProxyUsername();
			}
		}

		/// <summary>
		/// Reads the value "Id" from a key under HKEY_LOCAL_MACHINE in the 32-bit registry view,
		/// whatever the process bitness. A missing key or value yields an empty string, not null.
		/// </summary>
		string GetComputerGuidFromRegisrty()
		{
			string keyName = @"SOFTWARE\DraviRen";

			using (RegistryKey key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
			{
				using (RegistryKey k = key.OpenSubKey(keyName, false))
				{
					var g = k?.GetValue("Id")?.ToString() ?? "";

					return g;
				}
			}
		}

		/// <summary>
		/// Resolves an identifier in three steps. First the registry value; then the processor
		/// serial followed by the motherboard serial; then a GUID held on the preferences object.
		/// The GUID is generated when the preferences have none, but this getter does not call
		/// SaveComputerGuid.
		/// </summary>
		public string ComputerGuid
		{
			get
			{
				var computerGuid = GetComputerGuidFromRegisrty();

				if (string.IsNullOrEmpty(computerGuid))
				{
					string mbSerial = ComputerInfoBase.GetMotherBoardSerial();
					string cpuSerial = ComputerInfoBase.GetProcessorSerial();

					// Either serial may be empty; the GUID fallback runs only when both are.
					computerGuid = cpuSerial + mbSerial;

					if (string.IsNullOrEmpty(computerGuid))
					{
						if (string.IsNullOrEmpty(_preferenses.ComputerGuid))
						{
							_preferenses.ComputerGuid = Guid.NewGuid().ToString();
						}

						computerGuid = _preferenses.ComputerGuid;
					}
				}
				
				return computerGuid;
			}
			set
			{
				_preferenses.ComputerGuid = value;
				_preferenses.SaveComputerGuid();
			}
		}

		public bool SendComputerInfo
		{
			get
			{
				return _preferenses.SendComputerInfo;
			}
			set
			{
				_preferenses.SendComputerInfo = value;
				_preferenses.SaveSendComputerInfo();
			}
		}

		public string ProxyUserPassword
		{
			get
			{
				return _preferenses.ProxyPassword;
			}
			set
			{
				_preferenses.ProxyPassword = value;
				_preferenses.SaveProxyPassword();
			}
		}

		/// <summary>
		/// Each read builds a new collection from the stored RecentProjects setting via
		/// GetRecentProjectCollection.
		/// </summary>
		public RecentProjectCollection RecentProjects
		{
			get
			{
				var collection = RecentProjectCollection.GetRecentProjectCollection(Properties.Settings.Default.RecentProjects);

				return collection;
			}
		}

		public bool FirstRun
		{
			get
			{
				return Properties.Settings.Default.FirstRun;
			}
			set
			{
				Properties.Settings.Default.FirstRun = value;
			}
		}

		public string LatestVersionFromWebsite
		{
			get
			{
				return Properties.Settings.Default.LatestVersionFromWebsite;
			}
			set
			{
				Properties.Settings.Default.LatestVersionFromWebsite = value;
			}
		}

		public string Email
		{
			get
			{
				return Properties.Settings.Default.Email;
			}
			set
			{
				Properties.Settings.Default.Email = value;
			}
		}

		public bool AutomaticallyCreateILoads
		{
			get
			{
				return Properties.Settings.Default.AutomaticallyCreateILoads;
			}
			set
			{
				Properties.Settings.Default.AutomaticallyCreateILoads = value;
			}
		}

		public bool AutoIlCreationFromOutputs
		{
			get
			{
				return Properties.Settings.Default.AutoILCreationFromOutputs;
			}
			set
			{
				Properties.Settings.Default.AutoILCreationFromOutputs = value;
			}
		}

		public string LogoPath
		{
			get
			{
				return Properties.Settings.Default.LogoPath;
			}
			set
			{
				Properties.Settings.Default.LogoPath = value;
			}
		}

		public bool SaveWithModel
		{
			get
			{
				return _preferenses.SaveWithModel;
			}
			set
			{
				_preferenses.SaveWithModel = value;
				_preferenses.SaveSaveWithModel();
			}
		}

		public bool ShowRequestLicense
		{
			get
			{
				return Properties.Settings.Default.ShowRequestLicense;
			}
			set
			{
				Properties.Settings.Default.ShowRequestLicense = value;
			}
		}

		public bool MessageSent
		{
			get
			{
				return Properties.Settings.Default.MessageSent;
			}
			set
			{
				Properties.Settings.Default.MessageSent = value;
			}
		}

		public short MaxRecentProjectsCount => Properties.Settings.Default.MaxRecentProjectsCount;

		public bool AskDelete
		{
			get
			{
				return _preferenses.AskDelete;
			}
			set
			{
				_preferenses.AskDelete = value;
				_preferenses.SaveAskDelete();
			}
		}

		public bool IsAnsysEmbedMode { get; set; } = false;

		public virtual bool EmbedInFemap
		{
			get
			{
				return _preferenses.EmbedInFemap;
			}
			set
			{
				_preferenses.EmbedInFemap = value;
				_preferenses.SaveEmbedInFemap();
			}
		}

		public bool ShowWizardOnStartup
		{
			get
			{
				return _preferenses.ShowWizardOnStartup;
			}
			set
			{
				_preferenses.ShowWizardOnStartup = value;
				_preferenses.SaveShowWizardOnStartup();
			}
		}

		public bool ReadAnsysBodiesAsSeparateProperties
		{
			get
			{
				return _preferenses.ReadAnsysBodiesAsSeparateProperties;
			}
			set
			{
				_preferenses.ReadAnsysBodiesAsSeparateProperties = value;
				_preferenses.SaveReadAnsysBodiesAsSeparateProperties();
			}
		}

		public bool UpdateRecognitionTools
		{
			get
			{
				return _preferenses.UpdateRecognitionTools;
			}
			set
			{
				_preferenses.UpdateRecognitionTools = value;
				_preferenses.SaveUpdateRecognitionTools();
			}
		}

		/// <summary>
		/// Not persisted by this class; IsDemoLicence reads both flags.
		/// </summary>
		public bool LicenseFloatingObtained { get; set; }

		public bool LicenseDongleObtained { get; set; }

		public string UnitSystemObsolate
		{
			get
			{
				return Properties.Settings.Default.UnitSystem;
			}
			set
			{
				Properties.Settings.Default.UnitSystem = value;
			}
		}

		public int UnitSystemType
		{
			get
			{
				return Properties.Settings.Default.UnitSystemType;
			}
			set
			{
				Properties.Settings.Default.UnitSystemType = value;
			}
		}

		public int UnitSystemCustomLength
		{
			get
			{
				return Properties.Settings.Default.UnitSystemCustomLength;
			}
			set
			{
				Properties.Settings.Default.UnitSystemCustomLength = value;
			}
		}

		public int UnitSystemCustomWeight
		{
			get
			{
				return Properties.Settings.Default.UnitSystemCustomWeight;
			}
			set
			{
				Properties.Settings.Default.UnitSystemCustomWeight = value;
			}
		}

		public int UnitSystemCustomForce
		{
			get
			{
				return Properties.Settings.Default.UnitSystemCustomForce;
			}
			set
			{
				Properties.Settings.Default.UnitSystemCustomForce = value;
			}
		}

		public int UnitSystemCustomTime
		{
			get
			{
				return Properties.Settings.Default.UnitSystemCustomTime;
			}
			set
			{
				Properties.Settings.Default.UnitSystemCustomTime = value;
			}
		}

		public int UnitSystemCustomPessure
		{
			get
			{
				return Properties.Settings.Default.UnitSystemCustomPessure;
			}
			set
			{
				Properties.Settings.Default.UnitSystemCustomPessure = value;
			}
		}

		public bool UseDimensions
		{
			get
			{
				return Properties.Settings.Default.UseDimensions;
			}
			set
			{
				Properties.Settings.Default.UseDimensions = value;
			}
		}

		public bool UseCurrentWindowSize
		{
			get
			{
				return _preferenses.UseCurrentWindowSize;
			}
			set
			{
				_preferenses.UseCurrentWindowSize = value;
				_preferenses.SaveUseCurrentWindowSize();
			}
		}

		public int ReportWindowHeight
		{
			get
			{
				return _preferenses.ReportWindowHeight;
			}
			set
			{
				_preferenses.ReportWindowHeight = value;
				_preferenses.SaveReportWindowHeight();
			}
		}

		public int ReportWindowWidth
		{
			get
			{
				return _preferenses.ReportWindowWidth;
			}
			set
			{
				_preferenses.ReportWindowWidth = value;
				_preferenses.SaveReportWindowWidth();
			}
		}

		public bool UseFemapTitles
		{
			get
			{
				return _preferenses.UseFemapTitles;
			}
			set
			{
				_preferenses.UseFemapTitles = value;
				_preferenses.SaveUseFemapTitles();
			}
		}

		/// <summary>
		/// Reads true only when the stored flag and BetaFeaturesOn are both true. The setter stores
		/// the raw flag, so a value set while beta features are off reads back as false until they
		/// are turned on.
		/// </summary>
		public bool ShowDiagramPlot
		{
			get
			{
				return _preferenses.ShowDiagramPlot && BetaFeaturesOn;
			}
			set
			{
				_preferenses.ShowDiagramPlot = value;
				_preferenses.SaveShowDiagramPlot();
			}
		}

		public double Density
		{
			get
			{
				return _preferenses.Density;
			}
			set
			{
				_preferenses.Density = value;
				_preferenses.SaveDensity();
			}
		}

		public double Gravity
		{
			get
			{
				return _preferenses.Gravity;
			}
			set
			{
				_preferenses.Gravity = value;
				_preferenses.SaveGravity();
			}
		}

		public bool ShowUpdateModelWindowOnProjectOpening
		{
			get
			{
				return _preferenses.ShowUpdateModelWindowOnProjectOpening;
			}
			set
			{
				_preferenses.ShowUpdateModelWindowOnProjectOpening = value;
				_preferenses.SaveShowUpdateModelWindowOnProjectOpening();
			}
		}

		public bool SaveReportItemsInstances
		{
			get
			{
				return _preferenses.SaveReportItemsInstances;
			}
			set
			{
				_preferenses.SaveReportItemsInstances = value;
				_preferenses.SaveSaveReportItemsInstances();
			}
		}

		public bool UseComObjInExcelExport
		{
			get
			{
				return _preferenses.UseComObjInExcelExport;
			}
			set
			{
				_preferenses.UseComObjInExcelExport = value;
				_preferenses.SaveUseComObjInExcelExport();
			}
		}

		public bool SaveLoadResultsToFiles
		{
			get
			{
				return _preferenses.SaveLoadResultsToFiles;
			}
			set
			{
				_preferenses.SaveLoadResultsToFiles = value;
				_preferenses.SaveSaveLoadResultsToFiles();
			}
		}

		public bool SaveCheckResultsToFiles
		{
			get
			{
				return _preferenses.SaveCheckResultsToFiles;
			}
			set
			{
				_preferenses.SaveCheckResultsToFiles = value;
				_preferenses.SaveSaveCheckResultsToFiles();
			}
		}

		public bool SaveLoadILResultsToFiles
		{
			get
			{
				return _preferenses.SaveLoadILResultsToFiles;
			}
			set
			{
				_preferenses.SaveLoadILResultsToFiles = value;
				_preferenses.SaveSaveLoadILResultsToFiles();
			}
		}

		public bool SaveLoadLSResultsToFiles
		{
			get
			{
				return _preferenses.SaveLoadLSResultsToFiles;
			}
			set
			{
				_preferenses.SaveLoadLSResultsToFiles = value;
				_preferenses.SaveSaveLoadLSResultsToFiles();
			}
		}

		public bool SaveLoadLGResultsToFiles
		{
			get
			{
				return _preferenses.SaveLoadLGResultsToFiles;
			}
			set
			{
				_preferenses.SaveLoadLGResultsToFiles = value;
				_preferenses.SaveSaveLoadLGResultsToFiles();
			}
		}

		public bool SaveCheckILResultsToFiles
		{
			get
			{
				return _preferenses.SaveCheckILResultsToFiles;
			}
			set
			{
				_preferenses.SaveCheckILResultsToFiles = value;
				_preferenses.SaveSaveCheckILResultsToFiles();
			}
		}

		public bool SaveCheckLSResultsToFiles
		{
			get
			{
				return _preferenses.SaveCheckLSResultsToFiles;
			}
			set
			{
				_preferenses.SaveCheckLSResultsToFiles = value;
				_preferenses.SaveSaveCheckLSResultsToFiles();
			}
		}

		public bool SaveCheckLGResultsToFiles
		{
			get
			{
				return _preferenses.SaveCheckLGResultsToFiles;
			}
			set
			{
				_preferenses.SaveCheckLGResultsToFiles = value;
				_preferenses.SaveSaveCheckLGResultsToFiles();
			}
		}

		public bool IsOneJob { get; set; }

		public string User { get; set; }

		/// <summary>
		/// Library paths build on the application base directory, which normally ends with a
		/// backslash, so the relative parts start without one.
		/// </summary>
		public string StandardDbPath => GetApplicationPath() + @"Libraries\Standards.db";
		public string SettingsDbPath => GetApplicationPath() + @"Libraries\CategorySettings.db";
		public string CheckDbPath => GetApplicationPath() + @"Libraries\Checks.db";
		public string WindDbPath => GetApplicationPath() + @"Libraries\WDB.db";
		public string EngineerAndCustomerDbPath => GetApplicationPath() + @"Libraries\EngineersAndCustomers.db";
		public string ShapeOptionsDbPath => GetApplicationPath() + @"Libraries\ShapeOptions.db";
		public string ShapeLibraryDbPath => GetApplicationPath() + @"Libraries\ShapeLibrary.db";
		public string ImportShapesTemplatesPath => GetApplicationPath() + @"Libraries\ImportShapesTemplates\";

		public string ImportBeamsTemplatesPath => GetApplicationPath() + @"Libraries\FileToModelTemplates\";
		public string ScreenshotConstructorsXmlPath => GetApplicationPath() + "DALTEDOR-help-image-constructors.xml";
		public string ScreenshotScriptPath => GetApplicationPath() + "screenshot-script-template.txt";

		public string ReportLayoutXMLPath => SettingsDirectory + @"\ReportLayout.xml";

		/// <summary>
		/// Older settings location under the user's Personal folder, with the same versioned
		/// subfolder that SettingsDirectory uses.
		/// </summary>
		public string[] SettingsDirectoriesOld
		{
			get
			{
				var settingsDirectory = new[]
				{
					GetDirectory(Environment.SpecialFolder.Personal),
				};

				return settingsDirectory;
			}
		}

		/// <summary>
		/// Recomputed on each read from the common application data folder plus the version, and
		/// created if missing. The settings-file paths in this class all build on it, so a
		/// different ProductVersion moves them all to another folder.
		/// </summary>
		public virtual string SettingsDirectory
		{
			get
			{
				var dir = GetDirectory(Environment.SpecialFolder.CommonApplicationData);

				if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);

				return dir; 
			}
		}

		/// <summary>
		/// Produces a path of the form &lt;special folder&gt;\DraviRen\v24.2 for version
		/// 24.2.0.0.
		/// </summary>
		private string GetDirectory(Environment.SpecialFolder specialFolder)
		{
			// The version part uses GetVersionDescription with both flags off, so a non-zero build
			// or revision adds dotted parts and selects a different folder.
			return Environment.GetFolderPath(specialFolder) + @"\DraviRen\v" + GetVersionDescription(false, false);
		}

		public string SettingsPath => SettingsDirectory + "\\DaltedorSetting.xml";

		public string ShowNotificationsPath => SettingsDirectory + "\\NotificationCount.json";

		public string StandardDefaultSettingsPath => SettingsDirectory + @"\StandardDefaultSettings.json";

		public string OfflineHelpFolderPath => GetApplicationPath() + @"Help";

		public string GetApplicationPath()
		{
			return AppDomain.CurrentDomain.BaseDirectory;
		}

		public string BoltsVdi2330LibraryPath => GetApplicationPath() + "Libraries\\bolts_library_Vdi2330.json";

		public bool ShowCheckDescription
		{
			get
			{
				return Properties.Settings.Default.ShowParameterDescription;
			}
			set
			{
				Properties.Settings.Default.ShowParameterDescription = value;
			}
		}

		/// <summary>
		/// Starts true, and nothing in this class changes it.
		/// </summary>
		public bool IsSli { get; private set; } = true;
		
		public string FloatingLicenseWebServiceUrl => "http://license-service.example/FLService.svc";
		public int FloatingLicenseLanDefaultPort => 22822;

		public bool UseAbbreviationForLoadType
		{
			get
			{
				return _preferenses.UseAbbreviationForLoadType;
			}
			set
			{
				_preferenses.UseAbbreviationForLoadType = value;
				_preferenses.SaveUseAbbreviationForLoadType();
			}
		}

		public string UnitDescription
		{
			get
			{
				return Properties.Settings.Default.UnitDescription;
			}
			set
			{
				Properties.Settings.Default.UnitDescription = value;
			}
		}

		public bool SetWhiteBackgroundInReport
		{
			get
			{
				return Properties.Settings.Default.ForceSetWhiteBackgrounInReport;
			}
			set
			{
				Properties.Settings.Default.ForceSetWhiteBackgrounInReport = value;
			}
		}

		#endregion
		

		public StressReadingMethod PlateStressMethod { get; set; }

		public StressReadingMethod SolidStressMethod { get; set; }

		public bool BetaFeaturesOn
		{
			get
			{
				return Properties.Settings.Default.BetaOn;
			}
			set
			{
				Properties.Settings.Default.BetaOn = value;
			}
		}

		/// <summary>
		/// Constant true; no stored setting backs it.
		/// </summary>
		public bool IncludeAutomaticCheckResults => true;

		public bool UseOrderedColors
		{
			get
			{
				return Properties.Settings.Default.UseOrderedColors;
			}
			set
			{
				Properties.Settings.Default.UseOrderedColors = value;
			}
		}

		public bool TurnOnReportOptimization
		{
			get
			{
				return Properties.Settings.Default.ReportOptimization;
			}
			set
			{
				Properties.Settings.Default.ReportOptimization = value;
			}
		}

		public bool TurnOnReportProgress
		{
			get
			{
				return Properties.Settings.Default.ReportProgress;
			}
			set
			{
				Properties.Settings.Default.ReportProgress = value;
			}
		}

		public bool DontShowJointsMessageInBeamMembersFinder { get; set; } = false;

		/// <summary>
		/// Defaults to 24.2.0.0. The version strings, the settings folder name and
		/// GetProductVersionFull all derive from it, and subclasses can override it.
		/// </summary>
		public virtual System.Version ProductVersion { get; } = new System.Version(24, 2, 0, 0);

		public bool ResultsMessageDisplayed = false;

		public DialogResult ResultMessageAction = DialogResult.No;

		#region IDaltedorGlobalSettings Members

		public virtual string LogoModelPath
		{
			get
			{
				return GetApplicationPath() + @"\logo.bmp";
			}
		}
		#endregion

		#region IApplicationSession Members

		public string LastScript { get; set; } = string.Empty;
		public string LastPackScript { get; set; } = string.Empty;

		/// <summary>
		/// Creating _preferenses here lets every forwarding property work before any Preferences
		/// assignment.
		/// </summary>
		public ApplicationSessionMain()
		{
			LicenseFloatingObtained = false;

			_preferenses = new Preferenses();			
		}

		/// <summary>
		/// Writes every value changed through the settings-backed properties; without this call
		/// those changes stay in memory.
		/// </summary>
		public void SaveSettings()
		{
			Properties.Settings.Default.Save();
		}

		public virtual Icon GetApplicationIcon()
		{
			if (DaltedorReportingLicense) return global::ApplicationLevel.Resources.Resources.daltedor_icon;
			else return global::ApplicationLevel.Resources.Resources.daltedor_icon;
		}

		/// <summary>
		/// Converts the icon's native handle to a WPF BitmapSource covering the icon's full width
		/// and height, so an override of GetApplicationIcon changes both forms.
		/// </summary>
		public ImageSource GetApplicationIconWpf()
		{
			var icon = GetApplicationIcon();

			return Imaging.CreateBitmapSourceFromHIcon(icon.Handle, new System.Windows.Int32Rect(0, 0, icon.Width, icon.Height), BitmapSizeOptions.FromEmptyOptions());
		}

		#endregion

		/// <summary>
		/// Major 6, minor 1 is the Windows 7 kernel version as reported by Environment.OSVersion.
		/// </summary>
		public bool Win7System()
		{
			return Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor == 1;
		}

		/// <summary>
		/// Displays delete confirmation dialog if "AskDelete" option is true
		/// <param name="text" type="string">Confirm message</param>
		/// </summary>
		public bool ConfirmDelete(string text)
		{
			// With AskDelete off, no dialog appears and the delete counts as confirmed.
			if (AskDelete)
			{
				return DaltedorMessenger.DisplayQuestionMessage(text, MessageBoxButtons.OKCancel) == DialogResult.OK;
			}
			else return true;
		}

		/// <summary>
		/// Displays delete confirmation dialog if "AskDelete" option is true
		/// <param name="text" type="string">Confirm message</param>
		/// </summary>
		public bool ConfirmationDialogYesNo(string text)
		{
			// Shares the AskDelete option with ConfirmDelete, so turning delete prompts off also
			// skips this yes/no question and returns true.
			if (AskDelete)
			{
				return DaltedorMessenger.DisplayQuestionMessage(text, MessageBoxButtons.YesNo) == DialogResult.Yes;
			}
			else return true;
		}

		/// <summary>
		/// Lives under the application directory, not the settings directory.
		/// </summary>
		public string GetVectorLibraryPath()
		{
			return GetApplicationPath() + @"Libraries\Vectors.xml";
		}

		/// <summary>
		/// FileMode.Create creates or truncates the file, and BinaryFormatter writes the list, so
		/// the file holds binary data despite its .xml extension. Failures such as denied access
		/// are logged and shown, not thrown.
		/// </summary>
		public void SaveOutputVectorSelections()
		{
			string path = GetVectorLibraryPath(); 

			try
			{
				using (Stream stream = File.Open(path, FileMode.Create))
				{
					BinaryFormatter bformatter = new BinaryFormatter();

					bformatter.Serialize(stream, UserOutputVectorsList);
				}
			}
			catch (Exception ex)
			{
				Logger.Log(ex);
				Msg.Errors(ex.Message, false);
			}
		}

		/// <summary>
		/// Leaves the current list untouched when the file is missing or empty; otherwise replaces
		/// it with the deserialized list. Any failure, including a type refused by the binder, is
		/// logged and shown, and the previous list stays.
		/// </summary>
		public void LoadOutputVectorSelections()
		{
			try
			{
				string path = GetVectorLibraryPath();

				if (!File.Exists(path)) return;

				using (Stream stream = File.Open(path, FileMode.Open))
				{
					BinaryFormatter bformatter = new BinaryFormatter();
					// The binder must be set before Deserialize so every type named in the stream
					// is checked.
					bformatter.Binder = new OutputVectorSelectionBinder();

					// A zero-length stream would make Deserialize throw, so it is skipped.
					if (stream.Length > 0)
						UserOutputVectorsList = (List<OutputVectorSelection>)bformatter.Deserialize(stream);
				}
			}
			catch (Exception ex)
			{
				Logger.Log(ex);
				Msg.Errors(ex.Message, false);
			}
		}

		/// <summary>
		/// Checks each type name in the stream against an allow list and rejects the rest by
		/// throwing SerializationException.
		/// </summary>
		private sealed class OutputVectorSelectionBinder : SerializationBinder
		{
			public override Type BindToType(string assemblyName, string typeName)
			{
				// Resolves by assembly-qualified name; a name that cannot be resolved gives null
				// and is rejected like a disallowed type.
				var type = Type.GetType($"{typeName}, {assemblyName}");

				if (type == null || !IsAllowed(type))
					throw new SerializationException($"Type '{typeName}' is not allowed");

				return type;
			}

			/// <summary>
			/// Example: List&lt;OutputVectorSelection&gt; passes, because List&lt;&gt; is the one
			/// allowed generic definition and its argument is declared in OutputVectorSelection's
			/// assembly. A Dictionary of strings fails at the generic check although its arguments
			/// would pass.
			/// </summary>
			private static bool IsAllowed(Type type)
			{
				// Arrays are judged by their element type, recursively for arrays of arrays.
				if (type.IsArray) return IsAllowed(type.GetElementType());

				if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime) || type == typeof(Guid))
					return true;

				if (type.IsGenericType)
				{
					// Generic arguments go through the same check, so List<List<int>> passes.
					if (type.GetGenericTypeDefinition() != typeof(List<>)) return false;

					return type.GetGenericArguments().All(IsAllowed);
				}

				// Any other type passes only if it is declared in the same assembly as
				// OutputVectorSelection.
				return type.Assembly == typeof(OutputVectorSelection).Assembly;
			}
		}
	}
}
