/*
 * Checks how result categories map to result groups and where each group sorts. Also checks that a
 * mail message saved to a file comes out as an unsent draft holding its headers and body.
 */
using System.IO;
using System.Net.Mail;
using Common;
using DALTEDOR.Model;
using ModelInterface;
using Xunit;

namespace DALTEDOR.Tests
{
    public class ResultNamesAndMailTests
    {
        [Fact]
        public void CategoriesFallIntoTheirResultGroups()
        {
            Assert.Equal(ResultGroup.Stress, ResultCategoryConverter.GetResultGroup(CategoryResultType.VonNStresses));
            Assert.Equal(ResultGroup.Strain, ResultCategoryConverter.GetResultGroup(CategoryResultType.Strain));
            Assert.Equal(ResultGroup.FailureCriteria, ResultCategoryConverter.GetResultGroup(CategoryResultType.SigmaAll));
            Assert.Equal(ResultGroup.StressLinearized, ResultCategoryConverter.GetResultGroup(CategoryResultType.LinStressMembrane));
            Assert.Equal(ResultGroup.StressLinearized, ResultCategoryConverter.GetResultGroup(CategoryResultType.LinearizedStress));
            // Displacement belongs to no group, so it falls into Unknown.
            Assert.Equal(ResultGroup.Unknown, ResultCategoryConverter.GetResultGroup(CategoryResultType.Displacement));
        }

        [Fact]
        public void GroupsSortByTheirPlaceAndUnlistedOnesFirst()
        {
            Assert.Equal(0, ResultCategoryConverter.GetSortedGroupIndex(ResultGroup.Strain));
            Assert.Equal(5, ResultCategoryConverter.GetSortedGroupIndex(ResultGroup.Stress));
            // A group absent from the sorted list gets -1, which places it before Strain at 0.
            Assert.Equal(-1, ResultCategoryConverter.GetSortedGroupIndex(ResultGroup.Forces));
        }

        [Fact]
        public void MailDraftIsSavedAsUnsentEml()
        {
            var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".eml");
            var message = new MailMessage("from@mailer.example", "to@mailer.example", "Model report", "Mass 12.5 t");
            message.Save(path);
            // The file is read and deleted before the asserts, so a failed assert leaves no file
            // behind.
            var text = File.ReadAllText(path);
            File.Delete(path);
            // X-Unsent: 1 must be the very first header, the mark mail clients read to open the
            // file as a draft.
            Assert.StartsWith("X-Unsent: 1", text);
            Assert.Contains("Subject: Model report", text);
            Assert.Contains("To: to@mailer.example", text);
            Assert.Contains("Mass 12.5 t", text);
        }
    }
}
