using System;
using System.Collections.Generic;
using System.ComponentModel;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using NUnit.Framework;

namespace UI.Utility.Tests
{
    /// <summary>
    /// An object edited in a configuration tab's property grid: its status follows its properties,
    /// the validators it is extended with run on each change, and showing the object again keeps
    /// the pending edits.
    /// </summary>
    [TestFixture]
    public class ObjectDescriptorTests
    {
        private class NamedObjectDescriptor : BaseObjectDescriptor
        {
            public NamedObjectDescriptor(string name)
                : base(false, name)
            {
                InitializePropertyDescriptors();
            }

            protected override IList<PropertyDescriptor> GetObjectPropertiesCollection()
            {
                return new List<PropertyDescriptor>
                {
                    ValuePropertyDescriptor.Create("Name", (string)WrappedObject, new Attribute[] { new MaximumStringLengthAttribute(5) })
                };
            }
        }

        [Test]
        public void EditsMarkTheObjectChangedOrInvalidAndSurviveAnUpdate()
        {
            var descriptor = new NamedObjectDescriptor("cam");
            descriptor.Extend(new MaximumStringLengthValidator());
            var changes = 0;
            descriptor.ObjectPropertyChanged += (sender, e) => changes++;
            var name = (PropertyDescriptorWrapper)descriptor.GetProperties()["Name"];
            Assert.AreEqual(EditingStatus.Unchanged, descriptor.EditingStatus);

            name.SetValue(descriptor, "camera-12");

            Assert.AreEqual("camer", name.GetValue(descriptor));
            Assert.AreEqual(EditingStatus.Changed, descriptor.EditingStatus);
            Assert.That(changes, Is.GreaterThan(0));

            name.SetError("taken", "camer");
            Assert.AreEqual(EditingStatus.Invalid, descriptor.EditingStatus);
            name.ResetError();
            Assert.AreEqual(EditingStatus.Changed, descriptor.EditingStatus);

            descriptor.Update("cam");
            Assert.AreEqual(EditingStatus.Changed, descriptor.EditingStatus);
            Assert.AreEqual(EditingStatus.Changed, ((PropertyDescriptorWrapper)descriptor.GetProperties()["Name"]).EditingStatus);
        }
    }
}
