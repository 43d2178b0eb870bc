/*
 * Handler signature for events that pass a sender and PageAutoRedactedEventArgs.
 */
namespace RapidRedactSharedUI
{
    public delegate void PageAutoRedactedHandler(object sender, PageAutoRedactedEventArgs eventArgs);
}
