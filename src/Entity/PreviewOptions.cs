/*
 * Holds the settings for previewing and for highlighting entities in a view. Each class has a
 * report factory that sets FromReport and turns PopupFemApp off. A white background is forced only
 * when the call comes from a report and the session setting asks for it.
 */
using ModelInterface.View;
using DALTEDOR.ApplicationLevel;
using System.Collections.Generic;

namespace Entity
{
    public class PreviewOptions
    {
        public IView View { get; set; }
        public bool ShowEntityId { get; set; }
        public ICollection<int> EntityIds { get; set; }
        public bool AddRelatedEntities { get; set; }
        public bool FromReport { get; set; }

        public bool ForceSetWhiteBackGround
        {
            get
            {
                // The non-short-circuit & means the session instance is fetched even when
                // FromReport is false.
                return FromReport & ApplicationSession.GetInstance().SetWhiteBackgroundInReport;

            }
        }

        /// <summary>
        /// Defaults to true; the report factory is what turns it off.
        /// </summary>
        public bool PopupFemApp { get; set; } = true;

        public static PreviewOptions CreateDefaultReport(IView view)
        {
            return new PreviewOptions() { View = view, FromReport = true, PopupFemApp = false };
        }
    }

    public class HighlightOptions
    {
        public IView View { get; set; }
        public ICollection<int> DisplayIds { get; set; }
        public bool FromReport { get; set; }

        public bool ShowEntityId { get; set; } = false;

        public bool ForceSetWhiteBackGround
        {
            get
            {
                return FromReport & ApplicationSession.GetInstance().SetWhiteBackgroundInReport;

            }
        }

        public bool PopupFemApp { get; set; } = true;

        public static HighlightOptions CreateDefaultReport(IView view)
        {
            // Same report defaults as the preview factory.
            return new HighlightOptions() { View = view, FromReport = true, PopupFemApp = false };
        }
    }

}
