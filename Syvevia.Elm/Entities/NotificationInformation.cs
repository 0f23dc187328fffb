namespace Syvevia.Elm.Entities
{
    /// <summary>
    /// One notification of a check, with the node (level) and quality level it comes from.
    /// </summary>
    public class NotificationInformation
    {
        public Level Level { get; set; }

        public NotificationSeverity Severity { get; set; }

        public QualityLevelType QualityLevel { get; set; }

        /// <summary>
        /// Gets the displayed text of the quality level.
        /// </summary>
        public string QualityLevelDescription
        {
            get { return new Utilities.EnumToStringUsingDescription().ConvertToString(QualityLevel); }
        }

        public int Code { get; set; }

        public string Description { get; set; }
    }
}
