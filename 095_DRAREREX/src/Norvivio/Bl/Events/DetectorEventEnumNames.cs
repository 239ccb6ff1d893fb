using pbr = global::Google.Protobuf.Reflection;

namespace Norvivio.Bl.Events
{
  // DetectorEvent's AlertState as the descriptor has it (Events.g.cs leaves it to this file), with the
  // names the event-board filters use.
  public sealed partial class DetectorEvent
  {
    public static partial class Types
    {
      public enum AlertState {
        [pbr::OriginalName("HAPPENED")] Happened = 0,
        [pbr::OriginalName("BEGAN")] Began = 1,
        [pbr::OriginalName("ENDED")] Ended = 2,
        [pbr::OriginalName("SPECIFIED")] Specified = 3,
        // The detector filters' names (119 DetectorSystemEventFilter): a signal began or ended, a user-specified event
        [pbr::OriginalName("BEGAN", PreferredAlias = false)] SignalOn = 1,
        [pbr::OriginalName("ENDED", PreferredAlias = false)] SignalOff = 2,
        [pbr::OriginalName("SPECIFIED", PreferredAlias = false)] UserDetectorEvent = 3,
        // older contract's names, for their callers (119 DetectorSystemEventFilter.cs, RealtimeRecognizerEventFilter.cs)
        [pbr::OriginalName("IGNORED_SIGNAL_ON")] IgnoredSignalOn = 4,
        [pbr::OriginalName("UNDEFINED")] Undefined = 5,
        [pbr::OriginalName("ONE")] One = 6,
        // The map's sensor controller's name (101 SensorController) for a signal that began
        [pbr::OriginalName("BEGAN", PreferredAlias = false)] On = 1,
        // The event board's name (119 EventBoardController) for a signal that ended
        [pbr::OriginalName("ENDED", PreferredAlias = false)] Stop = 2,
        // The side toolbar's names (119 SideToolbarManager): a one-phase event happened, and, older contract's
        // name, for its caller: a face detector's recognition succeeded
        [pbr::OriginalName("HAPPENED", PreferredAlias = false)] Occasional = 0,
        [pbr::OriginalName("SUCCEEDED")] Succeeded = 7,
        // The devices tab's sensor controller's names (111 SensorController): its alarm began; a one-phase event,
        // the contract's default state, says nothing of the sensor's state and is passed over
        [pbr::OriginalName("BEGAN", PreferredAlias = false)] Alert = 1,
        [pbr::OriginalName("HAPPENED", PreferredAlias = false)] Unspecified = 0,
        // older contract's name, for its callers (111 RulesContainerOwner: the state an automatic rule's condition
        // waits for on events other than spikes)
        [pbr::OriginalName("FAILED")] Failed = 8,
      }
    }
  }
}

namespace Norvivio.Bl.Events
{
  // The face recognition result's EGender as the descriptor has it (Events.g.cs leaves it to this file), with the
  // names the alert thumbnail uses (034 AlertThumbnail).
  public sealed partial class DetectorEvent
  {
    public static partial class Types
    {
      public sealed partial class FaceRecognitionResult
      {
        public static partial class Types
        {
          public enum EGender {
            [pbr::OriginalName("UNKNOWN")] Unknown = 0,
            [pbr::OriginalName("FEMALE")] Female = 1,
            [pbr::OriginalName("MALE")] Male = 2,
            [pbr::OriginalName("FEMALE", PreferredAlias = false)] FemaleGender = 1,
            [pbr::OriginalName("MALE", PreferredAlias = false)] MaleGender = 2,
          }
        }
      }
    }
  }

  // AutoRecognitionResult's EVehicleClass as the descriptor has it (Events.g.cs leaves it to this file), with the
  // names the video frame's metadata drawers use.
  public sealed partial class DetectorEvent
  {
    public static partial class Types
    {
      public sealed partial class AutoRecognitionResult
      {
        public static partial class Types
        {
          public enum EVehicleClass {
            [pbr::OriginalName("VehicleClassUnknown")] VehicleClassUnknown = 0,
            [pbr::OriginalName("Car")] Car = 1,
            [pbr::OriginalName("Truck")] Truck = 2,
            [pbr::OriginalName("Bus")] Bus = 3,
            [pbr::OriginalName("Motorcycle")] Motorcycle = 4,
            [pbr::OriginalName("LightCommercialVehicle")] LightCommercialVehicle = 5,
            [pbr::OriginalName("Trolleybus")] Trolleybus = 6,
            [pbr::OriginalName("Tram")] Tram = 7,
            [pbr::OriginalName("VanVehicle")] VanVehicle = 8,
            [pbr::OriginalName("MiniVanVehicle")] MiniVanVehicle = 9,
            [pbr::OriginalName("SUV")] Suv = 10,
            [pbr::OriginalName("Pickup")] Pickup = 11,
            [pbr::OriginalName("Average")] Average = 12,
            [pbr::OriginalName("LargeVehicle")] LargeVehicle = 13,
            [pbr::OriginalName("MegaLarge")] MegaLarge = 14,
            [pbr::OriginalName("SpecialTransport")] SpecialTransport = 15,
            [pbr::OriginalName("DumpTruck")] DumpTruck = 16,
            [pbr::OriginalName("Sedan")] Sedan = 17,
            // The metadata drawer's names (003 DetectorMetadataDrawer)
            [pbr::OriginalName("Car", PreferredAlias = false)] PASSENGER_VEHICLE = 1,
            [pbr::OriginalName("Motorcycle", PreferredAlias = false)] MOTORCYCLE = 4,
            // older contract's name, for its callers (003 DetectorObjectDrawer)
            [pbr::OriginalName("KickScooter")] KickScooter = 18,
          }
        }
      }
    }
  }
}
