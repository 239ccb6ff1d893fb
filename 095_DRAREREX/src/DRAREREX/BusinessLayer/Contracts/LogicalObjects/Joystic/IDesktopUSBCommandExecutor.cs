/*
 * Commands a desktop USB device can trigger: selecting cameras and layouts by index or by step,
 * moving the calendar and time pickers, stepping through fragments and frames, switching video
 * mode and archive playback, zooming, changing playback speed, and raising an alert at a chosen
 * severity.
 */
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects.Joystic
{
    public interface IDesktopUSBCommandExecutor
    {
        void SelectCamera(int i);

        void SelectLayout(int i);

        void ChangeCalendarMonth(int countOfMonth);

        void IncreaseCalendarTimeValue();

        void DecreaseCalendarTimeValue();

        void SelectPreviuosTimePicker();

        void SelectNextTimePicker();

        void ShowCalendar();

        void SelectNextLayout();

        void SelectPreviousLayout();

        void MoveToNextFragment();

        void MoveToPreviousFragment();

        void MoveToNextFrame();

        void MoveToPreviousFrame();

        void ChangeVideoMode();

        void SetAlertResolution(AlertSeverity severity);

        void RiseAlert();

        void ZoomIn();

        void ZoomOut();

        void ChangeArchivePlayback();

        void DecreaseSpeed();

        void IncreaseSpeed();
    }
}
