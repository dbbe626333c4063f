/*
 * Popup contract: report open and hover state, and close on request or by force.
 */
namespace Popups
{
    internal interface IPopup
    {
        bool IsOpen { get; }

        bool IsMouseOver { get; }

        bool PropagateMouseEventsOnClose { get; }

        bool Close();

        void ForceClose();
    }
}
