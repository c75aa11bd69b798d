/*
 * Static hub that forwards UI click and popup notifications to any subscribers; with no
 * subscribers, a notification is simply dropped.
 */
using System;

public static class UiEventDispatcher
{
    public static event Action<ClickInfo> OnClick;
    public static event Action<PopupInfo> OnPopup;

    public static void NotifyButtonClick(ClickInfo clickInfo)
    {
        OnClick?.Invoke(clickInfo);
    }

    public static void NotifyPopupOpen(PopupInfo popupInfo)
    {
        OnPopup?.Invoke(popupInfo);
    }
}
