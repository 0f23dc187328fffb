/*
 * Carries the settings of one report run, such as output path, temp directory, language, viewer
 * flag, background image, specimen flag and logger. AbstractReportFacade fills it, and
 * AbstractReport reads it and may change BackgroundImage and OutputFilename.
 */
using System;
using System.IO;

namespace Brirelio.Elm.Viewgen.Shared
{
    public class ReportInfo
    {
        public string OutputFilename;
        public string TempDirectory;

        public Language Language;
        public bool Viewer;
        public string BackgroundImage;
        public bool HasSpecimen { get; set; }

        public TextWriter Logger;

        public ReportInfo()
        {
            this.OutputFilename = null;
            // Defaults to the Viewgen temp folder under local application data, with slashes.
            this.TempDirectory = Utils.BackslashToSlash(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) +
                "/Viewgen/temp");
            this.Language = Language.DE;
            this.Viewer = false;
            // An empty value makes AbstractReport pick the specimen or empty background based on
            // HasSpecimen.
            this.BackgroundImage = "";
            this.HasSpecimen = false;
            this.Logger = null;
        }

        public ReportInfo Clone()
        {
            // TempDirectory and Logger are not copied, so the clone gets the default temp folder
            // and a null logger.
            return new ReportInfo {OutputFilename = this.OutputFilename, Language = this.Language, Viewer = this.Viewer, BackgroundImage = this.BackgroundImage, HasSpecimen = this.HasSpecimen};
        }
    }
}
