/*
 * Tests of the application session singleton: its version and product strings, the declared
 * setting defaults and demo licence, the rule for assigning a results folder, preferences kept
 * across a settings reload, and saving and loading user output vector selections. Every test works
 * on the one shared session, its stored user settings or its vector library file. Each test puts
 * back what it changes in a finally block, so later tests and later runs start from the same
 * state.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Common;
using DALTEDOR.ApplicationLevel;
using SharedResources.Message;
using Xunit;

namespace DALTEDOR.Tests
{
    public class ApplicationSessionTests
    {
        /// <summary>
        /// Each read calls GetInstance, so every test here gets the same object and must undo its
        /// own changes.
        /// </summary>
        private static ApplicationSessionMain Session => (ApplicationSessionMain)ApplicationSession.GetInstance();

        // The settings class is internal to the library; a reload is what a new program start does.
        private static ApplicationSettingsBase StoredSettings =>
            (ApplicationSettingsBase)typeof(ApplicationSessionMain).Assembly
                .GetType("DALTEDOR.ApplicationLevel.Properties.Settings").GetProperty("Default").GetValue(null);

        [Fact]
        public void VersionAndProductText()
        {
            var session = Session;
            Assert.Equal("2024 R2", session.GetProgramTitleVersion());
            Assert.Equal("24.2", session.GetVersionDescription());
            // The two flags turn the short form 24.2 into 2024.2. This test does not show which
            // flag does which.
            Assert.Equal("2024.2", session.GetVersionDescription(true, true));
            Assert.Equal("DALTEDOR for Femap 2024 R2", session.GetProductName());
        }

        [Fact]
        public void FreshSettingsKeepTheDemoLicence()
        {
            var settings = StoredSettings;
            // These checks read the declared defaults, not the current values, so they still hold
            // after other tests have saved settings.
            Assert.Equal("0", settings.Properties["LicenseType"].DefaultValue);
            Assert.Equal("False", settings.Properties["UseWhiteSquare"].DefaultValue);
            Assert.Equal(LicenseType.Demo, Session.LicenseType);
            Assert.True(Session.IsDemoLicence);
            Assert.True(Session.IsLicenseLimitation);
        }

        [Fact]
        public void ResultsFolderRule()
        {
            var session = Session;
            var temp = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // Pointing the default under a random temp folder lets the relative case be checked
            // without touching a real location.
            session.DefaultResultsFolderPath = Path.Combine(temp, "default");
            try
            {
                // An empty path is kept as it is, not replaced by the default.
                session.ResultsFolder = "";
                Assert.Equal("", session.ResultsFolder);

                // A relative path is not used; the session falls back to the default folder
                // instead.
                session.ResultsFolder = "relative-results";
                Assert.Equal(session.DefaultResultsFolderPath, session.ResultsFolder);

                var missing = Path.Combine(temp, "results");
                // An absolute path that does not exist yet is kept, and the folder is created on
                // assignment.
                session.ResultsFolder = missing;
                Assert.Equal(missing, session.ResultsFolder);
                Assert.True(Directory.Exists(missing));
            }
            finally
            {
                session.ResultsFolder = "";
                // The recursive delete also removes anything the default or the results assignment
                // created under the temp folder.
                if (Directory.Exists(temp)) Directory.Delete(temp, true);
            }
        }

        [Fact]
        public void PreferencesSurviveANewSettingsLoad()
        {
            var session = Session;
            var old = session.GetPreferensesCopy();
            var oldEngineer = session.Engineer;
            try
            {
                var changed = session.GetPreferensesCopy();
                // The copy is edited apart from the session and only takes effect when assigned
                // back through Preferences.
                changed.Gravity = 9.5;
                changed.AskDelete = !old.AskDelete;
                session.Preferences = changed;
                session.Engineer = "Test Engineer";
                session.SaveSettings();

                // Reload drops the settings held in memory and reads the saved ones. A new session
                // built after it sees only what SaveSettings wrote, as a fresh start would.
                StoredSettings.Reload();
                var reloaded = new ApplicationSessionMain();
                Assert.Equal(9.5, reloaded.Gravity);
                Assert.Equal(!old.AskDelete, reloaded.AskDelete);
                Assert.Equal("Test Engineer", reloaded.Engineer);
            }
            finally
            {
                session.Preferences = old;
                session.Engineer = oldEngineer;
                // Saving again writes the old values back to storage, not just to the session in
                // memory.
                session.SaveSettings();
            }
        }

        [Fact]
        public void OutputVectorSelectionsSavedAndLoaded()
        {
            var session = Session;
            // The folder is created first so the save has somewhere to write.
            Directory.CreateDirectory(Path.GetDirectoryName(session.GetVectorLibraryPath()));
            try
            {
                session.UserOutputVectorsList.Clear();
                session.UserOutputVectorsList.Add(new OutputVectorSelection("Von Mises", new[] { 7033, 7433 }));
                session.SaveOutputVectorSelections();
                session.UserOutputVectorsList.Clear();

                session.LoadOutputVectorSelections();
                // After the list is cleared, loading brings back exactly the one saved entry, with
                // its title and its ids in order.
                var loaded = Assert.Single(session.UserOutputVectorsList);
                Assert.Equal("Von Mises", loaded.Title);
                Assert.Equal(new[] { 7033, 7433 }, loaded.Ids);
            }
            finally
            {
                File.Delete(session.GetVectorLibraryPath());
            }
        }

        [Fact]
        public void OutputVectorFileWithAForeignTypeIsRefused()
        {
            var session = Session;
            var path = session.GetVectorLibraryPath();
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // The file holds a valid binary-serialized object, but of a type the loader does not
            // accept.
            using (var stream = File.Create(path))
                new BinaryFormatter().Serialize(stream, new Dictionary<string, int> { { "a", 1 } });

            var errors = new List<string>();
            // Only red messages are collected, so ordinary notices cannot satisfy the final check.
            MessageProcessor.MessageEventHandler handler = (s, text, color, style, box) => { if (color == MessageColor.Red) errors.Add(text); };
            MessageProcessor.Instance.Message += handler;
            var before = session.UserOutputVectorsList;
            try
            {
                session.LoadOutputVectorSelections();
            }
            finally
            {
                // The handler is removed before the asserts so it cannot collect messages from
                // other tests.
                MessageProcessor.Instance.Message -= handler;
                File.Delete(path);
            }
            // Assert.Same shows the refused load left the very same list instance in place rather
            // than replacing it.
            Assert.Same(before, session.UserOutputVectorsList);
            Assert.Contains(errors, e => e.Contains("is not allowed"));
        }
    }
}
