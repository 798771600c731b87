/*
 * Gathers the recognition finders tied to one model behind a single object. These are the joint,
 * beam member, weld, stiffened panel, beam section and connection finders, plus one Update method.
 */
using ModelInterface.Beam_Member_Finders;
using ModelInterface.Beam_Member_Finders_Obsolete;
using ModelInterface.BeamSectionsFinder;
using ModelInterface.ConnectionFinders;
using ModelInterface.Weld_Finder;
using DALTEDOR.Collections.Collections;

namespace ModelInterface
{
    public interface IRecognitionTools
    {
        IModel Model { get; } 
        IJointFinder JointFinder { get; }
        IBeamMemberFinderMultiple BeamMemberFinder { get; }
        IWeldFinder WeldFinder { get; }
        IStiffenedPanelFinder StiffenedPanelFinder { get; }
        /// <summary>
        /// Obsolete finders are exposed beside the current ones, and the obsolete beam member
        /// finders are kept as an id-and-title collection.
        /// </summary>
        IPanelFinderObsolete PanelFinderObsoleteObsolete { get; }
        ICollectionIdTitle<IBeamMemberFinderObsolete> ObsoleteBeamMemberFinders { get; }
        IBeamSectionsFinder BeamSectionsFinder { get; }
        IConnectionFinder ConnectionFinder { get; }
        
        void Update();
    }
}
