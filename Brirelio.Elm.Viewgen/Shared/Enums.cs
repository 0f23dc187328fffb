/*
 * Enumerations shared across the viewer generator: image and output formats, a list of document
 * versions, text alignment, and log levels and languages whose members carry text through the
 * StringValue attribute.
 */
using System;

namespace Brirelio.Elm.Viewgen.Shared {
    public enum ImgFormat {
        BMP,
        EMF,
        EXIF,
        GIF,
        JPEG,
        PNG,
        TIFF,
        WMF,
        /// <summary>
        /// No format chosen; the default format is used.
        /// </summary>
        None
    }

	/// <summary>
	/// Unknown is the first member, so it is the zero value that any uninitialised Version field
	/// holds.
	/// </summary>
	public enum Version {
        Unknown,
        NS20051002, 
        NS20090803,
        NS20130514,
	    NS20200220
    }

    public enum OutputFormat {
        PDF,
        XML,
        PNG,
        CONSOLE
    }

    public enum Alignment {
        LEFT,
        RIGHT
    }

    public enum LogLevel {
        [StringValue("OFF")]
        OFF,
        [StringValue("INFO")]
        INFO,
        [StringValue("ERROR")]
        ERROR
    }

    public enum Language {
        [StringValue("DE")]
        DE,
        [StringValue("FR")]
        FR,
        [StringValue("IT")]
        IT
    }

    /// <summary>
    /// Unlike Language, these attribute strings are lower case and four of them carry an all-
    /// prefix, so the text differs from the member name.
    /// </summary>
    public enum CantonLanguageMapping {
        [StringValue("de")]
        DE,
        [StringValue("fr")]
        FR,
        [StringValue("all-de")]
        ALL_DE,
        [StringValue("all-fr")]
        ALL_FR, 
        [StringValue("all-it")]
        ALL_IT, 
        [StringValue("all-en")]
        ALL_EN
    }
}
