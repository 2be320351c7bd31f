using Prism.Events;

namespace OmenFeedback.Events
{
    /// <summary>
    /// Asks for a screen change: "navToSuccess", "navToError", or "navToClose", which the host handles.
    /// </summary>
    public class NavEvent : PubSubEvent<string>
    {
    }

    /// <summary>
    /// Published by the form view when the comment changes; the payload tells whether there is text.
    /// </summary>
    public class CommentChanged : PubSubEvent<bool>
    {
    }

    /// <summary>
    /// Published when Send is pressed without an internet connection.
    /// </summary>
    public class SendNoNetwork : PubSubEvent
    {
    }

    /// <summary>
    /// Published when Send is pressed, before the view model reads the comment from its view.
    /// </summary>
    public class SendButtomHit : PubSubEvent
    {
    }

    /// <summary>
    /// Asks the form view to give keyboard focus to its feedback type box.
    /// </summary>
    public class SetFeedbackFormControlFocus : PubSubEvent
    {
    }
}
