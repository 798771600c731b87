/*
 * Tests of smaller session helpers. These are a user store backed by an XML file, the lock file
 * that claims a results folder for one session, the recent projects list of path and image pairs,
 * and the global id counter. The lock and recent project tests change the shared session, so they
 * put back its results folder, lock flag and list afterwards.
 */
using System;
using System.IO;
using System.Linq;
using DALTEDOR.ApplicationLevel;
using Xunit;

namespace DALTEDOR.Tests
{
    public class SessionHelpersTests
    {
        [Fact]
        public void UsersAreCreatedAndLoggedIn()
        {
            var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml");
            try
            {
                var users = new CUserManager(path);
                Assert.True(users.CreateNewUser("anna", "secret"));
                Assert.True(users.CreateNewUser("bob", "pw"));
                // A second user with a name that is already taken is refused.
                Assert.False(users.CreateNewUser("anna", "other"));

                // A new manager on the same path reads the saved users, which shows the store
                // persists.
                var again = new CUserManager(path);
                Assert.True(again.LogIn("anna", "secret"));
                Assert.True(again.LogIn("bob", "pw"));
                Assert.False(again.LogIn("anna", "wrong"));
                Assert.False(again.LogIn("carl", "secret"));
                Assert.Contains("User2", File.ReadAllText(path));
                // The file names entries by numbered elements and does not hold the plain password
                // text.
                Assert.DoesNotContain("secret", File.ReadAllText(path));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void ResultsAreLockedAndReleased()
        {
            var session = ApplicationSession.GetInstance();
            var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            session.ResultsFolder = folder;
            try
            {
                // Locking writes the lock file into the session's results folder, and the folder
                // stays writable for the session that holds the lock.
                Assert.True(ResultsSessionLocker.LockResults(false));
                Assert.True(ResultsSessionLocker.IsResultsLockedFileExist());
                Assert.True(ResultsSessionLocker.IsResultsAccesibleDeleteWrite());
                Assert.True(ResultsSessionLocker.UnLockResults(false));
                Assert.False(ResultsSessionLocker.IsResultsLockedFileExist());

                // A lock left by someone else is kept.
                File.WriteAllText(session.LockResultsFilePath, "someone-else" + Environment.NewLine + "1234");
                Assert.False(ResultsSessionLocker.LockResults(false));
                // A second attempt is refused as well; retrying does not take over the lock.
                Assert.False(ResultsSessionLocker.LockResults(false));
                Assert.False(ResultsSessionLocker.IsResultsAccesibleDeleteWrite());
                // This session holds no lock, so there is nothing of its own to release.
                Assert.True(ResultsSessionLocker.UnLockResults(false));
                Assert.True(ResultsSessionLocker.IsResultsLockedFileExist());
            }
            finally
            {
                // The flag is cleared directly so a failed assert cannot leave the session marked
                // as locked.
                session.IsResultsLocked = false;
                session.ResultsFolder = "";
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void RecentProjectsKeepPathAndImageTogether()
        {
            var recent = ApplicationSession.GetInstance().RecentProjects;
            // Each read returns the same list instance, so changes made through it last for the
            // whole session.
            Assert.Same(recent, ApplicationSession.GetInstance().RecentProjects);
            var saved = recent.ToList();
            try
            {
                recent.Clear();
                recent.Add(Tuple.Create("b.sdcv", "q"));
                recent.Add(Tuple.Create("c.sdcv", "p"));
                recent.Insert(0, Tuple.Create("a.sdcv", "p"));

                Assert.True(recent.Remove(Tuple.Create("c.sdcv", "p")));
                // Removal matches the path and the image together: the right path with the wrong
                // image is not removed.
                Assert.False(recent.Remove(Tuple.Create("b.sdcv", "p")));
                Assert.Equal(new[] { Tuple.Create("a.sdcv", "p"), Tuple.Create("b.sdcv", "q") }, recent.ToArray());
                // The lookup uses a new tuple, so matching is by value equality and not by
                // reference.
                Assert.Equal(1, recent.IndexOf(Tuple.Create("b.sdcv", "q")));
            }
            finally
            {
                recent.Clear();
                saved.ForEach(recent.Add);
            }
        }

        [Fact]
        public void GlobalIdsIncreaseAndFollowAPreferredId()
        {
            var first = GlobalIdGenerator.GetCurrentIdAndIncrement();
            Assert.Equal(first + 1, GlobalIdGenerator.CurrentId);
            // A preferred id above the current one is returned, and counting goes on from it: 10
            // gives 10, then 11.
            Assert.Equal(first + 10, GlobalIdGenerator.GetCurrentIdAndIncrement(first + 10));
            // A preferred id below the current one is ignored, and the current id is returned and
            // incremented.
            Assert.Equal(first + 11, GlobalIdGenerator.GetCurrentIdAndIncrement(3));
            Assert.Equal(first + 12, GlobalIdGenerator.CurrentId);
        }
    }
}
