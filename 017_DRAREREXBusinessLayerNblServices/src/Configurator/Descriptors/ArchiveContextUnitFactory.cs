/*
 * Builds a new archive context unit of this factory's unit type from the caller's archive, camera
 * and recording arguments. It walks the property list inherited from BaseUnitFactory and adds one
 * freshly built property for each id it recognizes, so the output keeps the order of that list.
 * Ids it does not recognize are dropped, and an argument whose id is absent from the list never
 * reaches the result.
 */
using Norvivio.Bl.Config;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    public class ArchiveContextUnitFactory : BaseUnitFactory, IArchiveContextUnitFactory
    {
        public ArchiveContextUnitFactory(IConfigUnit configUnit) : base(configUnit)
        {
        }

        /// <summary>
        /// The parameters only supply values. Which properties appear, and in what order, depends
        /// on Properties. For example, if Properties holds only ArchiveRef and CameraRef, then
        /// prerecordMs, dayDepth and the other values are ignored.
        /// </summary>
        public Unit Create(string archive, string streaming, string cameraRef, bool constantRecording = false,
            int prerecordMs = 0, int dayDepth = 0, double specificFps = 0, bool bindDetectorStoryboards = false)
        {
	        var resultUnit = new Unit { Type = Type };
	        foreach (var property in Properties)
	        {
		        var id = (PropertyName)property.Id;
		        if (id == PropertyName.CameraRef)
		        {
			        // The streaming id goes in as a child of the camera reference rather than as a
			        // top-level property. Readers of this unit have to look for StreamingId under
			        // CameraRef.
			        var cameraProperty = new Property {Id = PropertyName.CameraRef, Value = cameraRef};
			        var cameraStreamingProperty = new Property {Id = PropertyName.StreamingId, Value = streaming};
			        cameraProperty.Properties.Add(cameraStreamingProperty);
			        resultUnit.Properties.Add(cameraProperty);
		        }
		        else if (id == PropertyName.ArchiveRef)
		        {
			        resultUnit.Properties.Add(new Property
			        {
				        Id = PropertyName.ArchiveRef, Value = archive
			        });
		        }
		        else if (id == PropertyName.ConstantRecording)
		        {
			        resultUnit.Properties.Add(new Property
			        {
				        Id = PropertyName.ConstantRecording, Value = constantRecording
			        });
		        }
		        else if (id == PropertyName.BufferingTime)
		        {
			        resultUnit.Properties.Add(new Property
			        {
				        Id = PropertyName.BufferingTime, Value = prerecordMs
			        });
		        }
		        else if (id == PropertyName.DayDepth)
		        {
			        resultUnit.Properties.Add(new Property
			        {
				        Id = PropertyName.DayDepth, Value = dayDepth
			        });
		        }
		        else if (id == PropertyName.SpecificFps)
		        {
			        resultUnit.Properties.Add(new Property
			        {
				        Id = PropertyName.SpecificFps, Value = specificFps
			        });
		        }
		        else if (id == PropertyName.BindDetectorStoryboards)
		        {
			        resultUnit.Properties.Add(new Property
			        {
				        Id = PropertyName.BindDetectorStoryboards, Value = bindDetectorStoryboards
			        });
		        }
	        }

	        return resultUnit;
        }
    }
}
