/*
 * Delegate type for handlers that take a sender and ComponentCollectionChangedEventArgs of T.
 */
using System;

namespace DRAREREX.BusinessLayer.Contracts
{
    public delegate void ComponentCollectionChangedEventHandler<T>(Object sender, ComponentCollectionChangedEventArgs<T> e);
}
