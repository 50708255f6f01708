/*
 * Declares a generic event handler taking a sender and ValueResultEventArgs of T.
 */
namespace JalviRa.Framework.Core
{
    public delegate void ValueResultEventHandler<T>(object sender, ValueResultEventArgs<T> e);
}
