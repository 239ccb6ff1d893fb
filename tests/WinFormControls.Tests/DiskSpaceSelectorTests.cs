using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.WinFormControls.ArchiveCreationWizardView.DiskSpaceSelector;
using Moq;
using NUnit.Framework;

namespace WinFormControls.Tests
{
    /// <summary>
    /// A disk on the archive creation wizard's page: with less than one gigabyte free it can't hold an archive and is
    /// taken out of the archive; with more it keeps the user's choice.
    /// </summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class DiskSpaceSelectorTests
    {
        private const long GB = 1073741824;

        [TestCase(GB / 2, false)]
        [TestCase(10 * GB, true)]
        public void ADiskWithLessThanOneGigabyteFreeIsTakenOutOfTheArchive(long freeSpace, bool selected)
        {
            var disk = new Mock<IDiskInformation>();
            disk.SetupProperty(d => d.SelectedForArchiveCreation, true);
            disk.SetupGet(d => d.Name).Returns("D:");
            disk.SetupGet(d => d.TotalSpace).Returns(100 * GB);
            disk.SetupGet(d => d.FreeSpace).Returns(freeSpace);
            disk.SetupGet(d => d.UsedSpace).Returns(100 * GB - freeSpace);

            using (new DiskSpaceSelector(disk.Object))
                Assert.That(disk.Object.SelectedForArchiveCreation, Is.EqualTo(selected));
        }

        [Test]
        public void ThePercentOfDiskFieldShowsTheArchiveSizeTheSliderShows()
        {
            var disk = new Mock<IDiskInformation>();
            disk.SetupGet(d => d.Name).Returns("D:");
            disk.SetupGet(d => d.TotalSpace).Returns(100 * GB);
            disk.SetupGet(d => d.FreeSpace).Returns(60 * GB);
            disk.SetupProperty(d => d.ArchiveSizeInBytes, 30 * GB);

            using (var selector = new DiskSpaceSelector(disk.Object))
                Assert.That(((NumericUpDown)selector.Controls.Find("_spaceSelectorUpDown", true)[0]).Value, Is.EqualTo(selector.PercentOfArchiveSpace).And.EqualTo(30));
        }
    }
}
