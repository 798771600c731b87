/*
 * Base for hot-spot allocators that work on a shared IHotSpotLocationFinder. The protected
 * properties read through to the finder on every access, so derived classes see its current model,
 * weld finder and location list rather than values captured at construction. Derived classes
 * supply LocateHotSpotLocations.
 */
using System.Collections.Generic;
using ModelInterface;
using ModelInterface.HotSpotLocationFinder;
using ModelInterface.Weld_Finder;

namespace DALTEDOR.Model.Tools
{
    internal abstract class HotSpotAllocatorBase : IHotSpotAllocator
    {
        private readonly IHotSpotLocationFinder _hotSpotLocationFinder;

        protected List<IHotSpotLocation> AllHotSpotLocationsOnModel
        {
            get { return _hotSpotLocationFinder.AllHotSpotLocationsOnModel; }
        }

        protected IWeldFinder WeldFinder
        {
            get { return _hotSpotLocationFinder.WeldFinder; }
        }

        protected IModel Model
        {
            get { return _hotSpotLocationFinder.Model; }
        }

        protected IHotSpotLocationFinder HotSpotLocationFinder
        {
            get { return _hotSpotLocationFinder; }
        }

        protected HotSpotAllocatorBase(IHotSpotLocationFinder hotSpotLocationFinder)
        {
            _hotSpotLocationFinder = hotSpotLocationFinder;
        }

        public abstract void LocateHotSpotLocations();
    }
}
