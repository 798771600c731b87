/*
 * Event arguments that expose, read-only, the subject passed to the constructor when it was added.
 */
using System;

namespace ThicknessPlot
{
    public class SubjectAddedEventArgs : EventArgs
    {
        private readonly ISubject _item;

        public ISubject Item
        {
            get
            {
                return this._item;
            }
        }

        public SubjectAddedEventArgs(ISubject item)
        {
            this._item = item;
        }
    }
}
