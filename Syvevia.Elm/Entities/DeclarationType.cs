using System.ComponentModel;

namespace Syvevia.Elm.Entities
{
    /// <summary>
    /// Defines different types of declaration, which is related to one or more insurances (<see cref="InstitutionType"/>).
    /// </summary>
    [TypeConverter( typeof( Utilities.EnumToStringUsingDescription ) )]
    public enum DeclarationType
    {
        /// <summary>
        /// The description text is what the type converter shows, so changing it changes the
        /// displayed German label.
        /// </summary>
        [Description( "Unbekannt" )]
        Unknown,

        [Description( "AHV Vorabgleich" )]
        AhvPreAdjustment,

        [Description( "BVG" )]
        Bvg,

        [Description( "BVG Vorabgleich" )]
        BvgPreAdjustment,

        [Description( "Quellensteuer" )]
        TaxAtSource,

        [Description( "ELM" )]
        Elm
    }
}
