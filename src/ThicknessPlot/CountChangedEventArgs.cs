/*
 * Event argument types: one for a count change that carries no data, and one that exposes,
 * read-only, the ISubject passed in when it was updated.
 */
using System;

namespace ThicknessPlot
{
    public class CountChangedEventArgs : EventArgs
    {
        public CountChangedEventArgs()
        {
        }
    }

    internal class EntityUpdatedEventArgs : EventArgs
    {
        private readonly ISubject _item;

        public ISubject Item
        {
            get
            {
                return this._item;
            }
        }

        public EntityUpdatedEventArgs(ISubject item)
        {
            this._item = item;
        }
    }
}
