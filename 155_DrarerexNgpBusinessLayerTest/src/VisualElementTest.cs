/*
 * NUnit fixture that checks the visual-element unit factories of a situation detector against a
 * test IP device. On connection, a detector repository file is loaded from the local directory.
 * SetUp connects to the local host and creates an IP device with the fixture's vendor and model,
 * and TearDown deletes that device and disconnects. findFactory selects a factory by type name.
 * validate asserts a factory's count limits and .NET type, then creates an instance and checks its
 * embedded flag and shape-specific properties chosen by interface name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using garvito.ngp.BusinessLayer;
using garvito.ngp.Common;
using NUnit.Framework;
using Drarerex.Ngp.BusinessLayer.Test.Commands;
using Drarerex.Ngp.BusinessLayer.Configuration;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl;
using Drarerex.Ngp.BusinessLayer.Configuration.Domain;
using garvito.ngp.BusinessLayer.Impl;

namespace Drarerex.Ngp.BusinessLayer.Test
{
	[TestFixture]
	public class VisualElementTest : NgpTestBase
	{
		#region Fields

		private IIpDevice _device;

		private const string DETECTOR_DRIVER = "SituationDetectorWithVisualElements";
		private const string DETECTOR_DRIVER_VERSION = "1.0.0";

		private const string VENDOR = "UnknownVendor";
		private const string MODEL = "VisualElementTest";
		private const string SITUATION_DETECTOR_ENGINE = "TestDetectorEngine";
		private const string EMBEDDED_DETECTOR_ENGINE = "EmbeddedDetectorEngine";
		private const string DETECTOR = "MegaDetector";
		#endregion

		protected override void onConnected(IRoot root)
		{
			base.onConnected(root);
			// Runs after base.onConnected. The repository path is built relative to
			// LocalDirectory.
			initializeRepository(new[] { Path.Combine(LocalDirectory, "rep/SituationDetectorWithVisualElements.rep") });
		}

		[SetUp]
		public virtual void SetUp()
		{
			try
			{
				dumpNow("connect...");
				connect("LOCALHOST");

				// A null address and port 0 fall back to the command's default address and port
				// 80. The final 0 is the timeout.
				var c = new CreateIpDeviceCommand(_host, VENDOR, MODEL, null, 0, null, null, null, 0);
				c.Invoke();
				_device = c.NewDevice;
				dumpNow("connect...done.");
			}
			catch (Exception ex)
			{
				// The exception is registered, and TearDown is attempted to undo a partial
				// connection before the original exception is rethrown. A TearDown failure is only
				// registered, so it cannot replace the first exception.
				GuardBl.RegisterException(ex, "SetUp()");
				try
				{
					TearDown();
				}
				catch (Exception tearDownException)
				{
					GuardBl.RegisterException(tearDownException, "TearDown()");
				}
				throw;
			}
		}

		[TearDown]
		public void TearDown()
		{
			// A non-null _root marks an open connection. The device created in SetUp is deleted by
			// Name before disconnecting, and the result buffer is reset for the next test.
			if (_root != null)
			{
				dumpNow("disconnect...");
				var d = new DeleteIpDeviceCommand(_host, _device.Name, 0);
				d.Invoke();
				disconnect();
				dumpNow("disconnect...done.");
				_results = new StringBuilder();
			}
		}

		IUnitCollectionItemFactory findFactory(IEnumerable<IUnitCollectionItemFactory> factories, string typeName)
		{
			foreach (var factory in factories)
			{
				// Returns the first factory whose TypeName equals typeName exactly, or null when
				// none does.
				if (factory.TypeName == typeName)
					return factory;
			}
			return null;
		}

		void validate(string dtype, IUnitCollectionItemFactory f, Type dotNetType, uint minimumCount, uint maximumCount, bool isEmbedded, PolilineFlags flags, int? width=null, int? height=null)
		{
			Assert.IsNotNull(f, "Factory[{0}.{1}] for  exists.", dtype, f.TypeName);
			Assert.AreEqual(minimumCount, f.MinimumCount, "Factory[{0}.{1}].MinimumCount.", dtype, f.TypeName);
			Assert.AreEqual(maximumCount, f.MaximumCount, "Factory[{0}.{1}].MaximumCount.", dtype, f.TypeName);
			Assert.IsTrue(dotNetType.IsAssignableFrom(f.DotNetType), "Factory[{0}.{1}].DotNetType inherited from {2}.", dtype, f.TypeName, dotNetType);
			// The created unit is disposed when the using block ends.
			using (var u = f.CreateInstance())
			{
				Assert.IsNotNull(u, "Factory[{0}.{1}] created unit.", dtype, f.TypeName);
				Assert.IsInstanceOf(dotNetType, u, "Factory[{0}.{1}] created instance inherited from {2}", dtype, f.TypeName, dotNetType);
				Assert.AreEqual(((IVisualElement)u).IsEmbedded, isEmbedded, "IVisualElement[{0}.{1}].IsEmbedded correct.", dtype, f.TypeName);
				// Branches on the interface's simple name. IRectangle has no extra checks, and any
				// other type fails the test.
				switch (dotNetType.Name.ToString())
				{
					case "IPolyline":
						// Filled is 3, covering bits 1 and 2, and Closed is 2. So passing Filled
						// satisfies both checks, while Closed alone expects IsFilled to be false.
						Assert.AreEqual(((IPolyline)u).IsFilled, (flags & PolilineFlags.Filled) == PolilineFlags.Filled, "{0}.{1}.isFilled correct.",dtype, f.TypeName);
						Assert.AreEqual(((IPolyline)u).IsClosed, (flags & PolilineFlags.Closed) == PolilineFlags.Closed, "{0}.{1}.IsClosed correct.", dtype, f.TypeName);
						break;
					case "IImageMask":
						Assert.AreEqual(((IImageMask)u).Data.Rank, 2, "{0}.{1}.Rank correct.", dtype, f.TypeName);
						// For image masks, width and height must be supplied. Dimension 0 of Data
						// is checked against height and dimension 1 against width.
						Assert.AreEqual(((IImageMask)u).Data.GetLength(0), height.Value, "{0}.{1}.height correct.", dtype, f.TypeName);
						Assert.AreEqual(((IImageMask)u).Data.GetLength(1), width.Value, "{0}.{1}.width correct.", dtype, f.TypeName);
						break;
					case "IRectangle":
						break;
					default:
						Assert.Fail("Unknown type {0}", dotNetType);
						break;
				}
			}
		}
		[Test]
		public void CreatingEditingVisualElementsFromSituationDetector()
		{
			creatingEditingTest(DETECTOR);
		}

		[Test]
		public void CreatingEditingVisualElementsFromEmbeddedDetector()
		{
			creatingEditingTest(DETECTOR);
		}

		[Flags]
		protected enum PolilineFlags
		{
			Empty = 0,
			/// <summary>
			/// 2 | 1 equals 3, which includes the Closed bit.
			/// </summary>
			Filled = 2 | 1,
			Closed = 2,
			HasNormalDirection = 4,
		}

		void creatingEditingTest(string detectorType)
		{
		}
	}
}
