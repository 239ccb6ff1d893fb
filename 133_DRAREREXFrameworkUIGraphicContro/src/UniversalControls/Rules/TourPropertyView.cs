/*
 * Rule pickers for PTZ tours and telemetry priority: a component picker for the tour, a fixed
 * five-level priority combo and a start/stop command combo. Each combo loads its items in the
 * constructor and then shows the current value through FillControls.
 */
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    public class TourPropertyView : ComponentPropertyView
    {
        public TourPropertyView()
        {
            Caption = StringResources.AutomaticRule_PtzTour_TourNameFieldName;
        }
    }

    /// <summary>
    /// Priorities are numeric, and a smaller number carries a higher label, stepping by 100: 500 is
    /// lowest and 100 is highest.
    /// </summary>
    [Caption("Time")]
    class PriorityPropertyView : ComboPropertyView<int>
    {
        public PriorityPropertyView()
        {
            Caption = StringResources.HotKeyCommandGroup_AlertResolution;
            SetItems(new[]
            {
                new ItemDescription
                {
                    Data = 500,
                    Text = StringResources.TelemetryPriority_Lowest
                },
                new ItemDescription
                {
                    Data = 400,
                    Text = StringResources.TelemetryPriority_Low
                },
                new ItemDescription
                {
                    Data = 300,
                    Text = StringResources.TelemetryPriority_Normal
                },
                new ItemDescription
                {
                    Data = 200,
                    Text = StringResources.TelemetryPriority_High
                },
                new ItemDescription
                {
                    Data = 100,
                    Text = StringResources.TelemetryPriority_Highest
                }
            });
            FillControls();
        }
    }

    /// <summary>
    /// Offers two tour commands, start and stop, labelled from resources; the selected enum value
    /// becomes the view's Value.
    /// </summary>
    class TourCommandPropertyView : ComboPropertyView<Norvivio.Bl.Logic.GotoPTZTourAction.Types.TourCommand>
    {
        public TourCommandPropertyView()
        {
            Caption = StringResources.AutomaticRule_PtzTour_CommandFieldName;
            SetItems(new[]
            {
                new ItemDescription
                {
                    Data = Norvivio.Bl.Logic.GotoPTZTourAction.Types.TourCommand.TcStart,
                    Text = StringResources.AutomaticRule_PtzTour_Start
                },
                new ItemDescription
                {
                    Data = Norvivio.Bl.Logic.GotoPTZTourAction.Types.TourCommand.TcStop,
                    Text = StringResources.AutomaticRule_PtzTour_Stop
                }
            });
            FillControls();
        }
    }
}
