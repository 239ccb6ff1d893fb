using System.Collections.Generic;
using System.Drawing;
using DRAREREX.BusinessLayer.Utility;
using NUnit.Framework;

namespace BusinessLayer.Utility.Tests
{
    /// <summary>
    /// A camera's privacy masks as the mask editor works on them: on a copy, compared with the original to tell
    /// whether anything changed.
    /// </summary>
    public class NblPrivacyMaskSettingsTests
    {
        private static NblPrivacyMaskSettings settings()
        {
            var result = new NblPrivacyMaskSettings("Camera1");
            result.Masks["mask1"] = new List<PointF> { new PointF(0.1f, 0.1f), new PointF(0.5f, 0.1f), new PointF(0.3f, 0.4f) };
            return result;
        }

        [Test]
        public void EditingACloneLeavesTheOriginalAndEqualMasksCompareEqual()
        {
            var original = settings();
            Assert.That(settings(), Is.EqualTo(original));

            var clone = (NblPrivacyMaskSettings)original.Clone();
            Assert.That(clone, Is.EqualTo(original));
            clone.Masks["mask1"][0] = new PointF(0.2f, 0.2f);
            clone.Masks["mask2"] = new List<PointF> { new PointF(0.6f, 0.6f), new PointF(0.9f, 0.6f), new PointF(0.8f, 0.9f) };

            Assert.That(original.Masks.Keys, Is.EqualTo(new[] { "mask1" }));
            Assert.That(original.Masks["mask1"][0], Is.EqualTo(new PointF(0.1f, 0.1f)));
            Assert.That(clone, Is.Not.EqualTo(original));
        }
    }
}
