/*
 * Carries the list of deleted ids; Ids and Indexes both return the same list the constructor
 * received.
 */
using System;
using System.Collections.Generic;

namespace ThicknessPlot
{
    public class RangeDeletedEventArgs : EventArgs
    {
        private readonly List<int>  _ids;

        public List<int> Ids => this._ids;
        public List<int> Indexes => this._ids;

        public RangeDeletedEventArgs(List<int> ids)
        {
            this._ids = ids;
        }
    }
}
