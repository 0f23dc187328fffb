/*
 * Names the kinds of institution a declaration can go to. Each member carries a German Description
 * label, and the TypeConverter attribute attaches Utilities.EnumToStringUsingDescription to the
 * whole enum.
 */
using System.ComponentModel;

namespace Syvevia.Elm.Entities
{
    /// <summary>
    /// Defines the different types of institutions.
    /// </summary>
    [TypeConverter( typeof( Utilities.EnumToStringUsingDescription ) )]
    public enum InstitutionType
    {
        /// <summary>
        /// Unknown is value zero, so an unset InstitutionType reads as Unknown.
        /// </summary>
        [Description( "Unbekannt" )]
        Unknown,

        [Description( "AHV-AVG" )]
        AhvAvg,

        [Description( "UVG-LAA" )]
        UvgLaa,

        [Description( "UVGZ-LAAC" )]
        UvgzLaac,

        [Description( "KTG-AMC" )]
        KtgAmc,

        [Description( "BVG-LPP" )]
        BvgLpp,

        [Description( "FAK-CAF" )]
        FakCaf,

        [Description( "Statistik" )]
        Statistic,

        [Description( "Steuern" )]
        Tax,

        [Description( "QuSt" )]
        TaxAtSource
    }
}
